using UnityEngine;

public class ScalePaddle : MonoBehaviour
{

    public Vector3 standardScale;

    public float shrinkMultiplication = .8f;
    public float growMultiplication = 1.2f;


    // Use this for initialization
    void Start()
    {
        standardScale = transform.localScale;
    }

    /// <summary>
    /// Scales from the stored original, not the current scale, so repeated pickups never compound;
    /// a newer effect replaces the pending reset.
    /// </summary>
    public void shrinkScale(float timeActive)
    {
        transform.localScale = standardScale * shrinkMultiplication;
        CancelInvoke("normalScale");
        Invoke("normalScale", timeActive);
    }

    public void growScale(float timeActive)
    {
        transform.localScale = standardScale * growMultiplication;
        CancelInvoke("normalScale");
        Invoke("normalScale", timeActive);
    }

    public void normalScale()
    {
        transform.localScale = standardScale;
    }

}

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
    /// but an earlier scheduled reset can end a newer effect early.
    /// </summary>
    public void shrinkScale(float timeActive)
    {
        transform.localScale = standardScale * shrinkMultiplication;
        Invoke("normalScale", timeActive);
    }

    public void growScale(float timeActive)
    {
        transform.localScale = standardScale * growMultiplication;
        Invoke("normalScale", timeActive);
    }

    public void normalScale()
    {
        transform.localScale = standardScale;
    }

}

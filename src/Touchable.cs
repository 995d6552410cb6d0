/*
 * Base class for bodies pulled toward a planet. Start picks a random object tagged Planet when no
 * target is set, and FixedUpdate calls Attract on every physics step. Subclasses supply Initialize
 * to give the first push.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public abstract class Touchable : MonoBehaviour
{

    public abstract void Initialize(Vector2 initialForce, int level);
    public float force = 300f;
    public float slowDown = 300f;
    public Rigidbody2D rigidbody2d;
    public Transform target;

    /// <summary>
    /// Start
    /// </summary>
    public virtual void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        if(target == null)
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Planet");
            if(targets.Length > 0)
            {
                // Stays null when no Planet-tagged object exists, and Attract then does nothing.
                target = targets[Random.Range(0, targets.Length)].transform;
            }
        }
    }

    /// <summary>
    /// Set Layer
    /// </summary>
    public virtual void SetLayer(int targetPlayer)
    {
        // Any value other than 1 selects Attractor2.
        if (targetPlayer == 1)
        {
            gameObject.layer = LayerMask.NameToLayer("Attractor1");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Attractor2");
        }
    }

    /// <summary>
    /// The astroid will be attracted to the target (a planet)
    /// </summary>
    public virtual void SetTarget(Transform target)
    {
        this.target = target;
    }
    public virtual void FixedUpdate()
    {
        Attract();
    }

    

    public virtual void Attract()
    {
        if (target != null)
        {
            Vector2 forceVector = target.position - transform.position;
            // The pull has a fixed size that does not depend on distance.
            rigidbody2d.AddForce(forceVector.normalized * force * Time.fixedDeltaTime);

            // Removes the velocity across the line to the target, by at most slowDown *
            // fixedDeltaTime per step (300 * 0.02 = 6 units/s with a 0.02 s step). Sideways motion
            // dies out and the body falls in.
            Vector2 verticalVector = Vector3.Project(rigidbody2d.velocity, Perpendicular(forceVector));
            rigidbody2d.velocity = rigidbody2d.velocity - Vector2.ClampMagnitude(verticalVector, slowDown * Time.fixedDeltaTime);
        }
    }

    public Vector2 Perpendicular(Vector2 v1)
    {
        v1 = Quaternion.Euler(0, 0, 90) * v1;//we just rotate our vector 90 degrees
        return v1.normalized;
    }

}

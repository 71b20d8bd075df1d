using UnityEngine;

/// <summary>
/// A spring pad: whatever body lands on it is pushed along the pad's up direction by force.
/// </summary>
public class SpringBehaviour : MonoBehaviour
{
    public float force;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.rigidbody != null)
            coll.rigidbody.AddForce(transform.up * force);
    }
}

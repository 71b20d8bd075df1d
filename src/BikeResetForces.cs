using UnityEngine;

public class BikeResetForces : MonoBehaviour
{
    /// <summary>
    /// Stops the bike: every body of it (frame and wheels) loses its velocity.
    /// </summary>
    public void Reset()
    {
        foreach (var body in GetComponentsInChildren<Rigidbody2D>(true))
        {
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
        }
    }
}

using UnityEngine;

// This script will not be placed on the child, but in the parent of the collection of objects
// Ignores collision detection between all child objects
public class IgnoreChildrenCollisions : MonoBehaviour
{
    /// <summary>
    /// Set once Start has run, so the pairing below happens a single time.
    /// </summary>
    bool completed;

    void Start()
    {
        if (!completed)
        {
            Collider2D firstCol, secondCol;
            // Only direct children are visited, and each pair is met in both orders.
            foreach (Transform t in transform)
            {
                // Inactive children are left out, and children activated or added later are never
                // paired.
                if (t.gameObject.activeSelf)
                {
                    firstCol = t.GetComponent<Collider2D>();
                    if (firstCol != null)
                    {
                        foreach (Transform t2 in transform)
                        {
                            if (t2.gameObject.activeSelf)
                            {
                                secondCol = t2.GetComponent<Collider2D>();

                                // Skips pairing a collider with itself.
                                if (secondCol != null && firstCol != secondCol)
                                {
                                    Physics2D.IgnoreCollision(firstCol, secondCol);
                                }
                            }
                        }
                    }
                }
            }

            completed = true;
        }
    }
}

/*
 * Lets a swing piece return to its starting pose. Awake records its local position, and Reset
 * restores that position, clears rotation and stops the related bodies. Which bodies are stopped
 * depends on the grandparent's name. Any other name leaves everything untouched.
 */
using UnityEngine;

public class SwingBehaviour : MonoBehaviour
{

    Vector3 swingPosition;

    public void Awake()
    {
        swingPosition = transform.localPosition;
    }

    public void Reset()
    {
        if(transform.parent.parent.name == "SwingPlatformHorizontal") {
            // A horizontal platform hangs from two hinges, so both must be stopped as well as the
            // piece itself.
            transform.parent.Find("HingeTopLeft").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.parent.Find("HingeTopRight").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.localPosition = swingPosition;
            transform.localRotation = Quaternion.identity;
        } else if(transform.parent.parent.name == "SwingPlatformRadial") {
            // A radial platform swings from its parent body, so that body is stopped instead.
            transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.localPosition = swingPosition;
            transform.localRotation = Quaternion.identity;
        }
    }

}

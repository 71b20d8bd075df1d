using UnityEngine;

/// <summary>
/// A bike's race state. invincible belongs to the invincibility boost (BoostManager), so Reset
/// leaves it alone.
/// </summary>
public class BikeStateData : MonoBehaviour
{
    public bool finished;
    public bool dead;
    public bool drowned;
    public bool invincible;

    public void Reset()
    {
        finished = false;
        dead = false;
        drowned = false;
    }
}

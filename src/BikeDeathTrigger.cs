using UnityEngine;

/// <summary>
/// On the rider's body collider ("Triggers/Collider" of the bike): touching anything solid that is
/// not the bike itself, or entering water, kills the player. collTag keeps the tag of the deadly
/// contact (GameManager reads "WaterZone" as drowned).
/// </summary>
public class BikeDeathTrigger : MonoBehaviour
{
    public string collTag = string.Empty;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!coll.isTrigger || coll.tag == "WaterZone")
            Died(coll.gameObject);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Died(coll.gameObject);
    }

    private void Died(GameObject other)
    {
        // Only the player's bike dies through GameManager.
        if (!GameManager.Initialized || GameManager.Player == null || !transform.IsChildOf(GameManager.Player.transform))
            return;
        if (other.transform.IsChildOf(GameManager.Player.transform))
            return;

        collTag = other.tag;
        GameManager.BikeJustDied();
    }

    // Leaving the contact (a reset moves the bike away) forgets it, so a later death is not read as drowned.
    void OnTriggerExit2D(Collider2D coll)
    {
        collTag = string.Empty;
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        collTag = string.Empty;
    }
}

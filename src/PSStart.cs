/*
 * Turns on the player's acceleration start while a collider named "entity_trigger" stays inside
 * this trigger, and turns it off on exit.
 */
using UnityEngine;

public class PSStart : MonoBehaviour {

    /// <summary>
    /// Cached on enter and reused on exit, so an exit relies on an earlier enter.
    /// </summary>
    GameObject player;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.name == "entity_trigger")
        {
            player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<BikeControl>().useAccelerationStart = true;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.name == "entity_trigger")
        {
            player.GetComponent<BikeControl>().useAccelerationStart = false;
        }
    }

}

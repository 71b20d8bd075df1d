using UnityEngine;

/// <summary>
/// A bike's "Triggers/entity_trigger": turns what the bike rides through into race events. For the
/// player: "Finish", "PreFinishZone", "CheckpointZone" (a PSCheckpoint) and "Coin"; an AI bike
/// only finishes.
/// </summary>
public class BikeEntityTrigger : MonoBehaviour
{
    private BikeStateData _state;

    void Awake()
    {
        _state = GetComponentInParent<BikeStateData>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!GameManager.Initialized)
            return;

        if (_state.gameObject.tag != "Player")
        {
            if (coll.tag == "Finish" && !_state.finished)
            {
                _state.finished = true;
                GameManager.AIJustFinished();
            }
            return;
        }

        // A crashed bike that rolls on scores nothing.
        if (_state.dead)
            return;

        switch (coll.tag)
        {
            case "Finish":
                GameManager.PlayerJustFinished();
                break;
            case "PreFinishZone":
                GameManager.PlayerEnteredPreFinishZone();
                break;
            case "CheckpointZone":
                var checkpoint = coll.GetComponentInParent<PSCheckpoint>();
                if (checkpoint != null)
                    GameManager.PlayerReachedCheckpoint(checkpoint.id, coll.transform.position);
                break;
            case "Coin":
                PickupManager.CollectCoin(coll.gameObject);
                break;
        }
    }

    /// <summary>
    /// Nothing of its own to put back: the bike's state is reset by BikeStateData.
    /// </summary>
    public void Reset()
    {
    }
}

/*
 * Records the name and tag of the last 2D trigger this collider entered. Entering a "DeathZone"
 * while the initialised GameManager reports the player dead switches to the PreGame screen and
 * then sends a Reset command.
 */
using UnityEngine;

public class RagdollEntityTrigger : MonoBehaviour
{
    public string collName;
    public string collTag;

    void OnTriggerEnter2D(Collider2D coll)
    {
        collName = coll.name;
        collTag = coll.tag;
        switch (coll.tag)
        {
            case "DeathZone":
                if (GameManager.Initialized && GameManager.PlayerState.dead)
                {
                    UIManager.SwitchScreen(GameScreenType.PreGame, null);
                    GameManager.ExecuteCommand(GameCommand.Reset);
                }
                break;

            default:
                break;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        collName = string.Empty;
        collTag = string.Empty;
    }

    /// <summary>
    /// Clears the recorded name and tag once this object's collider has been disabled.
    /// </summary>
    void Update()
    {
        if (!GetComponent<Collider2D>().enabled && collName != string.Empty)
        {
            Reset();
        }
    }

    public void Reset()
    {
        collName = string.Empty;
        collTag = string.Empty;
    }
}

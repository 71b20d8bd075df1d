using UnityEngine;

/// <summary>
/// The flag above a racer in a multiplayer race, coloured for the player or the opponent.
/// </summary>
public class RiderFlagBehaviour : MonoBehaviour
{
    [SerializeField] private Color playerColor = Color.green;
    [SerializeField] private Color opponentColor = Color.red;

    public void SetData(bool isPlayer)
    {
        foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
            sprite.color = isPlayer ? playerColor : opponentColor;
    }
}

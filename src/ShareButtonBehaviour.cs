/*
 * Component that only stores fields: three flags and a coin count of 7500.
 */
using UnityEngine;

public class ShareButtonBehaviour : MonoBehaviour
{
    public bool ThisTotallyIsMultiplayerBelieveMe;
    public int Coins = 7500;
    public bool visible = true;
    private bool updatePointerOnce = true;
}

/*
 * Shows the promo button only after three races and only when a promo is available, deciding once
 * in Awake.
 */
using jalnemex.core;
using UnityEngine;
using UnityEngine.UI;

public class PromoButtonBehaviour : MonoBehaviour
{
    void Awake()
    {
        if (DataManager.RaceCount < 3)
        {
            Utils.Active(this.gameObject, false);
            return;
        }
        var should = PromoRecord.AvailablePromoCount > 0;
        Utils.Active(gameObject, should);
    }
}

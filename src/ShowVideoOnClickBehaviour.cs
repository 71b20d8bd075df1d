/*
 * Makes the Button on the same GameObject request a rewarded coin video worth Reward on each
 * click, forwarding OnAdShown as its result callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVideoOnClickBehaviour : MonoBehaviour {

    public int Reward;

    public System.Action<bool> OnAdShown;

    private void Awake()
    {
        Button button = this.GetComponent<Button>();

        // Removing first keeps ShowVideoAd registered only once on the button.
        button.onClick.RemoveListener(ShowVideoAd);
        button.onClick.AddListener(ShowVideoAd);
    }

    private void ShowVideoAd()
    {
        AdManager.ShowRewarded(AdManager.IncentiveType.Coin, Reward, OnAdShown);
    }
}

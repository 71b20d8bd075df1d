using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Invokes the Button on the given component's object directly, with no pointer event.
    /// </summary>
    private static void Click(Component c) => c.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void Remove_ads_shows_the_store_price_stays_after_an_unpaid_purchase_and_hides_once_paid()
    {
        TestGame.Fresh();
        var exit = new GameObject("Exit");
        var go = new GameObject("RemoveAds");
        // The object stays inactive until PriceText, Text and IconImage exist, so the behaviour
        // finds them when it wakes. It must then show the store price and hide Exit.
        go.SetActive(false);
        var image = go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        GameScene.Child(go, "Text");
        GameScene.Child(go, "IconImage");
        var price = GameScene.Child(go, "PriceText").AddComponent<Text>();
        go.AddComponent<RemoveAdsButtonBehaviour>().ExitButton = exit;
        go.SetActive(true);
        Assert.Equal("$1.99", price.text);
        Assert.False(exit.activeSelf);

        // Exit shows while the purchase is pending and hides after a frame. An unpaid purchase
        // leaves the image, button and price in place and marks nothing as bought.
        button.onClick.Invoke();
        Assert.True(exit.activeSelf);
        HostHooks.Step();
        Assert.False(exit.activeSelf);
        Assert.False(DataManager.HasBoughtAnything);
        Assert.True(image.enabled && button.enabled && price.gameObject.activeSelf);

        // Once purchases are paid, the purchase is recorded and the button's image, button and
        // price are all hidden.
        Services.StoreBilling.PaysPurchases = true;
        button.onClick.Invoke();
        HostHooks.Step();
        Assert.True(DataManager.HasBoughtAnything);
        Assert.False(image.enabled || button.enabled || price.gameObject.activeSelf);
        Assert.Empty(HostHooks.Errors);
    }

    /// <summary>
    /// Each call makes a new button, so its active state shows the save data at the moment it was
    /// made.
    /// </summary>
    private static GameObject PromoButton()
    {
        var go = new GameObject("PromoButton");
        go.AddComponent<PromoButtonBehaviour>();
        return go;
    }

    [Fact]
    public void Promos_show_after_three_races_top_promo_first_and_only_a_paid_purchase_credits_and_unlocks()
    {
        TestGame.Fresh();
        Assert.False(PromoButton().activeSelf);
        DataManager.RaceCount = 3;
        Assert.True(PromoButton().activeSelf);

        // Each promo prefab gets a PromoSubBehaviour, and its private _buyButton and _priceText
        // are filled in through HostHooks.SetField.
        foreach (var p in PromoRecord.Values)
        {
            var prefab = GameScene.Prefab(p.PrefabLocation);
            var sub = prefab.AddComponent<PromoSubBehaviour>();
            HostHooks.SetField(sub, "_buyButton", prefab.AddComponent<Button>());
            HostHooks.SetField(sub, "_priceText", GameScene.Child(prefab, "Price").AddComponent<Text>());
        }
        var screen = UIManager.GetScreen(GameScreenType.PopupPromo).gameObject;
        var promo = screen.AddComponent<PromoBehaviour>();
        var list = promo.Container = GameScene.Child(screen, "Container").transform;
        var exit = promo.ExitButton = new GameObject("Exit");
        UIManager.ToggleScreen(GameScreenType.PopupPromo, true);
        // Opening the popup fills the container with one child per promo, in PromoRecord order and
        // named after the prefab.
        Assert.Equal(PromoRecord.Values.Select(p => p.PrefabName), list.Cast<Transform>().Select(t => t.name));
        Assert.Equal("$2.99", list.Find("SaleStarter/Price").GetComponent<Text>().text);

        // After a frame, the promo with id "2" comes first, and the count stays at 6.
        promo.SetTopPromo("2");
        HostHooks.Step();
        Assert.Equal(6, list.childCount);
        Assert.Equal("SaleAllCharNCoins", list.GetChild(0).name);

        // Unpaid: Exit shows and then hides, and the popup stays open. No coins are added, bike 4
        // stays locked and all 6 promos are still available.
        Click(list.Find("SaleStarter"));
        Assert.True(exit.activeSelf);
        HostHooks.Step();
        Assert.False(exit.activeSelf);
        Assert.True(screen.activeSelf);
        Assert.Equal(0, DataManager.Coins);
        Assert.True(BikeData.Instance.GetBikeByID(4).IsLocked());
        Assert.Equal(6, PromoRecord.AvailablePromoCount);

        Services.StoreBilling.PaysPurchases = true;
        // Paid: the 150000 coins are credited at the click, before any frame runs. After a frame
        // the popup closes, every bike is unlocked, only the coin promos still show, and a backup
        // is forced.
        Click(list.Find("SaleAllCharNCoins"));
        Assert.Equal(150000, DataManager.Coins);
        HostHooks.Step();
        Assert.False(screen.activeSelf);
        Assert.DoesNotContain(BikeData.Instance.GetAllBikeArray(), b => b.IsLocked());
        Assert.Equal(new[] { "SaleCoinsMedium", "SaleCoinsSmall", "SaleCoinsLarge" },
            PromoRecord.Values.Where(PromoRecordExtensions.ShouldShow).Select(p => p.PrefabName));
        Assert.True(DataManager.HasBoughtAnything && BackupData.Instance.ForceBackup);
        Assert.True(PromoButton().activeSelf);

        // Setting every promo's PlayerPrefsId hides the promo button and keeps the popup from
        // opening.
        foreach (var p in PromoRecord.Values)
            PlayerPrefs.SetInt(p.PlayerPrefsId, 1);
        Assert.False(PromoButton().activeSelf);
        UIManager.ToggleScreen(GameScreenType.PopupPromo, true);
        Assert.False(screen.activeSelf);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Rewarded_video_credits_its_coins_before_the_callback()
    {
        TestGame.Fresh();
        var go = new GameObject("Video");
        go.AddComponent<Button>();
        var video = go.AddComponent<ShowVideoOnClickBehaviour>();
        video.Reward = 500;
        int? coinsSeen = null;
        // The callback reads Coins when it runs. Seeing 500 there shows the reward was credited
        // before the callback. An unwatched ad would record -1 instead.
        video.OnAdShown = watched => coinsSeen = watched ? DataManager.Coins : -1;
        Click(video);
        Assert.Equal(500, coinsSeen);
        Assert.Equal(500, DataManager.Coins);
        Assert.Empty(HostHooks.Errors);
    }
}

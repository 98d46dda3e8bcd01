/*
 * Exercises the Purchase scene and the vc star currency: buying and selecting characters, video
 * unlocks, the random unlock, and PurchaseAnim's counting labels. OpenShop starts home with a
 * given balance, opens Shop from the menu and waits until the Purchase scene is current, so most
 * tests begin there. Label reads the last object with the given name, because a scene can hold
 * several copies of that label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    static void OpenShop(int stars)
    {
        RoundTests.StartHome(1, stars);
        Click("Menu");
        Click("Shop");
        Wait(2);
        Assert.Equal("Purchase", Scene);
    }

    static string Label(string name) => Host.objects.Last(g => g.name == name).GetComponent<Text>().text;

    [Fact]
    public void BuyingChargesWithACountDownAndSelectsTheCharacter()
    {
        OpenShop(60);
        // char1 costs 25, and its price label has a trailing space.
        Assert.Equal("25 ", Find("char1").GetComponent<PlayerInfo>().price.GetComponent<Text>().text);
        // Before the purchase, lockedItemImage is on for char0 and off for char1.
        Assert.True(Find("char0").GetComponent<PlayerInfo>().lockedItemImage.activeSelf);
        Assert.False(Find("char1").GetComponent<PlayerInfo>().lockedItemImage.activeSelf);
        // Buying takes 25 of 60, leaving 35. It also selects character 1, shows SUCCESS and turns
        // char1's lockedItemImage on.
        Click("char1");
        Assert.Equal(35, IStore.GetBalance("vc"));
        Assert.True(IStore.IsPurchased("char1"));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER));
        Assert.Equal(Notification.TYPE.SUCCESS, PopUp);
        Assert.True(Find("char1").GetComponent<PlayerInfo>().lockedItemImage.activeSelf);
        // StarsShadow counts down from 60 and already reads 59. Within about ten seconds Stars
        // reads 35 and StarsShadow is gone.
        Assert.Equal("59", Label("StarsShadow"));
        Wait(10.1f);
        Assert.Equal("35", Label("Stars"));
        Assert.False(Find("StarsShadow"));
        Click("OK");
        // Selecting char0 again changes the current character and does not touch the balance.
        Click("char0");
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER));
        Assert.Equal(35, IStore.GetBalance("vc"));
    }

    [Fact]
    public void NotEnoughStarsShakesAndOffersAVideoUnlock()
    {
        // 10 stars cannot buy char5. A sound and the Balance animation play, nothing is bought,
        // and AdUnlock5 appears only once a video is available.
        OpenShop(10);
        Click("char5");
        Assert.True(Logged("Sound: notEnoughCurrency"));
        Assert.True(Logged("Animation: Balance"));
        Assert.False(IStore.IsPurchased("char5"));
        Assert.Null(Find("AdUnlock5"));
        AdService.videoAvailable = true;
        Click("char5");
        // The video unlock buys and selects char5 and leaves the balance at 10.
        Click("AdUnlock5");
        Assert.True(IStore.IsPurchased("char5"));
        Assert.Equal(10, IStore.GetBalance("vc"));
        Assert.Equal(5, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER));
    }

    [Fact]
    public void RandomUnlockShowsAt50WhenTheShopOpensAnd25OnABalanceChange()
    {
        // 30 on opening is under the 50 threshold, but one more star (31) meets the 25 threshold
        // that applies on a balance change.
        OpenShop(30);
        Assert.Null(Find("UnlockRandom"));
        IStore.Give("vc", 1);
        Assert.NotNull(Find("UnlockRandom"));
        Fresh();
        OpenShop(50);
        // The random unlock costs 25 of 50. Afterwards two of char0..char5 count as purchased,
        // UnlockSuccess shows and the button is gone.
        Click("UnlockRandom");
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.Equal(2, Enumerable.Range(0, 6).Count(i => IStore.IsPurchased("char" + i)));
        Assert.True(Find("UnlockSuccess").activeSelf);
        Assert.Null(Find("UnlockRandom"));
    }

    [Fact]
    public void CurrencyCountsUpOnEachScenesLabelAndSettlesTheRemainder()
    {
        RoundTests.StartHome();
        // Stars reads 51 at once while StarsShadow counts up: 2, then 4 after 0.4 s. Within about
        // ten seconds the balance is 51 and the shadow is gone.
        PurchaseAnim.Instance.GiveCurrency(51);
        Assert.Equal("51", Label("Stars"));
        Assert.Equal("2", Label("StarsShadow"));
        Wait(0.4f);
        Assert.Equal("4", Label("StarsShadow"));
        Wait(10.1f);
        Assert.Equal(51, IStore.GetBalance("vc"));
        Assert.False(Find("StarsShadow"));
        Click("Menu");
        Click("Wheel");
        Wait(2);
        // In the Wheel scene, TakeCurrency(5) shows 50 on StarsShadow first. Within about two
        // seconds Stars settles at 46, which is 51 minus 5.
        PurchaseAnim.Instance.TakeCurrency(5);
        Assert.Equal("50", Label("StarsShadow"));
        Wait(2.1f);
        Assert.Equal("46", Label("Stars"));
        var angle = Find("Wheel").transform.localEulerAngles.z;
        Wait(12);
        Assert.NotEqual(angle, Find("Wheel").transform.localEulerAngles.z);
    }
}

/*
 * Tests the shops: the gun store listing and purchases, in-app cash packs through AppStore,
 * rewarded videos, building interiors, the dance bar entry and the gun shop owner. Results are
 * read from ConfigSaver's saved cash and unlocks, PlayerPrefs flags, the last UI sound, and
 * reloads of the scene that show what was saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZENVOVIK;

public class StoreTests : SceneTest
{
    private static int Cash => ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;

    /// <summary>
    /// Name of the last clip the UI audio source played, indexed from the end of the list.
    /// </summary>
    private string LastSound => scene.uiAudio.playedClips[^1].name;

    private WeaponUI[] OpenGunStore()
    {
        UIManager.Instance.ToggleScreen(ScreenType.GunStore, true);
        return Get<WeaponUI[]>(scene.gunStore, "m_WeaponUI");
    }

    private GameObject Success => Get<GameObject>(scene.uiManager, "m_PurchaseSuccess");

    private string SuccessText => Get<UnityEngine.UI.Text>(Success.GetComponent<PurchaseSuccess>(), "m_CashText").text;

    [Fact]
    public void GunStoreShowsWeaponsAndABuyIsSavedAcrossRestart()
    {
        WeaponUI[] entries = OpenGunStore();
        WeaponUI popup = Get<WeaponUI>(scene.gunStore, "m_GunPurchaseUI");
        Transform ray = Get<Transform>(scene.gunStore, "m_GunGodsRay");

        // Entry 0 starts equipped, and entry 1, the shotgun at $ 1000, is not owned, so its buy
        // label is blank.
        Assert.Equal("SHOTGUN", entries[1].gunName.text);
        Assert.Equal("$ 1000", entries[1].gunPrice.text);
        Assert.Equal(0.4f, entries[1].damageSlider.value, 3);
        Assert.Equal(0.8f, entries[1].accuracySlider.value, 3);
        Assert.Equal("Equipped", entries[0].buyText.text);
        Assert.Equal("", entries[1].buyText.text);
        Assert.Equal("$ 1000", Get<UnityEngine.UI.Text>(scene.gunStore, "m_CashText").text);
        // Before a purchase, a second of stepping leaves the god ray at 0 on z. After a purchase
        // it turns to 30.
        Step(1);
        Assert.Equal(0, ray.eulerAngles.z, 3);

        // Cash equal to the price is enough.
        scene.gunStore.OnBuyClick(entries[1]);
        Step(1);

        Assert.True(popup.gameObject.activeSelf);
        Assert.Same(entries[1].gunImage.sprite, popup.gunImage.sprite);
        Assert.Equal(0.4f, popup.damageSlider.value, 3);
        Assert.Equal(0.8f, popup.accuracySlider.value, 3);
        Assert.Equal(30, ray.eulerAngles.z, 0);
        // Paying 1000 out of 1000 leaves 0, marks slot 1 as unlocked and sets the WeaponUnlocked
        // flag.
        Assert.Equal(0, Cash);
        Assert.Equal(1, ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponUnlocked"));
        Assert.Equal("Equipped", entries[1].buyText.text);
        // Right after the purchase the label shows a tab after the dollar sign, while a freshly
        // loaded store shows a space.
        Assert.Equal("$\t0", Get<UnityEngine.UI.Text>(scene.gunStore, "m_CashText").text);
        Assert.Equal("PopUp", LastSound);

        // Reloading re-reads the saved data, so the purchase must still be there.
        scene = CityScene.Load();
        Step();
        entries = OpenGunStore();

        Assert.Equal("Equipped", entries[1].buyText.text);
        Assert.Equal("$ 0", Get<UnityEngine.UI.Text>(scene.gunStore, "m_CashText").text);
    }

    [Fact]
    public void GunStoreRefusesShortCashAndIgnoresOwnedWeapons()
    {
        WeaponUI[] entries = OpenGunStore();
        GameObject notEnough = Get<GameObject>(scene.gunStore, "m_NotEnoughCash");
        int sounds = scene.uiAudio.playedClips.Count;

        // Clicking the equipped weapon changes nothing and plays no sound.
        scene.gunStore.OnBuyClick(entries[0]);

        Assert.Equal(1000, Cash);
        Assert.False(Get<WeaponUI>(scene.gunStore, "m_GunPurchaseUI").gameObject.activeSelf);
        Assert.False(notEnough.activeSelf);
        Assert.Equal(sounds, scene.uiAudio.playedClips.Count);

        // Entry 2 costs more than the 1000 on hand, so the not-enough-cash notice shows and
        // nothing is saved.
        scene.gunStore.OnBuyClick(entries[2]);

        Assert.True(notEnough.activeSelf);
        Assert.Equal("NotEnoughCash", LastSound);
        Assert.Equal(1000, Cash);
        Assert.Equal(0, ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[2]);
        Assert.Equal(0, PlayerPrefs.GetInt("WeaponUnlocked"));
    }

    [Fact]
    public void CashPacksAskForTheirProductAndOnlyAPaidOneOnTheOpenScreenPays()
    {
        List<string> log = new List<string>();
        // Collects the log lines to see which product each pack asks for.
        Debug.Logged += log.Add;
        UIManager.Instance.ToggleScreen(ScreenType.InApp, true);
        var packs = new (Action click, int cash)[] { (scene.iapScreen.On1000CashClick, 1000), (scene.iapScreen.On4999CashClick, 4999), (scene.iapScreen.On10000CashClick, 10000) };

        foreach (var pack in packs)
        {
            int cash = Cash;
            pack.click();
            // An unpaid purchase logs the pack's product id and adds no cash.
            Assert.Contains("AppStore: com.example.app.cash" + pack.cash + " not paid", log);
            Assert.Equal(cash, Cash);
            Assert.False(Success.activeSelf);

            // PayNextPurchase lets the next click go through, which adds the pack's cash and opens
            // the success screen with that amount.
            AppStore.PayNextPurchase();
            pack.click();
            Assert.Equal(cash + pack.cash, Cash);
            Assert.True(Success.activeSelf);
            Assert.Equal("$ " + pack.cash, SuccessText);
            // Closing the success screen lets the next pack check that it opens again.
            UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess, false);
        }
        Debug.Logged -= log.Add;

        // With the in-app screen closed, a paid purchase does not open the success screen.
        UIManager.Instance.ToggleScreen(ScreenType.InApp, false);
        AppStore.PayNextPurchase();
        scene.iapScreen.On1000CashClick();

        Assert.False(Success.activeSelf);
    }

    [Fact]
    public void RewardedVideoPaysWhenOneIsReadyOrThroughAmazon()
    {
        // With no video ready and the default ad type, nothing is paid and the ads flag stays 0.
        IronSource.Agent.rewardedVideoReady = false;
        scene.iapScreen.OnWatchVideoClick();

        Assert.Equal(1000, Cash);
        Assert.False(Success.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ads"));

        // Once a video is ready, it pays 1000, opens the success screen and sets the ads flag.
        IronSource.Agent.rewardedVideoReady = true;
        scene.iapScreen.OnWatchVideoClick();

        Assert.Equal(2000, Cash);
        Assert.True(Success.activeSelf);
        Assert.Equal("$ 1000", SuccessText);
        Assert.Equal(1, PlayerPrefs.GetInt("ads"));

        UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess, false);
        // With the flag cleared and the Amazon ad type, the video pays even though no IronSource
        // video is ready.
        PlayerPrefs.SetInt("ads", 0);
        IronSource.Agent.rewardedVideoReady = false;
        StreamVideo.Instance.adType = AdType.Amazon;
        scene.iapScreen.OnWatchVideoClick();

        Assert.Equal(3000, Cash);
        Assert.True(Success.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ads"));
    }

    [Fact]
    public void InteriorsToggleWithTheMinimapAndOnlyTheGunStoreHasAPurchaseTrigger()
    {
        // Entering the gun store building shows its interior and hides the minimap, and leaving
        // reverses both.
        GameObject interior = Get<GameObject>(scene.gunStoreBuilding, "m_BuildingModel");

        scene.gunStoreBuilding.ToggleBuilding(true);
        Assert.True(interior.activeSelf);
        Assert.False(scene.miniMap.gameObject.activeSelf);

        scene.gunStoreBuilding.ToggleBuilding(false);
        Assert.False(interior.activeSelf);
        Assert.True(scene.miniMap.gameObject.activeSelf);

        // With building type 0 the interior stays hidden and the minimap stays shown.
        Set(scene.gunStoreBuilding, "m_BuildingType", (InteractionButtonType)0);
        scene.gunStoreBuilding.ToggleBuilding(true);
        Assert.False(interior.activeSelf);
        Assert.True(scene.miniMap.gameObject.activeSelf);

        // The dance bar does not activate a purchase trigger, while the gun store type does.
        scene.danceBarBuilding.TogglePurchaseTrigger(true);
        Assert.False(Get<GameObject>(scene.danceBarBuilding, "m_PurchaseTrigger").activeSelf);
        Set(scene.gunStoreBuilding, "m_BuildingType", InteractionButtonType.GunStore);
        scene.gunStoreBuilding.TogglePurchaseTrigger(true);
        Assert.True(Get<GameObject>(scene.gunStoreBuilding, "m_PurchaseTrigger").activeSelf);
    }

    [Fact]
    public void DanceBarEntryTakesThePlayerInAndLeavingRespawnsTheGuests()
    {
        UIManager.Instance.ToggleScreen(ScreenType.DanceBarEntry, true);
        // Confirming entry plays GetMoney, closes the entry screen, moves the player to the
        // building's entry position, and shows the bar while hiding the minimap.
        scene.danceBarEntry.OnOKClick();
        Step();

        Assert.Equal("GetMoney", LastSound);
        Assert.False(scene.danceBarEntry.gameObject.activeSelf);
        Assert.Equal(scene.danceBarBuilding.EnterPosition, scene.player.transform.position);
        Assert.True(scene.danceBar.gameObject.activeSelf);
        Assert.False(scene.miniMap.gameObject.activeSelf);

        Pedestrian guest = Get<Pedestrian[]>(scene.danceBar, "m_PartyPedestrian")[1];
        guest.transform.position = Vector3.zero;
        // A guest killed inside is respawned at its spot, alive with full life, when the player
        // leaves.
        guest.Hit(Vector3.zero, 100, 0, false, true, false, false, "test");
        scene.danceBarBuilding.ToggleBuilding(false);

        Assert.Equal(new Vector3(-39, 0, 41), guest.transform.position);
        Assert.True(guest.alive);
        Assert.Equal(100, guest.life);
    }

    [Fact]
    public void GunShopOwnerSpeaksOnlyWhileAliveAndIdleAndIsRespawnedOnLeaving()
    {
        Pedestrian owner = Get<Pedestrian>(scene.gunShop, "m_GunOwner");
        List<AudioClip> lines = owner.GetComponent<AudioSource>().playedClips;
        // The owner stays silent while dead, and also while alive in a non-idle AI state.
        owner.alive = false;
        scene.gunStoreBuilding.ToggleBuilding(true);
        Step(1);
        owner.alive = true;
        owner.AIState = 1;
        Step(1);
        Assert.Empty(lines);

        // Alive and idle, the owner speaks one GunOwnerLine clip on the next frame.
        owner.AIState = GeneralConstants.AI_STATE_IDLE;
        Step();
        Assert.Single(lines);
        Assert.StartsWith("GunOwnerLine", lines[0].name);

        // The next line comes 10 to 20 s after the 1 s line ends.
        Step(10.9f);
        Assert.Single(lines);
        // By 21.2 s, past the latest 1 + 20 s, a second line has played.
        Step(10.3f);
        Assert.Equal(2, lines.Count);

        // Leaving the building respawns the owner at (42,0,42), alive.
        owner.transform.position = Vector3.zero;
        owner.alive = false;
        scene.gunStoreBuilding.ToggleBuilding(false);
        Assert.Equal(new Vector3(42, 0, 42), owner.transform.position);
        Assert.True(owner.alive);
    }
}

/*
 * Tests the HUD that UIManager and nearby scene objects drive: the cash popup, the rate-us prompt,
 * wanted pips, the stamina slider, weapon counts, screen toggles, the fade, the minimap camera,
 * the interactive button, the windmill and the fountain. Each test reads private fields through
 * Get, calls the public entry points and advances the engine with Step before checking what is
 * visible. Sounds are counted from the clips that went through the UI audio source, and most
 * checks compare counts taken before and after an action.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

public class HudTests : SceneTest
{
    /// <summary>
    /// Counts how many times a clip with this name has gone through the UI audio source so far.
    /// </summary>
    private int Plays(string clip) { return scene.uiAudio.playedClips.Count(c => c.name == clip); }

    [Fact]
    public void CashPopupShowsTheGainWhichIsSavedAndTheTweenEndHidesIt()
    {
        RectTransform popup = Get<RectTransform>(scene.uiManager, "m_CashRecieved");
        EasyTween tween = Get<EasyTween>(scene.uiManager, "m_CashRecievedTween");

        // The save starts at 1000 cash, so a gain of 200 must later show and save as 1200.
        scene.uiManager.RecieveCash(200);

        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("$\t200", Get<Text>(scene.uiManager, "m_CashRecievedAmount").text);
        Assert.Equal(new Vector2(0, -100), popup.anchoredPosition);
        Assert.Equal(UITween.AnimationParts.State.OPEN, tween.animationParts.ObjectState);
        // At 0.02 s per frame, 1.1 s is 55 frames, enough for the popup tween to close and hide
        // the popup.
        Step(1.1f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(UITween.AnimationParts.State.CLOSE, tween.animationParts.ObjectState);
        Assert.Equal(1, Plays("GetMoney"));
        // The same text field now shows the total rather than the gain: 1000 + 200 = 1200.
        scene.uiManager.UpdateCash();
        Assert.Equal("$\t1200", Get<Text>(scene.uiManager, "m_CashRecievedAmount").text);
        // Reloading the scene re-reads the saved data, so this proves the total was saved and not
        // only displayed.
        CityScene.Load();
        Assert.Equal(1200, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
    }

    [Fact]
    public void RateUsOpensOncePastTenThousandAndItsFlagClearsBelow()
    {
        GameObject rateUs = Get<GameObject>(scene.uiManager, "m_RateUs");
        // At 10001 every further gain keeps the total past the ten thousand threshold.
        ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 10001;

        scene.uiManager.RecieveCash(1);
        Assert.True(rateUs.activeSelf);
        // Hiding the prompt by hand and gaining again checks that it opens once and not on every
        // gain past the threshold.
        rateUs.SetActive(false);
        scene.uiManager.RecieveCash(1);
        Assert.False(rateUs.activeSelf);

        // Once the total is back under the threshold, a gain stores 0 in the RateUs preference.
        ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 500;
        scene.uiManager.RecieveCash(1);
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
    }

    [Fact]
    public void HudShowsWantedPipsStaminaWeaponCountAndCityDestroyed()
    {
        UIManager ui = scene.uiManager;
        Transform pips = Get<Transform>(ui, "crimeBar");
        Text count = Get<Text>(ui, "m_WeaponCount");

        // Wanted level 3 lights the first three of the five pips, and level 0 turns every pip off.
        ui.ShowCrime(3);
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => pips.GetChild(i).gameObject.activeSelf));
        ui.ShowCrime(0);
        Assert.DoesNotContain(true, Enumerable.Range(0, 5).Select(i => pips.GetChild(i).gameObject.activeSelf));
        ui.ShowStamina(42);
        Assert.Equal(42, Get<Slider>(ui, "staminaBar").value);
        // The weapon count comes from PlayerPrefs: slot 1 shows the bazooka key, slot 2 the
        // grenade key, and slot 0 shows no count.
        PlayerPrefs.SetInt("bazooka", 3);
        PlayerPrefs.SetInt("grenade", 7);
        ui.updateWeaponCount(1);
        Assert.Equal("3", count.text);
        ui.updateWeaponCount(2);
        Assert.Equal("7", count.text);
        ui.updateWeaponCount(0);
        Assert.Equal(string.Empty, count.text);
        // Checks the format of the city-destroyed label, which reads 50 in this scene.
        ui.BuildingDistructionStatus();
        Assert.Equal("50 % CITY DESTROYED", Get<Text>(ui, "m_CityDistructionPer").text);
    }

    [Fact]
    public void EachScreenTogglesAndFourPlayThePopUpSoundOnOpening()
    {
        // fields and types are parallel arrays, and each ScreenType is paired with the UIManager
        // field that holds its screen.
        string[] fields = { "m_MiniMap", "m_GameUI", "m_GunStore", "m_DanceBarEntry", "m_WastedBG", "m_FadeBG", "m_MedPack", "m_InApp", "m_PurchaseSuccess" };
        ScreenType[] types = { ScreenType.MiniMap, ScreenType.GameUI, ScreenType.GunStore, ScreenType.DanceBarEntry, ScreenType.Wasted, ScreenType.FadeBG, ScreenType.BuyMedPack, ScreenType.InApp, ScreenType.PurchaseSuccess };
        ScreenType[] withSound = { ScreenType.GunStore, ScreenType.BuyMedPack, ScreenType.InApp, ScreenType.PurchaseSuccess };
        for (int i = 0; i < types.Length; i++)
        {
            object screen = Get<object>(scene.uiManager, fields[i]);
            // A screen field may hold a GameObject or a component, so the object whose active
            // state is checked is resolved both ways.
            GameObject go = screen as GameObject ?? ((Component)screen).gameObject;
            int before = Plays("PopUp");

            scene.uiManager.ToggleScreen(types[i], true);
            Assert.True(go.activeSelf);
            // Only the four screens in withSound add one PopUp when they open, and closing adds
            // none, so the count stays the same after closing.
            Assert.Equal(before + (withSound.Contains(types[i]) ? 1 : 0), Plays("PopUp"));
            scene.uiManager.ToggleScreen(types[i], false);
            Assert.False(go.activeSelf);
            Assert.Equal(before + (withSound.Contains(types[i]) ? 1 : 0), Plays("PopUp"));
        }
        // Once opened, the med pack screen shows its price as $ 1000.
        Assert.Equal("$ 1000", Get<Text>(Get<GameObject>(scene.uiManager, "m_MedPack").GetComponent<MedPack>(), "m_CashText").text);
    }

    [Fact]
    public void FadeGoesOneWayAtItsFactorFromWhereEachEnableStartsIt()
    {
        // A fade-in starts at alpha 0 on enable and rises about 1 per second: 0.5 s gives about
        // 0.5, and by 1.1 s it is at 1 and has disabled itself.
        CanvasGroup group = scene.fade.GetComponent<CanvasGroup>();

        scene.fade.gameObject.SetActive(true);
        Assert.Equal(0, group.alpha);
        Step(0.5f);
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Step(0.6f);
        Assert.Equal(1, group.alpha);
        Assert.False(scene.fade.gameObject.activeSelf);

        // A fade-out with automatic disable off starts at 1, reaches 0 within 1.2 s and leaves its
        // object active.
        Set(scene.fade, "type", FadeType.FadeOut);
        Set(scene.fade, "m_AutomaticDisable", false);
        scene.fade.gameObject.SetActive(true);
        Assert.Equal(1, group.alpha);
        Step(1.2f);
        Assert.Equal(0, group.alpha);
        Assert.True(scene.fade.gameObject.activeSelf);
    }

    [Fact]
    public void MiniMapFollowsTheMainCharacterLookingDownWithTheCameraYaw()
    {
        // The map camera should end up 100 units above the player at the same x and z, looking
        // straight down at pitch 90 and copying only the camera's yaw of 30, with the 10 degree
        // pitch dropped.
        scene.player.transform.position = new Vector3(12, 0, -7);
        scene.playerCamera.rotation = Quaternion.Euler(10, 30, 0);

        Step();

        Assert.Equal(new Vector3(12, 100, -7), scene.mapCamera.position);
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 30, 0), scene.mapCamera.rotation) < 0.1f);
    }

    [Fact]
    public void InteractiveButtonSpinsThenShowsTheChosenSubButtonAndResetsWhenHidden()
    {
        InteractiveButton button = scene.interactiveButton;
        Transform spinner = Get<Transform>(button, "m_ButtonRotate");
        GameObject[] subs = Get<GameObject[]>(button, "m_SubInteractiveButtons");
        Quaternion before = spinner.rotation;
        // Half a second of idle spinning must turn the spinner by more than 40 degrees.
        Step(0.5f);
        Assert.True(Quaternion.Angle(before, spinner.rotation) > 40);

        // A click with DanceBar enabled hides the spinner and shows sub button 1, and a click with
        // GunStore enabled shows sub button 0.
        button.ToggleInteractionButton(InteractionButtonType.DanceBar, true);
        button.OnButtonClick();
        Assert.False(spinner.gameObject.activeSelf);
        Assert.True(subs[1].activeSelf);
        button.ToggleInteractionButton(InteractionButtonType.GunStore, true);
        button.OnButtonClick();
        Assert.True(subs[0].activeSelf);
        button.ToggleButton(InteractionType.PlantTimerBomb, true);
        button.ToggleButton(InteractionType.Dance, true);
        Assert.True(Get<GameObject>(button, "m_VehicleTimeBomb").activeSelf);
        Assert.True(Get<GameObject>(button, "m_DanceBar").activeSelf);

        // Disabling the button's object resets it: every sub button is hidden and the spinner
        // shows again.
        button.gameObject.SetActive(false);
        Assert.DoesNotContain(subs, s => s.activeSelf);
        Assert.True(spinner.gameObject.activeSelf);
    }

    [Fact]
    public void WindmillTurnsAfterItsFirstWaitAndFountainSpraysOnAndOffEveryFiveSeconds()
    {
        // Up to 2.9 s the windmill is still waiting with a turn speed of 0, while the fountain
        // sprays at a rate of 20.
        ParticleSystem spray = scene.fountain.transform.GetChild(0).GetComponent<ParticleSystem>();
        Step(2.9f);
        Assert.Equal(0, Get<float>(scene.windmill, "turnSpeed"));
        Assert.True(spray.isPlaying);
        Assert.Equal(20, spray.emission.rateOverTime);

        // By 5.1 s the windmill has picked a speed from 10 to 19 and the spray has stopped at the
        // five second mark.
        Step(2.2f);
        float speed = Get<float>(scene.windmill, "turnSpeed");
        Assert.InRange(speed, 10, 19);
        float yaw = scene.windmill.transform.eulerAngles.y;
        Step();
        // One frame of 0.02 s turns the windmill about y by speed times Frame degrees.
        Assert.Equal(yaw + speed * Frame, scene.windmill.transform.eulerAngles.y, 3);
        Assert.False(spray.isPlaying);
        Assert.Equal(0, spray.emission.rateOverTime);
        // Five seconds after stopping, the spray plays again at the same rate.
        Step(5);
        Assert.True(spray.isPlaying);
        Assert.Equal(20, spray.emission.rateOverTime);
    }
}

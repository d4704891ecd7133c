/*
 * Tests stamina, the currentLife of scene.health. It covers drain rates for each movement,
 * exhaustion with police on the road, the meal chart, and the purchase flow that restores stamina,
 * charges cash and resumes the police. Tests set the player's action flags or currentLife
 * directly, step the engine and read the drain or the UI state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

public class StaminaTests : SceneTest
{
    private Pedestrian Player { get { return Pedestrian.MAIN_PEDESTRIAN; } }

    /// <summary>
    /// Returns the stamina lost during one second of stepping, which is the drain rate per second.
    /// </summary>
    private float DrainOverOneSecond()
    {
        float before = scene.health.currentLife;
        Step(1);
        return before - scene.health.currentLife;
    }

    /// <summary>
    /// Gets a police car with its officer on the road: 600 cash is 12 % of the crime scale.
    /// </summary>
    private CarMotor CallPolice()
    {
        Step(2.1f);
        scene.uiManager.RecieveCash(600);
        Step(2.1f);
        return Object.FindObjectOfType<CarMotor>();
    }

    [Fact]
    public void StaminaFallsFasterRunningOrStrafingThanWalkingAndSlowerInACar()
    {
        // Running forward drains 2 per second, walking 1, strafing left 2, and sitting in a
        // vehicle 0.5.
        Player.actionRun = Player.actionForward = true;
        Assert.Equal(2, DrainOverOneSecond(), 2);
        Player.actionRun = false;
        Assert.Equal(1, DrainOverOneSecond(), 2);
        Player.actionForward = false;
        Player.actionLeft = true;
        Assert.Equal(2, DrainOverOneSecond(), 2);
        Player.actionLeft = false;
        MainManager.MAIN_MANAGER.lastRealVehicle = scene.playerCar.GetComponent<Vehicle>();
        Assert.Equal(0.5f, DrainOverOneSecond(), 2);
        // damage adds to the base rate: 10 + 0.5 = 10.5 per second, and the slider follows the
        // current life.
        scene.health.damage = 10;
        Assert.Equal(10.5f, DrainOverOneSecond(), 2);
        Assert.Equal(scene.health.currentLife, Get<Slider>(scene.uiManager, "staminaBar").value, 3);
    }

    [Fact]
    public void ExhaustionOpensTheChartWithoutCloseButtonPausesPoliceAndPlaysTiredAnimations()
    {
        CarMotor car = CallPolice();
        Animator model = scene.player.GetComponentInChildren<Animator>();
        // Stamina just above zero reaches exhaustion within a few frames.
        scene.health.currentLife = 0.01f;

        Step(0.1f);

        // Exhaustion opens the meal chart without its close button, puts the player in the energy
        // state, stops the police car and marks its officer as not alive.
        Assert.True(scene.health.MealChartPanel.activeSelf);
        Assert.False(Get<GameObject>(scene.health, "closeButton").activeSelf);
        Assert.Equal(Pedestrian.cPedState.energy, Player.pedState);
        Assert.False(car.policeCarData.canMove);
        Assert.False(car.transform.GetChild(2).GetComponent<EnemyController>().alive);
        // Half a second later the tired animation moves on to Exhausted_Anim_02, and 5 s later
        // stamina is held at 0.
        Assert.True(model.GetCurrentAnimatorStateInfo(0).IsName("Exhausted_Anim_01"));
        Step(0.5f);
        Assert.True(model.GetCurrentAnimatorStateInfo(0).IsName("Exhausted_Anim_02"));
        Step(5);
        Assert.Equal(0, scene.health.currentLife);
    }

    [Fact]
    public void ChartShowsEachMealsSpritePriceNameAndCalories()
    {
        ButtonValue[] buttons = scene.health.MealChartPanel.GetComponentsInChildren<ButtonValue>();
        // The first six ButtonValue entries match MealStatic's price, name and energy arrays and
        // the health sprites by index.
        for (int i = 0; i < 6; i++)
        {
            mealPropertise meal = buttons[i].meal1;
            Assert.Same(scene.health.mealSprite[i], meal.mealImage.sprite);
            Assert.Equal(" $ " + MealStatic.mealPriceContainer[i], meal.mealPrice.text);
            Assert.Equal(MealStatic.mealNameContainer[i], meal.mealName.text);
            Assert.Equal(MealStatic.mealEnergy[i].ToString(), meal.mealCalorie.text);
        }
        // Index 0 is FRENCH FRIES and index 5 is PIZZA at 1500.
        Assert.Equal(new[] { "FRENCH FRIES", "PIZZA" }, new[] { buttons[0].meal1.mealName.text, buttons[5].meal1.mealName.text });
        Assert.Equal(" $ 1500", buttons[5].meal1.mealPrice.text);
    }

    [Fact]
    public void ChoosingAMealConfirmsWithCashElseOffersAVideoElseRateUs()
    {
        GameObject confirm = Get<GameObject>(scene.health, "FinalDealOnMeal");
        // At full stamina, choosing a meal only plays the click sound. At 60, the same choice asks
        // for confirmation.
        scene.health.currentLife = 100;
        scene.health.GetHealth("BURGER");
        Assert.False(confirm.activeSelf);
        Assert.Equal("Click", scene.uiAudio.playedClips.Last().name);

        scene.health.currentLife = 60;
        scene.health.GetHealth("BURGER");
        Assert.True(confirm.activeSelf);

        // PIZZA costs 1500, more than the 1000 on hand, so a video offer opens when one is ready
        // and the rate-us panel opens otherwise.
        scene.health.GetHealth("PIZZA");
        Assert.True(scene.health.videoAdPanel.activeSelf);
        IronSource.Agent.rewardedVideoReady = false;
        scene.health.GetHealth("PIZZA");
        Assert.True(Get<GameObject>(scene.health, "RateUsPanel").activeSelf);
    }

    [Fact]
    public void BuyingAMealRestoresStaminaUpToFullChargesAndSavesCashAndResumesPolice()
    {
        // CallPolice added 600, so the player holds 1600 before buying.
        CarMotor car = CallPolice();
        scene.health.currentLife = 0;
        Step();
        // From 0, the HOT DOG restores 70 and costs 750, leaving 1600 - 750 = 850, which the cash
        // label shows.
        scene.health.GetHealth("HOT DOG");

        scene.health.FinalDeal();

        Assert.Equal(70, scene.health.currentLife);
        Assert.Equal(1600 - 750, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
        Assert.Equal("$\t850", Get<Text>(scene.uiManager, "m_CashRecievedAmount").text);
        Assert.Equal("FoodFeed", scene.uiAudio.playedClips.Last().name);
        Assert.False(scene.health.MealChartPanel.activeSelf);
        Assert.False(Get<GameObject>(scene.health, "FinalDealOnMeal").activeSelf);
        Assert.True(car.policeCarData.canMove);
        Assert.True(car.transform.GetChild(2).GetComponent<EnemyController>().alive);
        // The energy state still holds at 2.2 s and has ended by 2.4 s, when the player is idle
        // with the Feelin_Energetic animation.
        Step(2.2f);
        Assert.Equal(Pedestrian.cPedState.energy, Player.pedState);
        Step(0.2f);
        Assert.Equal(Pedestrian.cPedState.idle, Player.pedState);
        Assert.True(scene.player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Feelin_Energetic"));

        // A second hot dog from 90 caps stamina at 100 and leaves 850 - 750 = 100 cash.
        // getLifeFull at full stamina changes neither value, and the cash survives a reload.
        scene.health.currentLife = 90;
        scene.health.GetHealth("HOT DOG");
        scene.health.FinalDeal();
        Assert.Equal(100, scene.health.currentLife);
        scene.health.getLifeFull();
        Assert.Equal(100, scene.health.currentLife);
        Assert.Equal(100, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
        CityScene.Load();
        Assert.Equal(100, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
    }
}

/*
 * Runs the player's stamina and the meal shop that refills it. Update drains currentLife each
 * frame at a rate chosen from the pedestrian's movement and from whether a vehicle is recorded. At
 * zero, checkAlive puts the pedestrian into its energy state, opens the meal chart and calls
 * crimeRate.PauseAi with false. GetHealth records a meal and shows a confirm, ad or rate panel
 * depending on cash. FinalDeal then adds the energy, charges the cash, saves, closes the chart and
 * calls PauseAi with true.
 */
using ZENVOVIK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One meal entry, filled by setChartValues from the MealStatic arrays and displayed by
/// ButtonValue.
/// </summary>
[System.Serializable]
public class mealChartPropertise
{
    public Sprite mealSprite;
    public int MealPrice;
    public string MealName;
    public int MealCalorie;
}

public class Health : MonoBehaviour
{
    public Sprite[] mealSprite;
    public List<ButtonValue> _buttonValue = new List<ButtonValue>();

    public GameObject MealChartPanel;

    int mealIndex = 0;

    int energy;
    public bool alive;

    /// <summary>
    /// mealPrice and energy hold the last meal chosen in GetHealth until FinalDeal applies them.
    /// </summary>
    int mealPrice;

    /// <summary>
    /// True while the meal chart is open; it stops the drain and keeps checkAlive from starting
    /// again.
    /// </summary>
    bool MealChart = false;

    public mealChartPropertise[] m_mealChartPropertise = new mealChartPropertise[0];

    public GameObject videoAdPanel;
    public float damage;

    [SerializeField]
    private GameObject closeButton;

    [SerializeField]
    private GameObject FinalDealOnMeal;

    [SerializeField]
    private GameObject RateUsPanel;

    /// <summary>
    /// Stamina on a 0 to 100 scale. FinalDeal clamps it to that range, but the drain can push it
    /// below zero until checkAlive sets it to 0.
    /// </summary>
    public float currentLife = 100;
    float HealthDownRate = 1;

    private float waitTime = 1.0f;


    private void Start()
    {
        setChartValues();
    }


    // Update is called once per frame
    void Update()
    {
        if (Pedestrian.MAIN_PEDESTRIAN.pedState != Pedestrian.cPedState.energy)
        {
            if (Pedestrian.MAIN_PEDESTRIAN.alive)
            {
                if (Pedestrian.MAIN_PEDESTRIAN.Life > 0 && !MealChart)
                {
                    if (MainManager.MAIN_MANAGER.lastRealVehicle != null)
                        if (!MainManager.MAIN_MANAGER.lastRealVehicle.alive)
                            MainManager.MAIN_MANAGER.lastRealVehicle.alive = true;
                    

                    if (Pedestrian.MAIN_PEDESTRIAN != null)
                    { 
                        // Running forward, or any backward or sideways input, drains 2 per second;
                        // plain forward movement drains 1; standing with a recorded vehicle drains
                        // 0.5; standing on foot drains 0.4.
                        if ((Pedestrian.MAIN_PEDESTRIAN.actionRun && Pedestrian.MAIN_PEDESTRIAN.actionForward) || Pedestrian.MAIN_PEDESTRIAN.actionBackward || Pedestrian.MAIN_PEDESTRIAN.actionLeft || Pedestrian.MAIN_PEDESTRIAN.actionRight) HealthDownRate = 2;
                        else if (Pedestrian.MAIN_PEDESTRIAN.actionForward || Pedestrian.MAIN_PEDESTRIAN.actionBackward || Pedestrian.MAIN_PEDESTRIAN.actionLeft || Pedestrian.MAIN_PEDESTRIAN.actionRight) HealthDownRate = 1;
                        else if (MainManager.MAIN_MANAGER.lastRealVehicle != null) HealthDownRate = 0.5f;
                        else HealthDownRate = 0.4f;
                    }
                    // damage is added once on top of this frame's drain and then cleared. For
                    // example, with rate 2, deltaTime 0.02 and damage 5, life drops by 5.04.
                    currentLife -= (Time.deltaTime * HealthDownRate) + damage;
                    UIManager.Instance.ShowStamina(currentLife);
                    damage = 0f;
                }
                // This checks the component's own public alive flag, which is separate from the
                // pedestrian's alive.
                if (currentLife <= 0 && !MealChart && alive)
                {
                    StartCoroutine(checkAlive());
                }
            }
        }
    }

    IEnumerator checkAlive()
    {
        // MealChart is set first so that Update cannot start this coroutine again.
        MealChart = true;
        currentLife = 0;

        Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.energy;
        if (MainManager.MAIN_MANAGER.lastRealVehicle == null)
        {

            // On foot, the exhausted animation starts and switches to its second stage half a
            // second later; in a vehicle no animation changes.
            Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_01";

            StartCoroutine(setAnimationStat());
        }
        MealChartPanel.SetActive(true);
        MainManager.MAIN_MANAGER.crimeRate.PauseAi(false);
        // currentLife was just set to 0, so this hides the close button and the chart stays open
        // until a meal is bought.
        closeBttnStat();

        yield return new WaitForSeconds(0.5f);

    }

    IEnumerator setAnimationStat()
    {

        yield return new WaitForSeconds(0.5f);
        setSeconStage();
    }

    IEnumerator setAnimationStatThree()
    {

        // Plays stages three and four half a second apart, then returns the pedestrian to idle 2.3
        // seconds after the start.
        yield return new WaitForSeconds(0.5f);
        setThirdStage();
        yield return new WaitForSeconds(0.5f);
        setForthStage();
        yield return new WaitForSeconds(1.3f);
        Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.idle;


    }

    public void setSeconStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_02";

    }
    public void setThirdStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_03";

    }
    public void setForthStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Feelin_Energetic";

    }


    /* Close Button Code */
    public void closeBttnStat()
    {
        if (currentLife <= 0)
        {
            closeButton.SetActive(false);
        }
        else
        {
            closeButton.SetActive(true);

        }

    }

    /// <summary>
    /// An unknown meal name sets energy to 0 but keeps the previous mealPrice and mealIndex.
    /// </summary>
    public void GetHealth(string mealType)
    {

        MainManager.MAIN_MANAGER.soundManager.clickSound();

        closeBttnStat();
        switch (mealType)
        {
            case "FRENCH FRIES":
                mealPrice = 100;
                energy = 20;
                mealIndex = 0;
                break;
            case "SANDWICH":

                mealPrice = 250;
                energy = 40;
                mealIndex = 1;
                break;

            case "TOCO":
                mealPrice = 500;
                energy = 50;
                mealIndex = 2;
                break;

            case "HOT DOG":
                mealPrice = 750;
                energy = 70;
                mealIndex = 3;
                break;

            case "BURGER":
                mealPrice = 1000;
                energy = 80;
                mealIndex = 4;
                break;

            case "PIZZA":
                mealPrice = 1500;
                energy = 100;
                mealIndex = 5;
                break;

            default:
                energy = 0;
                break;
        }

        // With enough cash, the confirm panel appears only if life is below 100. Without enough
        // cash, the rewarded-video panel appears if an ad is ready, otherwise the rate panel.
        if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= mealPrice)
        {
            if (currentLife < 100f)
            {
                FinalDealOnMeal.SetActive(true);
            }

        }



        else if (IronSource.Agent.isRewardedVideoAvailable())
        {
            videoAdPanel.SetActive(true);
        }

        else
        {
            RateUsPanel.SetActive(true);
        }
    }
    public void MealChartToggle(bool toggleState)
    {
        MealChart = toggleState;
    }

    public void getLifeFull()
    {
        MainManager.MAIN_MANAGER.soundManager.FoodFeed();

        currentLife = 100;
    }


    public void setChartValues()
    {

        // Buttons are collected in sibling order, and entry i is paired with _buttonValue[i].
        // mealSprite, the MealStatic arrays and the button list must each be at least as long as
        // m_mealChartPropertise.
        foreach (Transform child in MealChartPanel.transform)
        {

            if (child.GetComponent<ButtonValue>())
                _buttonValue.Add(child.GetComponent<ButtonValue>());
        }



        for (int i = 0; i < m_mealChartPropertise.Length; i++)
        {

            m_mealChartPropertise[i].MealName = MealStatic.mealNameContainer[i];
            m_mealChartPropertise[i].MealPrice = MealStatic.mealPriceContainer[i];
            m_mealChartPropertise[i].MealCalorie = MealStatic.mealEnergy[i];
            m_mealChartPropertise[i].mealSprite = mealSprite[i];

            _buttonValue[i].SetMealChart(m_mealChartPropertise[i]);
        }
    }
    public void FinalDeal()
    {
        // For example, life 30 plus PIZZA's 100 clamps to 100 and charges 1500. Cash is not
        // checked here; this relies on GetHealth showing the confirm panel only when enough cash
        // exists.
        currentLife = Mathf.Clamp((currentLife + energy), 0, 100);
        ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= mealPrice;
        ConfigSaver.CONFIG_SAVER.SaveConfig();
        UIManager.Instance.UpdateCash();
        MainManager.MAIN_MANAGER.soundManager.FoodFeed();

        // On foot, the recovery animations play before idle; in a vehicle the state goes straight
        // to idle.
        if (MainManager.MAIN_MANAGER.lastRealVehicle == null)
        {
            StartCoroutine(setAnimationStatThree());
        }
        else
        {
            Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.idle;
        }

        FinalDealOnMeal.SetActive(false);
        MealChartPanel.SetActive(false);
        MealChart = false;
        MainManager.MAIN_MANAGER.crimeRate.PauseAi(true);
    }

}

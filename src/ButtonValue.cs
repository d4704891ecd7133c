/*
 * Fills one meal button's UI from a mealChartPropertise record: ButtonValue takes the record and
 * hands it to its mealPropertise, which copies the sprite, price, name and calorie values into the
 * linked Image and Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class mealPropertise
{

    public Image mealImage;
    public Text mealPrice;
    public Text mealName;
    public Text mealCalorie;

    public void setValue(mealChartPropertise mcp)
    {
        mealImage.sprite = mcp.mealSprite;
        mealPrice.text = " $ " + mcp.MealPrice;
        mealName.text = mcp.MealName;
        mealCalorie.text = string.Empty + mcp.MealCalorie;
    }
}

public class ButtonValue : MonoBehaviour
{
    public mealPropertise meal1 = new mealPropertise();

    public void SetMealChart(mealChartPropertise mcp)
    {
        meal1.setValue(mcp);

    }

}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class holding one weapon entry of the gun store.
/// </summary>
public class WeaponUI : MonoBehaviour
{
    #region Public Fields

    //Position in the store.
    public int index;

    public Text gunName;

    public Text gunPrice;

    public Text buyText;

    public Slider damageSlider;

    public Slider accuracySlider;

    public Image gunImage;

    public bool isUnlocked;
    #endregion
}

/*
 * Shows a fixed set of weapon entries in the store screen and buys weapons with saved cash.
 * Weapons arrive through SetWeapon, and each time the screen is enabled the cash label is
 * refreshed and every entry is filled from the list by position. That fill also stamps each
 * entry's index, which OnBuyClick later uses to find the weapon and its unlock slot. A purchase
 * deducts the price, marks the weapon unlocked in the saved config and in memory, and opens a
 * result panel whose ray graphic spins while it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

/// <summary>
/// Class responsible for displaying and purchasing weapons in Gun Store.
/// </summary>
public class GunStore : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private WeaponUI[] m_WeaponUI;

    [SerializeField] private GameObject m_NotEnoughCash;

    [SerializeField] private AudioClip m_NotEnoughCashAudio;

    [Header("Buy Gun Screen")]
    [SerializeField] private Text m_CashText;

    [Space]
    [Header("Gun Purchase Success")]
    [SerializeField] private Transform m_GunGodsRay;

    [SerializeField] private WeaponUI m_GunPurchaseUI;

    [Space]
    [Header("Cash Purchase Success")]
    [SerializeField] private Transform m_CashGodsRay;

    [SerializeField] private float m_GodsRaySpeed;

    //List of weapons available in store.
    private List<GenericWeapon> m_WeaponList = new List<GenericWeapon>();
    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a weapon to the store.
    /// </summary>
    /// <param name="weapon">Weapon to add.</param>
    public void SetWeapon(GenericWeapon weapon)
    {
        // Call order sets the position, and that position must match both the m_WeaponUI entry and
        // the slot in listOfUnlockedWeapons.
        m_WeaponList.Add(weapon);
    }
    #endregion

    #region MonoBehaviour Methods
    private void OnEnable()
    {
        m_CashText.text = "$ " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        SetGunUI();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Fills every weapon entry with its weapon's data.
    /// </summary>
    private void SetGunUI()
    {
        // Every entry reads m_WeaponList at its own index, so the list must hold at least as many
        // weapons as there are entries.
        for (int i = 0; i < m_WeaponUI.Length; i++)
        {
            m_WeaponUI[i].index = i;
            m_WeaponUI[i].gunName.text = m_WeaponList[i].gunName;
            m_WeaponUI[i].gunPrice.text = "$ " + m_WeaponList[i].price;
            m_WeaponUI[i].damageSlider.value = m_WeaponList[i].damage;
            m_WeaponUI[i].accuracySlider.value = m_WeaponList[i].accuracy;
            m_WeaponUI[i].isUnlocked = m_WeaponList[i].isUnlocked;

            if (m_WeaponUI[i].isUnlocked)
            {
                m_WeaponUI[i].buyText.text = "Equipped";
            }
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Function called by buy button of a weapon.
    /// </summary>
    /// <param name="gunUI">Weapon entry that was clicked.</param>
    public void OnBuyClick(WeaponUI gunUI)
    {
        // Valid only after SetGunUI has run for this entry.
        int index = gunUI.index;

        if (gunUI.isUnlocked)
        {
            return;
        }

        // A total equal to the price is enough: with 500 cash and a 500 price the purchase goes
        // through and leaves 0.
        if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= m_WeaponList[index].price)
        {
            m_GunPurchaseUI.gunImage.sprite = gunUI.gunImage.sprite;
            m_GunPurchaseUI.gunImage.preserveAspect = true;
            m_GunPurchaseUI.damageSlider.value = gunUI.damageSlider.value;
            m_GunPurchaseUI.accuracySlider.value = gunUI.accuracySlider.value;
            m_GunPurchaseUI.gameObject.SetActive(true);

            // The config is saved before the in-memory weapon and entry are marked unlocked, and
            // the stored count of unlocked weapons goes up by one.
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= m_WeaponList[index].price;
            ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[index] = 1;
            ConfigSaver.CONFIG_SAVER.SaveConfig();
            PlayerPrefs.SetInt("WeaponUnlocked", PlayerPrefs.GetInt("WeaponUnlocked") + 1);

            gunUI.isUnlocked = true;
            m_WeaponList[index].isUnlocked = true;
            gunUI.buyText.text = "Equipped";
            m_CashText.text = "$\t" + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
            SoundManager.Instance.PlayPopUpAudio();
        }
        else
        {
            // Cash is left unchanged and the entry stays locked.
            m_NotEnoughCash.SetActive(true);
            SoundManager.Instance.PlayOneShot(m_NotEnoughCashAudio);
        }
    }
    #endregion

    #region MonoBehaviour Methods
    private void Update()
    {
        if (m_GunPurchaseUI.gameObject.activeSelf)
        {
            // Spins around its own forward axis at m_GodsRaySpeed degrees per second, only while
            // the result panel is active.
            m_GunGodsRay.Rotate(m_GunGodsRay.forward * m_GodsRaySpeed * Time.deltaTime);
        }
    }
    #endregion
}

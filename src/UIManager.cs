/*
 * Holds the scene's screen panels and HUD elements and switches or updates them on request from
 * other components. Instance finds the manager in the scene on first use, and ToggleScreen maps
 * each ScreenType to one panel, playing the pop-up sound for some of them when they open. Start
 * counts destroyable buildings so each destruction report can show a percentage, and RecieveCash
 * drives a tweened cash pop-up that CashSuccesfullyRecieved hides again when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

/// <summary>
/// Class responsible for any changes in UI.
/// </summary>
public class UIManager : MonoBehaviour
{
    #region Private Fields
    [SerializeField] private GameObject m_GameUI;

    [SerializeField] private GunStore m_GunStore;

    [SerializeField] private GameObject m_FadeBG;

    [SerializeField] private GameObject m_WastedBG;

    [SerializeField] private GameObject m_MedPack;

    [SerializeField] private GameObject m_MiniMap;

    [SerializeField] private GameObject m_InApp;

    [SerializeField] private GameObject m_PurchaseSuccess;

    [SerializeField] private GameObject m_DanceBarEntry;

    [SerializeField] private GameObject m_RateUs;

    [SerializeField] private Text m_WeaponCount;

    [SerializeField] private Text m_CityDistructionPer;

    public GameObject hintButton; 
    private float remainingBuilding = 0;
    /// <summary>
    /// Start replaces this with the counted total.
    /// </summary>
    private float totalBuilding = 100;
    [SerializeField] private BloodController m_BloodController;

    [SerializeField] private MissionUI m_MissionUI;

    [SerializeField] private RectTransform m_CashRecieved;

    [SerializeField] private Text m_CashRecievedAmount;

    [SerializeField] private EasyTween m_CashRecievedTween;

    [SerializeField] private Transform crimeBar;
    public CarHealth carhealth;
    [SerializeField] private CrimeRate crimeRate;

    [SerializeField] private Slider staminaBar;

    private static UIManager m_Instance;

    #endregion

    #region Public Variables
    
    public GunStore GunStore { get { return m_GunStore; } }

    public BloodController BloodController { get { return m_BloodController; } }

    public MissionUI Mission { get { return m_MissionUI; } }

    public static  UIManager Instance
    {
        get
        {
            // The search runs on first access and again whenever the cached reference compares as
            // null, such as after the object was destroyed.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<UIManager>();
            }
            return m_Instance;
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Function to Update Crime
    /// </summary>
	public void ShowCrime(int currentCrime=0)
    {
        for (int i=0; i < crimeBar.childCount; i++)
        {
            // A child is shown when its index is below currentCrime: with 5 children and
            // currentCrime 3, children 0 to 2 show and 3 and 4 are hidden; the default of 0 hides
            // all.
            crimeBar.GetChild(i).gameObject.SetActive((currentCrime > i));
        }
    }

    public void ShowStamina(float currentStamina = 0)
    {
        staminaBar.value=currentStamina;
    }
	#endregion

	private void Start()
    {
	    GameObject[] gos =  GameObject.FindGameObjectsWithTag("BuildingDestroy");
		totalBuilding = 0;
	    for(int i = 0; i<gos.Length;i++){
		    // Only tagged objects that carry a Shake component are counted.
		    if(gos[i].GetComponent<Shake>()){
			    totalBuilding++;
            }
        }
	    Debug.Log("totalBuilding -> "+totalBuilding);
    }

    /// <summary>
    /// Function to call on rating button
    /// </summary>
    public void RateUs()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        m_RateUs.SetActive(true);
    }

	public void BuildingDistructionStatus()
	{
		// Each call adds one building, and the label truncates the share: 3 of 40 gives 7.5, shown
		// as 7.
		remainingBuilding++;
		Debug.Log(remainingBuilding +" "+totalBuilding);
		m_CityDistructionPer.text =(int)(remainingBuilding / totalBuilding * 100) + " % CITY DESTROYED";
	}

	/// <summary>
	/// Function to update player weapon count.
	/// </summary>
	/// <param name="weaponType">0=Bullet(empty),1=rocket launcher, 2 = grenade.</param>
	public void updateWeaponCount(int weaponType = 0)
    {
        // Counts for types 1 and 2 are read from PlayerPrefs; any other value leaves the text
        // unchanged and only logs.
        if (weaponType == 0)
        {
            m_WeaponCount.text = string.Empty;
        }
        else if (weaponType == 1)
        {
            m_WeaponCount.text = PlayerPrefs.GetInt("bazooka").ToString();
        }
        else if (weaponType == 2)
        {
            m_WeaponCount.text = PlayerPrefs.GetInt("grenade").ToString();
        }
        else
        {
            Debug.Log("No Match Found");
        }
    }

    /// <summary>
    /// Function to Toggle All Screen.
    /// </summary>
    /// <param name="toggle">True = ON</param>
    /// <param name="screenType">Checks which screentype we are toggling.</param>
    public void ToggleScreen(ScreenType screenType, bool toggle)
    {
        switch (screenType)
        {
            case ScreenType.MiniMap:
                m_MiniMap.SetActive(toggle);
                break;
            case ScreenType.GameUI:
                m_GameUI.SetActive(toggle);
                break;
            case ScreenType.GunStore:
                // Enabling the store object runs its OnEnable, which refreshes its cash label and
                // weapon entries.
                m_GunStore.gameObject.SetActive(toggle);
                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;
            case ScreenType.DanceBarEntry:
                m_DanceBarEntry.SetActive(toggle);
                break;
            case ScreenType.Wasted:
                m_WastedBG.SetActive(toggle);
                break;
            case ScreenType.FadeBG:
                m_FadeBG.SetActive(toggle);
                break;
            case ScreenType.BuyMedPack:
                m_MedPack.SetActive(toggle);
                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;

            case ScreenType.InApp:
                m_InApp.SetActive(toggle);
                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;
            case ScreenType.PurchaseSuccess:
                m_PurchaseSuccess.SetActive(toggle);
                if (toggle)
                {
                    // Needs a MedPack component on the med pack panel.
                    m_MedPack.GetComponent<MedPack>().CheckCash();
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Update Cash on UI.
    /// </summary>
    public void UpdateCash()
    {
        // Writes the saved total into the same text the cash pop-up uses for received amounts.
        m_CashRecievedAmount.text = "$\t"+ ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    }
    /// <summary>
    /// Recieves Cash on UI.
    /// </summary>
    public void RecieveCash(int amount)
    {
        // The check reads the saved total before AddNewCash runs at the end; a total of exactly
        // 10000 neither prompts nor clears the flag.
        if (PlayerPrefs.GetInt("RateUs") == 0 && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash > 10000)
        {
            RateUs();
        }
        //If we reset our cash, RateUs again to display.
        else if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < 10000)
        {
            PlayerPrefs.SetInt("RateUs", 0);
        }

        crimeRate.checkCrime(amount);
        m_CashRecievedAmount.text = "$\t"+ amount;
        // Resetting to the tween's start position before showing the pop-up makes each animation
        // begin from the same place, even if a previous one did not finish.
        m_CashRecieved.anchoredPosition = m_CashRecievedTween.animationParts.PositionPropetiesAnim.StartPos;
        m_CashRecieved.gameObject.SetActive(true);
        m_CashRecievedTween.OpenCloseObjectAnimation();
        MainManager.MAIN_MANAGER.AddNewCash(amount);
    }

    /// <summary>
    /// Function Called from OpenCloseObject Tween to reset config back to close
    /// </summary>
    public void CashSuccesfullyRecieved()
    {
        m_CashRecieved.gameObject.SetActive(false);
        // Keeps the tween's recorded state in step with the now hidden pop-up.
        m_CashRecievedTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
        MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
    }
}

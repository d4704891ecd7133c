/*
 * Builds the whole city scene in code and keeps handles to its key parts for the host to inspect.
 * Load hands Build to Engine.LoadScene. Build creates objects with Make and Add, attaches the
 * game's components, and fills their private serialized fields through Set, which finds fields by
 * reflection via Field. Person, PoliceCar, Asset, Interior, BuildGunStore and BuildMealChart each
 * build one piece, and BuildGunStore depends on uiManager having been assigned earlier in Build.
 * Status reads back the wanted pips, cash and stamina while the loop runs.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using ZENVOVIK;

/// <summary>
/// The host's part: builds the city scene out of the game's classes, as the engine would load it
/// from the scene file (objects, components, serialized fields, prefabs, blank placeholder sprites
/// and clips, and the callbacks that the scene wires).
/// </summary>
public class CityScene
{
    #region Public Fields
    /// <summary>
    /// Every public field stays null until Build runs, so reading them right after Load is only
    /// meaningful once the engine has invoked the callback.
    /// </summary>
    public GameObject player;
    public GameObject playerCar;
    public GameObject policeCarPrefab;
    public UIManager uiManager;
    public CrimeRate crimeRate;
    public Health health;
    public GunStore gunStore;
    public IAPScreen iapScreen;
    public InteractiveButton interactiveButton;
    public Building gunStoreBuilding;
    public Building danceBarBuilding;
    public DanceBarEntryUI danceBarEntry;
    public GunShop gunShop;
    public DanceBar danceBar;
    public CarHealth carHealth;
    public DestroyRoadProps roadProp;
    /// <summary>
    /// The array length fixes how many towers Build creates; with two, they stand at x = -15 and x
    /// = 15.
    /// </summary>
    public Shake[] buildings = new Shake[2];
    public BlastObj crate;
    public TimerBomb timerBomb;
    public PedestrianAnimator pedestrianAnimator;
    public PedestrianSound pedestrianSound;
    public FadeInOut fade;
    public MiniMap miniMap;
    public Transform playerCamera;
    public Transform mapCamera;
    public RotateObject windmill;
    public ParticalManager fountain;
    public AudioSource uiAudio;
    #endregion

    #region Public Methods

    /// <summary>
    /// Loads the scene into the engine and returns its parts.
    /// </summary>
    public static CityScene Load()
    {
        CityScene scene = new CityScene();
        // Build is passed as a callback rather than called directly, so the engine decides when
        // the scene's objects and fields come into existence.
        Engine.LoadScene(scene.Build);
        return scene;
    }

    /// <summary>
    /// A HUD line: cash, wanted pips lit and stamina.
    /// </summary>
    public string Status()
    {
        int pips = 0;
        // Enumerating a Transform walks its direct children, here the five pips made under
        // CrimeBar.
        foreach (Transform pip in Get<Transform>(uiManager, "crimeBar"))
        {
            // The pips start inactive, so the count is 0 until something in the game activates
            // them; for example, two active pips print "wanted 2".
            pips += pip.gameObject.activeSelf ? 1 : 0;
        }
        // Stamina is formatted with one decimal, so a currentLife of 87.25 prints as 87.3 (or
        // 87.2, depending on rounding of the float).
        return "cash $" + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash + "  wanted " + pips + "  stamina " + health.currentLife.ToString("F1");
    }

    /// <summary>
    /// Reads a serialized field, as the inspector shows it.
    /// </summary>
    public static T Get<T>(object target, string field)
    {
        // The field name must exist on the type or a base type; otherwise Field returns null and
        // this call throws a NullReferenceException.
        return (T)Field(target.GetType(), field).GetValue(target);
    }

    /// <summary>
    /// Sets a serialized field, as the scene file does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        Field(target.GetType(), field).SetValue(target, value);
    }
    #endregion

    #region Private Methods

    private static FieldInfo Field(Type type, string field)
    {
        FieldInfo info = null;
        // GetField with NonPublic does not return private fields declared on a base class, so the
        // loop climbs BaseType until a match is found or the chain ends at null.
        for (; info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        return info;
    }

    /// <summary>
    /// The tag is set before activation and parenting, and parenting with worldPositionStays false
    /// keeps the new object's local position at zero under its parent.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.SetActive(active);
        if (parent != null)
        {
            // Callers that want a world position, as Person does, set transform.position after
            // this call.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// The component's object gets the default "Untagged" tag; callers that need another tag, such
    /// as the street lamp and towers, assign it afterwards.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    private static AudioClip Clip(string name, float seconds = 1)
    {
        // The length in samples is seconds times 44100 at one channel, so a 0.5 s clip has 22050
        // samples and the default 1 s clip has 44100.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    private static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            // Each clip name gets its index appended, so Clips("MaleScream", 2) yields MaleScream0
            // and MaleScream1.
            clips[i] = Clip(name + i);
        }
        return clips;
    }

    private static Slider Bar(string name, Transform parent, float max, float value)
    {
        Slider slider = Add<Slider>(name, parent);
        // The max is set before the value because a Slider clamps its value to its range; with the
        // default max of 1, a value of 100 would otherwise end up as 1.
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// A pedestrian with its model and animator.
    /// </summary>
    private static Pedestrian Person(string name, Transform parent, Vector3 position, string tag = "Untagged")
    {
        GameObject go = Make(name, parent, true, tag);
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<AudioSource>();
        // The model is created as the first child, which Build relies on when it calls GetChild(0)
        // on the player.
        GameObject model = Make("Model", go.transform);
        model.AddComponent<Animator>();
        // The nested Hips, Spine and Chest objects sit under the model, and Build later asks the
        // model's Animator for the chest bone to hang the timer bomb on.
        Make("Chest", Make("Spine", Make("Hips", model.transform).transform).transform);
        return go.AddComponent<Pedestrian>();
    }

    private void Build()
    {
        GameObject canvas = Make("Canvas");
        GameObject managers = Make("GameManagers");

        // The player, on foot in the street.
        Pedestrian pedestrian = Person("Player", null, Vector3.zero, "Player");
        player = pedestrian.gameObject;
        pedestrian.gameObject.AddComponent<Collider>();
        pedestrianSound = player.AddComponent<PedestrianSound>();
        // The first source is the one Person added, used for footsteps; the second is added here
        // for interaction sounds.
        AudioSource[] sources = { player.GetComponent<AudioSource>(), player.AddComponent<AudioSource>() };
        Set(pedestrianSound, "m_FootStepAudioSource", sources[0]);
        Set(pedestrianSound, "m_InteractionAudioSource", sources[1]);
        Set(pedestrianSound, "m_WalkStepInterval", 1f);
        Set(pedestrianSound, "m_RunStepInterval", 0.5f);
        Set(pedestrianSound, "m_MinAudioTime", 2f);
        Set(pedestrianSound, "m_MaxAudioTime", 4f);
        // Each kind gets three clips, and the field name is the kind prefixed with m_, for example
        // m_StealingCar.
        foreach (string kind in new[] { "FootstepSounds", "FallFromBuilding", "StealingCar", "KilledPedestrian", "AbusePedestrian", "ProvokePedestrian", "PlayerNearBy" })
        {
            Set(pedestrianSound, "m_" + kind, Clips(kind, 3));
        }
        Set(pedestrianSound, "m_TriggerEnter", Clip("TriggerEnter"));
        Set(pedestrianSound, "m_TriggerExit", Clip("TriggerExit"));
        Transform model = player.transform.GetChild(0);
        pedestrianAnimator = model.gameObject.AddComponent<PedestrianAnimator>();
        // The bomb starts inactive under the chest bone, with a 3 s timer and a 10 unit radius set
        // next.
        timerBomb = Add<TimerBomb>("TimerBomb", model.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Chest), false);
        Set(timerBomb, "m_Timer", 3f);
        Set(timerBomb, "m_Radius", 10f);
        Set(pedestrianAnimator, "m_TimerBomb", timerBomb);
        Set(pedestrianAnimator, "m_ChestOffset", new Vector3(0, 30, 0));

        // The player's parked car.
        playerCar = Make("PlayerCar", null, true, "VehicleArea");
        playerCar.transform.position = new Vector3(6, 0, 0);
        playerCar.AddComponent<Rigidbody>();
        playerCar.AddComponent<Collider>();
        playerCar.AddComponent<Vehicle>();
        // The car carries the VehicleArea tag, set through Make, next to its rigidbody, collider
        // and vehicle components.
        playerCar.AddComponent<ObjectKiller>();

        // Managers.
        uiAudio = managers.AddComponent<AudioSource>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        Set(sound, "m_AudioSource", uiAudio);
        foreach (string clip in new[] { "PopUp", "CarHit", "Click", "FoodFeed" })
        {
            // Field names are built as m_ plus the clip name plus Clip, for example m_CarHitClip,
            // and each clip is half a second long.
            Set(sound, "m_" + clip + "Clip", Clip(clip, 0.5f));
        }
        Set(managers.AddComponent<MissionManager>(), "m_GetMoneyClip", Clip("GetMoney", 0.5f));
        PedestrianManager pedestrians = managers.AddComponent<PedestrianManager>();
        Set(pedestrians, "m_MaleScreams", Clips("MaleScream", 2));
        Set(pedestrians, "m_FemaleScreams", Clips("FemaleScream", 2));
        ConfigSaver config = managers.AddComponent<ConfigSaver>();
        // The player starts with 1000 cash, and only the first weapon slot is marked unlocked.
        config.parameters.actualTotalCash = 1000;
        config.parameters.listOfUnlockedWeapons = new int[] { 1, 0, 0, 0 };
        WeaponManager weapons = managers.AddComponent<WeaponManager>();
        GenericWeapon[] guns = new GenericWeapon[4];
        string[] gunNames = { "PISTOL", "SHOTGUN", "BAZOOKA", "GRENADE" };
        // The values grow with the index: prices 500, 1000, 1500 and 2000, damage 0.2 to 0.8 in
        // steps of 0.2, and accuracy falling from 1 to 0.4.
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i] = Add<GenericWeapon>(gunNames[i], managers.transform);
            guns[i].gunName = gunNames[i];
            guns[i].price = 500 * (i + 1);
            guns[i].damage = 0.2f * (i + 1);
            guns[i].accuracy = 1 - 0.2f * i;
            // Math.Max(0, i - 1) gives weapon types 0, 0, 1 and 2, so PISTOL and SHOTGUN share
            // type 0.
            Set(guns[i], "m_WeaponType", Math.Max(0, i - 1));
        }
        Set(weapons, "m_Weapons", guns);
        // The player holds GRENADE, the last gun, from the start.
        pedestrian.CurrentWeapon = guns[3];
        managers.AddComponent<InAppPurchase>();
        StreamVideo video = managers.AddComponent<StreamVideo>();
        video.adType = AdType.IronSource;
        MainManager main = managers.AddComponent<MainManager>();
        main.soundManager = sound;
        main.mainCharacter = player;
        // These references are assigned after AddComponent, so any code in MainManager that runs
        // on being added would see them unset.
        main.weaponM = weapons;

        // Cameras.
        playerCamera = Make("MainCamera").transform;
        playerCamera.position = new Vector3(0, 3, -6);
        mapCamera = Make("MapCamera").transform;
        mapCamera.position = new Vector3(0, 100, 0);

        // Police: spawn points under the first child, and the car prefab.
        crimeRate = Add<CrimeRate>("CrimeRate");
        main.crimeRate = crimeRate;
        // SpawnPoints is the first and only child of CrimeRate, and the three points are placed at
        // 60, 150 and 220 units from the origin.
        Transform spawnPoints = Make("SpawnPoints", crimeRate.transform).transform;
        foreach (Vector3 point in new[] { new Vector3(60, 0, 0), new Vector3(0, 0, 150), new Vector3(-220, 0, 0) })
        {
            Make("SpawnPoint", spawnPoints).transform.position = point;
        }
        Set(crimeRate, "minCrime", 5);
        Set(crimeRate, "maxCrime", 5000);
        // The crime ratio has five entries, the same as the number of wanted pips created below.
        Set(crimeRate, "crimeRatio", new[] { 20, 40, 60, 80, 100 });
        Set(crimeRate, "playerLostDistance", 300f);
        // The assignment stores the prefab in the public field and passes the same object to
        // CrimeRate.
        Set(crimeRate, "policeCarPrefab", policeCarPrefab = PoliceCar());

        // UI.
        uiManager = canvas.AddComponent<UIManager>();
        GameObject gameUI = Make("GameUI", canvas.transform);
        Set(uiManager, "m_GameUI", gameUI);
        Transform crimeBar = Make("CrimeBar", gameUI.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            // The pips start inactive, which is what Status counts as zero wanted.
            Make("Pip" + i, crimeBar, false);
        }
        Set(uiManager, "crimeBar", crimeBar);
        Set(uiManager, "staminaBar", Bar("StaminaBar", gameUI.transform, 100, 100));
        Set(uiManager, "m_WeaponCount", Add<Text>("WeaponCount", gameUI.transform));
        Set(uiManager, "m_CityDistructionPer", Add<Text>("CityDestruction", gameUI.transform));
        uiManager.hintButton = Make("HintButton", gameUI.transform);
        Set(uiManager, "crimeRate", crimeRate);
        // This object is created with a RectTransform because the tween below casts its transform
        // to RectTransform; an object from Make would have a plain Transform and the cast would
        // throw.
        GameObject cash = new GameObject("CashRecieved", typeof(RectTransform));
        cash.transform.SetParent(gameUI.transform, false);
        cash.SetActive(false);
        Set(uiManager, "m_CashRecieved", cash.transform);
        Set(uiManager, "m_CashRecievedAmount", Add<Text>("Amount", cash.transform));
        EasyTween tween = Add<EasyTween>("CashTween", gameUI.transform);
        tween.rectTransform = (RectTransform)cash.transform;
        tween.animationParts.PositionPropetiesAnim.StartPos = new Vector2(0, -100);
        tween.animationParts.PositionPropetiesAnim.EndPos = new Vector2(0, 100);
        // The method group becomes the tween's finish callback, so UIManager is called back when
        // the cash animation ends.
        tween.animationFinished = uiManager.CashSuccesfullyRecieved;
        Set(uiManager, "m_CashRecievedTween", tween);
        miniMap = Add<MiniMap>("MiniMap", canvas.transform);
        Set(miniMap, "m_PlayerCam", playerCamera);
        Set(miniMap, "m_MapCam", mapCamera);
        Set(uiManager, "m_MiniMap", miniMap.gameObject);
        // The fade object starts inactive, with a fade factor of 1 and automatic disabling turned
        // on.
        GameObject fadeBG = Make("FadeBG", canvas.transform, false);
        fade = fadeBG.AddComponent<FadeInOut>();
        Set(fade, "m_FadeFactor", 1f);
        Set(fade, "m_AutomaticDisable", true);
        Set(uiManager, "m_FadeBG", fadeBG);
        Set(uiManager, "m_WastedBG", Make("Wasted", canvas.transform, false));
        GameObject rateUs = Make("RateUs", canvas.transform, false);
        Set(uiManager, "m_RateUs", rateUs);
        MedPack medPack = Add<MedPack>("MedPack", canvas.transform, false);
        Set(medPack, "m_CashText", Add<Text>("Cash", medPack.transform));
        Set(uiManager, "m_MedPack", medPack.gameObject);
        // The same PurchaseSuccess instance is shared by UIManager, StreamVideo and IAPScreen, so
        // any of them updates one popup.
        PurchaseSuccess success = Add<PurchaseSuccess>("PurchaseSuccess", canvas.transform, false);
        Set(success, "m_CashText", Add<Text>("Cash", success.transform));
        Set(uiManager, "m_PurchaseSuccess", success.gameObject);
        Set(video, "m_PurchaseSuccess", success);
        iapScreen = Add<IAPScreen>("InApp", canvas.transform, false);
        Set(iapScreen, "m_PurchaseSuccess", success);
        Set(uiManager, "m_InApp", iapScreen.gameObject);
        danceBarEntry = Add<DanceBarEntryUI>("DanceBarEntry", canvas.transform, false);
        Set(uiManager, "m_DanceBarEntry", danceBarEntry.gameObject);
        BloodController blood = Add<BloodController>("BloodScreen", canvas.transform, false);
        blood.gameObject.AddComponent<CanvasGroup>();
        Set(blood, "m_AlphaSpeed", 2f);
        Set(uiManager, "m_BloodController", blood);
        Set(uiManager, "m_MissionUI", Add<MissionUI>("MissionUI", canvas.transform));
        carHealth = Add<CarHealth>("CarHealth");
        GameObject healthCanvas = Make("HealthCanvas", carHealth.transform, false);
        Set(carHealth, "healthCanvas", healthCanvas);
        // The car health bar starts full at 10 of 10, on a health canvas that starts hidden.
        Set(carHealth, "healthSlider", Bar("HealthSlider", healthCanvas.transform, 10, 10));
        uiManager.carhealth = carHealth;
        // BuildGunStore needs uiManager, which is assigned earlier in Build, so these calls must
        // stay after the UI setup.
        BuildGunStore(canvas.transform);
        BuildMealChart(canvas.transform, rateUs);

        interactiveButton = Add<InteractiveButton>("InteractiveButton", gameUI.transform);
        Set(interactiveButton, "m_ButtonRotate", Make("Spinner", interactiveButton.transform).transform);
        Set(interactiveButton, "m_ButtonRotateSpeed", 90f);
        // The sub buttons are listed gun store first, then dance bar, the same order as
        // InteractionButtonType's values 1 and 2.
        Set(interactiveButton, "m_SubInteractiveButtons", new[] { Make("GunStoreButton", interactiveButton.transform, false), Make("DanceBarButton", interactiveButton.transform, false) });
        Set(interactiveButton, "m_VehicleMiddleFinger", Make("VehicleMiddleFinger", interactiveButton.transform, false));
        Set(interactiveButton, "m_VehicleTimeBomb", Make("VehicleTimeBomb", interactiveButton.transform, false));
        Set(interactiveButton, "m_DanceBar", Make("DanceButton", interactiveButton.transform, false));

        // Interiors.
        gunStoreBuilding = Interior("GunStore", InteractionButtonType.GunStore, new Vector3(40, 0, 40));
        // Interior makes the hidden interior model its first child, so GetChild(0) returns that
        // model and the shop component is added to an inactive object.
        gunShop = gunStoreBuilding.transform.GetChild(0).gameObject.AddComponent<GunShop>();
        // The gun owner is parented inside the interior, then moved to world position (42, 0, 42)
        // by Person.
        Set(gunShop, "m_GunOwner", Person("GunOwner", gunShop.transform, new Vector3(42, 0, 42)));
        Set(gunShop, "m_GunOwnerAudio", Clips("GunOwnerLine", 3));
        danceBarBuilding = Interior("DanceBar", InteractionButtonType.DanceBar, new Vector3(-40, 0, 40));
        danceBar = danceBarBuilding.transform.GetChild(0).gameObject.AddComponent<DanceBar>();
        Set(danceBar, "m_PartyPedestrian", new[] { Person("PartyGuest0", danceBar.transform, new Vector3(-41, 0, 41)), Person("PartyGuest1", danceBar.transform, new Vector3(-39, 0, 41)) });
        // The player's pedestrian component is given the dance bar building itself, not the
        // DanceBar component on its interior.
        Set(pedestrian, "m_DanceBar", danceBarBuilding);

        // Things that break, turn and sparkle.
        roadProp = Add<DestroyRoadProps>("StreetLamp");
        // Add gives the default tag, so the RoadProps tag is set here and on the Lamp child.
        roadProp.tag = "RoadProps";
        roadProp.transform.position = new Vector3(10, 0, 5);
        roadProp.gameObject.AddComponent<Rigidbody>();
        roadProp.gameObject.AddComponent<Collider>();
        Make("Lamp", roadProp.transform, true, "RoadProps").AddComponent<Collider>();
        for (int i = 0; i < buildings.Length; i++)
        {
            buildings[i] = Add<Shake>("Tower" + i);
            buildings[i].tag = "BuildingDestroy";
            // With two towers, x = 30 * i - 15 gives -15 and 15, both at z = 80.
            buildings[i].transform.position = new Vector3(30 * i - 15, 0, 80);
            Set(buildings[i], "m_SinkSpeed", 10f);
            Set(buildings[i], "m_SinkDepth", 20f);
            Make("Wall", buildings[i].transform, true, "BuildingDestroy").AddComponent<Collider>();
        }
        crate = Add<BlastObj>("Crate");
        crate.transform.position = new Vector3(3, 0, 0);
        // The damaged crate is an asset object, so it exists outside the scene until instantiated.
        Set(crate, "m_DamagedObj", Asset("DamagedCrate").transform);
        windmill = Add<RotateObject>("Windmill");
        fountain = Add<ParticalManager>("Fountain");
        Set(fountain, "fade", false);
        Add<ParticleSystem>("Spray0", fountain.transform);
        Add<ParticleSystem>("Spray1", fountain.transform);
        Add<InstructionPoliceAi>("PoliceInstructions");
    }

    /// <summary>
    /// An asset object that only Instantiate brings into the scene.
    /// </summary>
    private static GameObject Asset(string name)
    {
        GameObject go = Make(name);
        Engine.MakeAsset(go);
        return go;
    }

    /// <summary>
    /// The police car prefab: 0 the body, 1 the door, 2 the officer, then the officer's exit spot
    /// and the lights.
    /// </summary>
    private static GameObject PoliceCar()
    {
        GameObject car = Make("PoliceCar", null, true, "PoliceCar");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        NavMeshAgent carAgent = car.AddComponent<NavMeshAgent>();
        carAgent.speed = 20;
        CarMotor motor = car.AddComponent<CarMotor>();
        motor.policeCarData.carMinimumSpeed = 5;
        motor.policeCarData.policeDistanceFromPlayer = 8;
        // The body's navmesh obstacle starts disabled.
        Make("Body", car.transform).AddComponent<NavMeshObstacle>().enabled = false;
        Set(motor, "carDoor", Make("Door", car.transform).transform);

        GameObject officer = Make("Officer", car.transform, true, "PoliceAI");
        // While seated, the officer has a kinematic rigidbody, a disabled collider and a disabled
        // agent, and plays Sit_Car.
        officer.AddComponent<Rigidbody>().isKinematic = true;
        officer.AddComponent<Collider>().enabled = false;
        NavMeshAgent agent = officer.AddComponent<NavMeshAgent>();
        agent.speed = 6;
        agent.stoppingDistance = 10;
        agent.enabled = false;
        AudioSource gunFire = officer.AddComponent<AudioSource>();
        gunFire.clip = Clip("GunFire", 0.3f);
        Animator animator = officer.AddComponent<Animator>();
        animator.Play("Sit_Car");
        // From DrivingMode, value 1 leads to OutLeft_Car and value 2 to Locomotion.
        animator.AddTransition("DrivingMode", 1, "OutLeft_Car");
        animator.AddTransition("DrivingMode", 2, "Locomotion");
        Make("Hips", officer.transform).AddComponent<Rigidbody>().isKinematic = true;
        EnemyController enemy = officer.AddComponent<EnemyController>();
        Set(enemy, "m_Animator", animator);
        Set(enemy, "gunFireAudioSource", gunFire);
        Set(enemy, "shootingPosition", Make("Muzzle", officer.transform).transform);
        Transform outPosition = Make("OutPosition", car.transform).transform;
        outPosition.localPosition = new Vector3(-2, 0, 0);
        Set(enemy, "carOutPosition", outPosition);

        string[] lights = { "leftLight", "rightLight" };
        foreach (string side in lights)
        {
            GameObject lamp = Make(side, car.transform);
            LensFlareAnim anim = new LensFlareAnim();
            anim.lensFlare = lamp.AddComponent<LensFlare>();
            anim.light = lamp.AddComponent<Light>();
            anim.lensFlareBrightness = 1;
            anim.fadeSpeed = 2;
            // The strings leftLight and rightLight double as object names and as the motor's field
            // names, so each LensFlareAnim lands in the matching field.
            Set(motor, side, anim);
        }
        Set(motor, "m_DamagedVehicle", Asset("DamagedPoliceCar").transform);
        GameObject explosion = Asset("Explosion");
        explosion.AddComponent<ParticleSystem>();
        Set(motor, "m_Explosion", explosion.transform);
        // The car is made an asset only after all its children and fields are set, so copies made
        // from it carry the full hierarchy.
        Engine.MakeAsset(car);
        return car;
    }

    /// <summary>
    /// A building with an interior (child 0, hidden) and its enter and exit spots.
    /// </summary>
    private Building Interior(string name, InteractionButtonType type, Vector3 position)
    {
        Building building = Add<Building>(name + "Building");
        building.transform.position = position;
        Set(building, "m_BuildingType", type);
        // The interior model is created first, and inactive, because callers fetch it as child 0.
        Set(building, "m_BuildingModel", Make(name + "Interior", building.transform, false));
        Transform enter = Make("Enter", building.transform).transform;
        // The enter spot sits 2 units forward of the building in local space, while the exit spot
        // stays at the building's origin.
        enter.localPosition = new Vector3(0, 0, 2);
        Set(building, "m_EnterSpawnPoint", enter);
        Set(building, "m_ExitSpawnPoint", Make("Exit", building.transform).transform);
        Set(building, "m_PurchaseTrigger", Make("PurchaseTrigger", building.transform, false));
        return building;
    }

    private WeaponUI Entry(string name, Transform parent, bool active)
    {
        WeaponUI entry = Add<WeaponUI>(name, parent, active);
        entry.gunName = Add<Text>("Name", entry.transform);
        entry.gunPrice = Add<Text>("Price", entry.transform);
        entry.buyText = Add<Text>("Buy", entry.transform);
        // Both sliders range over 0 to 1 and start at 0.
        entry.damageSlider = Bar("Damage", entry.transform, 1, 0);
        entry.accuracySlider = Bar("Accuracy", entry.transform, 1, 0);
        entry.gunImage = Add<Image>("Image", entry.transform);
        // Each entry gets a blank sprite named after the entry, for example Weapon2.
        entry.gunImage.sprite = new Sprite { name = name };
        return entry;
    }

    private void BuildGunStore(Transform canvas)
    {
        gunStore = Add<GunStore>("GunStore", canvas, false);
        WeaponUI[] entries = new WeaponUI[4];
        // Four entries, one for each weapon Build creates.
        for (int i = 0; i < entries.Length; i++)
        {
            entries[i] = Entry("Weapon" + i, gunStore.transform, true);
        }
        Set(gunStore, "m_WeaponUI", entries);
        Set(gunStore, "m_NotEnoughCash", Make("NotEnoughCash", gunStore.transform, false));
        Set(gunStore, "m_NotEnoughCashAudio", Clip("NotEnoughCash"));
        Set(gunStore, "m_CashText", Add<Text>("Cash", gunStore.transform));
        // The purchase entry starts hidden, and the gun god ray is placed under it.
        WeaponUI purchase = Entry("GunPurchase", gunStore.transform, false);
        Set(gunStore, "m_GunPurchaseUI", purchase);
        Set(gunStore, "m_GunGodsRay", Make("GodsRay", purchase.transform).transform);
        Set(gunStore, "m_CashGodsRay", Make("CashGodsRay", gunStore.transform).transform);
        Set(gunStore, "m_GodsRaySpeed", 30f);
        Set(uiManager, "m_GunStore", gunStore);
    }

    private void BuildMealChart(Transform canvas, GameObject rateUs)
    {
        health = Add<Health>("Health");
        health.alive = true;
        health.MealChartPanel = Make("MealChart", canvas, false);
        // The six sprites, properties and buttons line up with the six meals listed in MealStatic.
        health.mealSprite = new Sprite[6];
        health.m_mealChartPropertise = new mealChartPropertise[6];
        for (int i = 0; i < 6; i++)
        {
            health.mealSprite[i] = new Sprite { name = "Meal" + i };
            health.m_mealChartPropertise[i] = new mealChartPropertise();
            ButtonValue button = Add<ButtonValue>("Meal" + i, health.MealChartPanel.transform);
            // Each meal button has its image, price, name and calorie widgets filled in through
            // its meal1 holder.
            button.meal1.mealImage = Add<Image>("Image", button.transform);
            button.meal1.mealPrice = Add<Text>("Price", button.transform);
            button.meal1.mealName = Add<Text>("Name", button.transform);
            button.meal1.mealCalorie = Add<Text>("Calorie", button.transform);
        }
        Set(health, "closeButton", Make("CloseButton", health.MealChartPanel.transform));
        Set(health, "FinalDealOnMeal", Make("FinalDeal", canvas, false));
        // The rate-us panel is the same object UIManager received as m_RateUs.
        Set(health, "RateUsPanel", rateUs);
        health.videoAdPanel = Make("VideoAdPanel", canvas, false);
    }
    #endregion
}

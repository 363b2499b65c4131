/*
 * Spawns a persistent services object from a prefab, passes it the serialized build platform, and
 * offers screen orientation helpers plus a check of the ad test-mode flags. A static flag limits
 * the spawn to once per application run, so loading more scenes that contain this component does
 * not duplicate the services.
 */
using UnityEngine;


[DisallowMultipleComponent]
public class ServicesInitializer : MonoBehaviour
{
    enum Orientations
    {
        Landscape,
        Portrait
    }
    
    [SerializeField]
    Orientations orientation;
    [SerializeField]
    GameSettings.Platforms biuldPlateform;
    [SerializeField]
    GameObject servicesPrefab;
    
    
    public string appName;
    public string companyName;
    public string bundleId;
    public string bundleVersion;
    public int versionCode;

    MobileAds ads;
    GameSettings services;

    static int currentOrientation;
    static bool initialized = false;

    void Awake()
    {
        // Runs before the prefab check, so the screen stays awake even when the prefab is missing.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!servicesPrefab)
        {
            Debug.LogError("There is no services prefab available.");
            return;
        }

        if (!initialized)
        {
            // Set before instantiating so that every later Awake, including those in newly loaded
            // scenes, skips this block.
            initialized = true;

            GameObject instance = Instantiate(servicesPrefab);

            services = instance.GetComponent<GameSettings>();
            services.platform = biuldPlateform;

            instance.name = servicesPrefab.name;

            DontDestroyOnLoad(instance);
        }
    }

    public void CycleOrientation()
    {
        // The static counter starts at 0 and wraps, so with N enum values successive calls use
        // indices 1, 2, ..., N-1, 0, 1.
        System.Array values = System.Enum.GetValues(typeof(ScreenOrientation));

        currentOrientation++;
        currentOrientation = currentOrientation % values.Length;

        Screen.orientation = (ScreenOrientation)values.GetValue(currentOrientation);
    }

    public void SwitchOrientation()
    {
        // Toggles between Portrait and LandscapeLeft; any other current orientation also goes to
        // LandscapeLeft.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public void SetOrientation()
    {
        // Choosing Portrait allows upright and upside-down portrait and blocks both landscape
        // sides, and Landscape does the reverse; these flags apply while Screen.orientation is
        // AutoRotation.
        bool condition = orientation == Orientations.Portrait;

        Screen.autorotateToPortraitUpsideDown = condition;
        Screen.autorotateToPortrait = condition;

        condition = orientation == Orientations.Landscape;
        Screen.autorotateToLandscapeRight = condition;
        Screen.autorotateToLandscapeLeft = condition;
    }

    
    public void Check()
    {

        // Reads from the prefab asset, not the spawned instance; test mode ON is logged as an
        // error so it stands out.
        ads = servicesPrefab.GetComponent<MobileAds>();        
        services = servicesPrefab.GetComponent<GameSettings>();

        if (ads.admobTestMode)
        {
            Debug.LogError("Test mode is ON for Admob Ads.");
        }
        else
        {
            Debug.Log("Test mode is OFF for Admob Ads.");
        }

        if (ads.unityTestMode)
        {
            Debug.LogError("Test mode is ON for Unity Ads.");
        }
        else
        {
            Debug.Log("Test mode is OFF for Unity Ads.");
        }
        
        services.Check();
    }
}

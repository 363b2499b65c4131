using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using GameAnalyticsSDK;

/// <summary>
/// Description
/// Put this script on the 'Always Loaded' scene
/// This script is responsible for living atleast for the entire duration of the app
/// Use this only when an object needs to be instantiated and called from a script on every scene
/// This class internally uses a static methods so please don't call any method internally from here
/// </summary>
public class GameSettings : MonoBehaviour
{
    public Platforms platform = Platforms.Android;

    [SerializeField]
    private Texture2D sharedTexture;

    [SerializeField]
    private int rewardOnLike, rewardOnRate, rewardOnShare;

    [SerializeField]
    private string shareMessage, appleRateURL, rewardStringLike, rewardStringRate, rewardStringShare;

    private int fpsAccumulator;
    private float fpsNextPeriod;
    private const float fpsMeasurePeriod = 1f;
    private string currentSceneName, previousSceneName;
    private MobileAds ads;

    private static bool sceneChanged;

    private static AsyncOperation sceneOperation;
    public static int currentFps;
    public static bool buttonClicked;
    public static float sceneProgress, lastSceneChangeTime;
    private static string[] soundStrings = { "", "" };
    public static GameObject selectedButton;
    public static Transform sceneFollowTarget;
    public enum Platforms
    {
        Android,
        iOS,
    }

    public static int Coins
    {
        get
        {
            return PlayerPrefs.GetInt("Coins", 100);
        }
        set
        {
            PlayerPrefs.SetInt("Coins", value);
            PlayerPrefs.Save();
        }
    }

    public static GameSettings instance;

    public static int SceneNumber
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }

    public static string SceneName
    {
        get
        {
            return SceneManager.GetActiveScene().name;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        fpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        lastSceneChangeTime = 0.0f;
        currentSceneName = SceneName;
    }

    public void Check()
    {
        if (string.IsNullOrEmpty(shareMessage))
        {
            Debug.LogError("Share message is empty.");
        }
        else
        {
            Debug.Log("Share Message: " + shareMessage);
        }

        if (string.IsNullOrEmpty(appleRateURL))
        {
            Debug.LogError("iOS Rate URL is empty.");
        }
        else
        {
            Debug.Log("iOS Rate URL: " + appleRateURL);
        }

        if (!sharedTexture)
        {
            Debug.LogError("No share texture is set.");
        }
        else
        {
            try
            {
                sharedTexture.GetPixel(0, 0);
                Debug.Log(sharedTexture.name + " texture is readable.");
            }
            catch (UnityException ex)
            {
                if (ex.Message.StartsWith("Texture '" + sharedTexture.name + "' is not readable"))
                {
                    Debug.LogError("Please enable read/write on texture [" + sharedTexture.name + "]");
                }
            }
        }
    }

    private bool CheckPackageInstallation(string packageId)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currActivity.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject packages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int count = packages.Call<int>("size");
        for (int i = 0; i < count; i++)
        {
            AndroidJavaObject package = packages.Call<AndroidJavaObject>("get", i);
            string pckName = package.Get<string>("packageName");
            if (pckName.Equals(packageId))
            {
                return true;
            }
        }

        return false;
    }

    private void SceneViewFollow()
    {
#if UNITY_EDITOR
        if (sceneFollowTarget && UnityEditor.SceneView.lastActiveSceneView)
        {
            UnityEditor.SceneView sceneView = UnityEditor.SceneView.lastActiveSceneView;
            sceneView.LookAtDirect(sceneFollowTarget.position, sceneFollowTarget.rotation, 6.0f);
        }
#endif
    }

    #region SceneLoading
    public static void Quit()
    {
        Application.Quit();
    }

    public static void LoadScene(string name)
    {
        sceneChanged = true;
        sceneOperation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = true;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    public static void LoadScene(int buildIndex)
    {
        sceneChanged = true;
        sceneOperation = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = true;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    public static void RestartScene()
    {
        sceneOperation = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = true;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    public static void LoadScene(string name, bool allowSceneActivation)
    {
        sceneChanged = true;
        sceneOperation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = allowSceneActivation;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    public static void LoadScene(int buildIndex, bool allowSceneActivation)
    {
        sceneChanged = true;
        sceneOperation = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = allowSceneActivation;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    public static void RestartScene(bool allowSceneActivation)
    {
        sceneOperation = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);
        sceneOperation.allowSceneActivation = allowSceneActivation;
        if (instance)
        {
            instance.StartCoroutine(LoadSceneRoutine());
        }
    }

    static IEnumerator LoadSceneRoutine()
    {
        sceneProgress = 0.0f;
        while (!sceneOperation.isDone)
        {
            sceneProgress = sceneOperation.progress + 0.1f;
            yield return null;
        }
    }

    public static void AllowSceneChange()
    {
        sceneOperation.allowSceneActivation = true;
    }
    #endregion

    private int LikeStatus
    {
        get
        {
            return PlayerPrefs.GetInt("Like", 1);
        }
        set
        {
            PlayerPrefs.SetInt("Like", value);
            PlayerPrefs.Save();
        }
    }

    public static void Like()
    {
        if (instance)
            instance.LikeMethod();
        else
            Debug.Log("GameSettings instance is not present in the scene.");
    }

    void LikeMethod()
    {
        GameAnalytics.NewDesignEvent("Like");

        if (LikeStatus == 1 && rewardOnLike > 0)
        {
            LikeStatus = 0;
            Toast.Show(rewardStringLike, 2);
            Coins += rewardOnLike;
        }

        if (Application.isEditor)
        {
            print("Liking on " + platform.ToString());
            return;
        }
        switch (platform)
        {
            case Platforms.Android:
                AndroidLike();
                break;
            case Platforms.iOS:
                iOSLike();
                break;
        }
    }

    private void AndroidLike()
    {
        if (CheckPackageInstallation("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/100000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/ExampleStudio-100000000000000/");
        }
    }

    private void iOSLike()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio-100000000000000/");
    }

    private int RateStatus
    {
        get
        {
            return PlayerPrefs.GetInt("Rate", 1);
        }
        set
        {
            PlayerPrefs.SetInt("Rate", value);
            PlayerPrefs.Save();
        }
    }

    public static void Rate()
    {
        if (instance)
            instance.RateMethod();
        else
            Debug.Log("GameSettings instance is not present in the scene.");
    }

    void RateMethod()
    {
        GameAnalytics.NewDesignEvent("Rate");

        if (RateStatus == 1 && rewardOnRate > 0)
        {
            RateStatus = 0;
            Toast.Show(rewardStringRate, 2);
            Coins += rewardOnRate;
        }

        if (Application.isEditor)
        {
            print("Rating on " + platform.ToString());
            return;
        }
        switch (platform)
        {
            case Platforms.Android:
                GoogleRateUs();
                break;
            case Platforms.iOS:
                iosRateUs();
                break;
        }
    }

    private void GoogleRateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    private void iosRateUs()
    {
        Application.OpenURL(appleRateURL);
    }

    private int ShareStatus
    {
        get
        {
            return PlayerPrefs.GetInt("Share", 1);
        }
        set
        {
            PlayerPrefs.SetInt("Share", value);
            PlayerPrefs.Save();
        }
    }

    public static void Share()
    {
        if (instance)
            instance.ShareMethod();
        else
            Debug.Log("GameSettings instance is not present in the scene.");
    }

    void ShareMethod()
    {
        GameAnalytics.NewDesignEvent("Share");

        if (ShareStatus == 1 && rewardOnShare > 0)
        {
            ShareStatus = 0;
            Toast.Show(rewardStringShare, 2);
            Coins += rewardOnShare;
        }

        if (Application.isEditor)
        {
            print("Sharing on " + platform.ToString());
            return;
        }
        switch (platform)
        {
            case Platforms.Android:
                ShareImage("market://details?id=" + Application.identifier);
                break;
            case Platforms.iOS:
                iOSShare();
                break;
        }
    }

    void ShareImage(string url)
    {
        try
        {
            byte[] filedat = sharedTexture.EncodeToJPG();
            string path = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".jpg");
            File.WriteAllBytes(path, filedat);

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage + "\n" + url);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        catch (System.Exception e)
        {
            print("Could not share due to " + e.Message);
        }
    }

    private void iOSShare()
    {
        iOSBridge.AddSharing(shareMessage, appleRateURL);
    }

    void CountFPS()
    {
        fpsAccumulator++;
        if (Time.realtimeSinceStartup > fpsNextPeriod)
        {
            currentFps = (int)(fpsAccumulator / fpsMeasurePeriod);
            fpsAccumulator = 0;
            fpsNextPeriod = fpsNextPeriod + fpsMeasurePeriod;
        }
    }



    public static float CurrentSceneTime
    {
        get
        {
            return Time.time - lastSceneChangeTime;
        }
    }

    void ButtonAnimation()
    {
        selectedButton = EventSystem.current.currentSelectedGameObject;

        if (!selectedButton)
            return;

        if (Input.GetMouseButtonUp(0))
        {
            buttonClicked = true;
        }
        else
        {
            buttonClicked = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        ButtonAnimation();

        CountFPS();

        SceneViewFollow();

        if (!ads)
        {
            ads = GetComponent<MobileAds>();
        }

        ads.Manage();
        previousSceneName = currentSceneName;
        currentSceneName = SceneName;

        if (sceneChanged)
        {
            GameAnalytics.NewDesignEvent(previousSceneName + " Scene Time", Mathf.CeilToInt(CurrentSceneTime));
            lastSceneChangeTime = Time.time;
            sceneChanged = false;
        }
    }
}

/*
 * Shows an AdMob banner on Android from a scene object that survives scene loads. It creates the
 * banner once in Start and again whenever the app resumes. A copy from a later load of the scene
 * destroys itself.
 */
using UnityEngine;

public class AndroidAdMob : MonoBehaviour
{
    #region Singleton
    private static AndroidAdMob m_AndroidAdMob = null;
    #endregion

    public string        adMobPublisherId;
    public string[]      testDevices;

    [SerializeField]
    public AdMobAdPlacement placement = AdMobAdPlacement.ADMOB_BOTTOM_CENTER;
    public AdMobAndroidAd adType = AdMobAndroidAd.ADMOB_BANNER;

    private bool                _bannerCreated = false;

    private void Start()
    {
        if (instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);


        // The flag is per instance, so it only stops Start from creating a second banner on this
        // object; the resume path ignores it.
        if (!_bannerCreated) {
            createBanner();
            _bannerCreated = true;
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        // A resume (isPaused false) runs the full init-and-create sequence again.
        if (!isPaused)
            createBanner();
    }

    private void createBanner()
    {
        AdMobAndroid.init(adMobPublisherId);
        // Test devices are registered only while GameInit's debug flag is on.
        if (GameInit.instance.m_Debug && testDevices != null) {
            Debug.Log("AdMob SetTestDevices");
            AdMobAndroid.setTestDevices(testDevices);
        }
        AdMobAndroid.createBanner(adType, placement);
    }

    #region Singleton
    /// <summary>
    /// Returns AndroidAdMob Instance
    /// </summary>
    public static AndroidAdMob instance {
        get {
            // The first lookup is cached; it stays null while no AndroidAdMob exists in the scene.
            if (m_AndroidAdMob == null)
                m_AndroidAdMob = (AndroidAdMob)FindObjectOfType(typeof(AndroidAdMob));
            return m_AndroidAdMob;
        }
    }
    #endregion
}

/*
 * Stand-ins of the ad and store plug-ins: AdMob for Android prints what it is asked, the Mobclix
 * enums, and GameCenterManager's events (an iOS service, never raised here).
 */
using System;
using UnityEngine;

public enum AdMobAndroidAd
{
	ADMOB_BANNER,
	BANNER_320x50,
	BANNER_468x60,
	BANNER_728x90,
}

public enum AdMobAdPlacement
{
	ADMOB_TOP_CENTER,
	ADMOB_BOTTOM_CENTER,
}

public enum MobclixAdPosition
{
	MC_POSITION_TOP_CENTER,
	MC_POSITION_BOTTOM_CENTER,
}

public enum MobclixBannerType
{
	MC_BANNER_320x50,
	MC_BANNER_728x90,
}

public static class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("[AdMob] init " + publisherId); }

	public static void setTestDevices(string[] testDevices) { Debug.Log("[AdMob] test devices " + string.Join(", ", testDevices)); }

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log(string.Format("[AdMob] banner {0} at {1}", type, placement)); }
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	public static event Action<string> reportScoreFailed;
	public static event Action<string> reportScoreFinished;
}

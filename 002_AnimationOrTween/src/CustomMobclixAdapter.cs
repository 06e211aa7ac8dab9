/*
 * Inspector-only Mobclix banner settings: position, iPhone and iPad banner types, refresh rate and
 * application id.
 */
using UnityEngine;


public class CustomMobclixAdapter : MonoBehaviour
{
	public MobclixAdPosition bannerPosition = MobclixAdPosition.MC_POSITION_BOTTOM_CENTER;
	public MobclixBannerType iPhoneBannerType;
	public MobclixBannerType iPadBannerType = MobclixBannerType.MC_BANNER_728x90;

	public float refreshRate = 30;
	public string applicationId = string.Empty;
}

/*
 * Mutable static ad and store settings: network IDs, test mode, banner position, polling times and
 * store identifiers. Several components copy these into their own fields when they are created, so
 * changes must be made before that.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace Assets.AdsManager
{
	public static class AllAdsId
	{
		public static bool AdsTestMode = false;

		public static AdPosition AdMobBannerPosition = AdPosition.Bottom;

		/// <summary>
		/// ManagerAds.AutoRequestAds waits this long before its first ad check, then waits
		/// DefCheckCacheAdsTime between later checks.
		/// </summary>
		public static float FirstCheckCacheAdsTime = 2f;  // seconds
		public static float DefCheckCacheAdsTime = 60.0f; // seconds

		#region 应用商店ID

		public static string DevId = "YOUR_PLAY_DEVELOPER_ID";
		//应用商店链接
		public static string DetailsId = "com.example.shootergame";
		/// <summary>
		/// Both are empty by default, so index 1 or 2 in PromotionGame.OpenOtherGameDetails builds
		/// a store URL with an empty id until they are set.
		/// </summary>
		public static string Details1Id = string.Empty;
		public static string Details2Id = string.Empty;
		public static string PrivacyPolicyUrl = "https://privacy.example/policy";

		#endregion

		#region Chartboost

		public static string ChartboostAppID = "YOUR_CHARTBOOST_APP_ID";
		public static string ChartboostSignID = "YOUR_CHARTBOOST_APP_SIGNATURE";

		#endregion

		#region AdMob

		public static string AdMobAppID = "YOUR_ADMOB_APP_ID";
		public static string AdMobBannerID = "YOUR_ADMOB_BANNER_ID";
		public static string AdMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
		public static string AdMobRewardBasedVideoID = "YOUR_ADMOB_REWARDED_VIDEO_ID";

		#endregion

		#region UnityAds

		public static string UnityAdsGameID = "YOUR_UNITY_ADS_GAME_ID";

		#endregion
	}
}

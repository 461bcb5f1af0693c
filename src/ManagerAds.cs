/*
 * Keeps one persistent hub that initializes Unity Ads, Google Mobile Ads and Chartboost, signs in
 * to the game service, and then polls the networks on a timer to keep ads loaded. Show calls try
 * the networks in a fixed order, Unity Ads first, then Google, then Chartboost, and report whether
 * any of them could show. The remaining methods forward achievements, leaderboards and store links
 * to the referenced components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AdsManager;
using UnityEngine;

public class ManagerAds : MonoBehaviour 
{
	#region 单例模式
	/// <summary>
	/// Set by the first instance to wake; later copies destroy their own GameObject.
	/// </summary>
	public static ManagerAds Instance;
	#endregion

	[SerializeField]
	private ChartboostAdsDemo chartboostAds;
	[SerializeField]
	private GoogleAdsDemo googleAds;
	[SerializeField]
	private PlayGamesScript playGamesScript;
	[SerializeField]
	private Assets.AdsManager.Promotion.PromotionGame promotionGame;
	[SerializeField]
	private UnityAdsDemo unityAds;

	void Awake()
	{
		#region 初始化
		if (Instance != null) //ManagerAds.Instan()   如果不等于空 说明有其他GameObject 有这个脚本 那么就销毁gameObject 否则为空的时候  要记得初始化
		{
			Destroy(gameObject);
		}
		else
		{
			InitAll();
		}
		#endregion
	}

	// Use this for initialization
	public void Start() 
	{
		//AutoRequestAds
		StartCoroutine(AutoRequestAds());
	}

	public IEnumerator AutoRequestAds()
	{
		yield return new WaitForEndOfFrame();

		bool _first = true;

		while (true)
		{
			if (_first)
			{
				_first = false;

				// The first check comes after the end of the first frame plus
				// FirstCheckCacheAdsTime (2 s by default). Later checks come every
				// DefCheckCacheAdsTime (60 s by default).
				yield return new WaitForSeconds(AllAdsId.FirstCheckCacheAdsTime);
			}
			else
			{
				yield return new WaitForSeconds(AllAdsId.DefCheckCacheAdsTime);
			}

			#region unityAds

			if (unityAds.IsInitialized())
			{
			}

			#endregion

			#region google

			// A format is requested only when it is neither loaded nor loading, so each pass
			// starts at most one load per format.
			if (!googleAds.IsBannerCanUse && !googleAds.IsBannerBusy)
			{
				googleAds.RequestBanner();
			}

			if (!googleAds.IsInterstitialCanUse && !googleAds.IsInterstitialBusy)
			{
				googleAds.RequestInterstitial();
			}

			if (!googleAds.IsRewardBasedVideoCanUse && !googleAds.IsRewardBasedVideoBusy)
			{
				googleAds.RequestRewardBasedVideo();
			}

			#endregion

			#region chartboostAds

			// Chartboost is polled only after it reports that it is initialized.
			if (chartboostAds.IsInitialized)
			{
				if (!chartboostAds.IsInterstitialCanUse && !chartboostAds.IsInterstitialBusy)
				{
					chartboostAds.RequestInterstitial();
				}

				if (!chartboostAds.IsRewardBasedVideoCanUse && !chartboostAds.IsRewardBasedVideoBusy)
				{
					chartboostAds.RequestRewardBasedVideo();
				}
			}

			#endregion
		}

	}

	private void InitAll()
	{
		Instance = this;
		// Kept across scene loads, so Instance and the polling coroutine started on this object
		// persist.
		DontDestroyOnLoad (this.gameObject);

		unityAds.InitUnityAds ();
		googleAds.InitGoogleAds ();
		chartboostAds.InitChartboostAds ();
		SignIn ();
	}

	public bool ShowBanner()
	{
		bool isShowSucceed = true;

		#region google

		// Only Google supplies a banner here. False means no banner was loaded to show.
		if (googleAds.IsBannerCanUse)
		{
			googleAds.ShowBanner();
		}
		else
		{
			isShowSucceed = false;
		}

		#endregion

		return isShowSucceed;
	}

	public void DestroyBanner()
	{
		googleAds.DestroyBanner ();
	}

	public bool CanShowRewardBasedVideo()
	{
		bool canShow = false;

		// Uses the same network order as ShowRewardBasedVideo, so true means that call will find a
		// source.
		if (unityAds.IsReadyRewardBasedVideo())
		{
			canShow = true;
		}
		else if (googleAds.IsRewardBasedVideoCanUse)
		{
			canShow = true;
		}
		else if (chartboostAds.IsRewardBasedVideoCanUse)
		{
			canShow = true;
		}

		return canShow;
	}

	public bool ShowInterstitial(Action interstitialPlayOverAction = null)
	{
		bool isShowSucceed = true;

		// Unity Ads is checked through its live readiness call. Google and Chartboost are checked
		// through the flags kept up to date by the polling loop.
		if (unityAds.IsReadyInterstitial())
		{
			unityAds.RequestInterstitial(interstitialPlayOverAction);
		}
		else if (googleAds.IsInterstitialCanUse)
		{
			googleAds.ShowInterstitial(interstitialPlayOverAction);
		}
		else if(chartboostAds.IsInterstitialCanUse)
		{
			chartboostAds.ShowInterstitial(interstitialPlayOverAction);
		}
		else
		{
			isShowSucceed = false;

			// With no ad available the action still runs at once, so callers waiting on it
			// continue.
			if (interstitialPlayOverAction != null)
			{
				interstitialPlayOverAction();
			}
		}

		return isShowSucceed;
	}

	public void DestroyInterstitial()
	{
		googleAds.DestroyInterstitial ();
	}

	public bool ShowRewardBasedVideo(Action rewardedVideoPlayOverAction)
	{
		bool isShowSucceed = true;

		if (unityAds.IsReadyRewardBasedVideo())
		{
			unityAds.RequestRewardBasedVideo(rewardedVideoPlayOverAction);
		}
		else if (googleAds.IsRewardBasedVideoCanUse)
		{
			googleAds.ShowRewardBasedVideo(rewardedVideoPlayOverAction);
		}
		else if (chartboostAds.IsRewardBasedVideoCanUse)
		{
			chartboostAds.ShowRewardedVideo(rewardedVideoPlayOverAction);
		}
		else
		{
			// Here, unlike ShowInterstitial, the action is not run when no network can show.
			isShowSucceed = false;
		}

		return isShowSucceed;
	}

	private void SignIn()
	{
		playGamesScript.SignIn(null);
	}

	public bool IsLogin()
	{
		return playGamesScript.IsLogin();
	}

	public void UnlockAchievement(string id)
	{
		playGamesScript.UnlockAchievement(id);
	}
	public void IncrementAchievement(string id, int stepsToIncrement)
	{
		playGamesScript.IncrementAchievement(id, stepsToIncrement);
	}
	public void ShowAchievementsUI()
	{
		playGamesScript.ShowAchievementsUI();
	}

	public void AddScoreToLeaderboard(string leaderboardId, long score)
	{
		playGamesScript.AddScoreToLeaderboard(leaderboardId, score);
	}

	public void ShowLeaderboardsUI()
	{
		playGamesScript.ShowLeaderboardsUI();
	}

	public void ShowLeaderboardsUI(string leaderboardId)
	{
		playGamesScript.ShowLeaderboardsUI(leaderboardId);
	}

	///评分
	public void Rate()
	{
		promotionGame.OpenGameDetails ();
	}
	///分享
	public void Share()
	{
		promotionGame.OpenGameDetails ();
	}
	///推荐游戏
	public void PromotionGame(int index)
	{
		// Index 1 and 2 pick the extra game IDs; any other value opens this game's own page.
		promotionGame.OpenOtherGameDetails (index: index);
	}
	///开发者信息
	public void OpenGameDev()
	{
		promotionGame.OpenGameDev ();
	}
	///隐私条款
	public void OpenPrivacyPolicy()
	{
		promotionGame.OpenPrivacyPolicy ();
	}
}

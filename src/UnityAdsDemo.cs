/*
 * Wraps Unity Ads: it initializes the SDK, reports readiness, and shows interstitial or rewarded
 * ads. Each show passes its result to a handler that may run a stored completion action. The
 * action is set by the Request method just before showing and is cleared once it has run.
 */
using System;
using Assets.AdsManager;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsDemo : MonoBehaviour
{
	bool TestMode = Assets.AdsManager.AllAdsId.AdsTestMode;
	string UnityAdsGameID = Assets.AdsManager.AllAdsId.UnityAdsGameID;

	// Use this for initialization
	public void InitUnityAds()
	{
		if (Advertisement.isSupported)
		{
			// On unsupported platforms initialization is skipped, and ManagerAds then falls
			// through to the other networks.
			Advertisement.Initialize(UnityAdsGameID, TestMode);
		}
	}

	#region rewardedVideo

	string placementId = "rewardedVideo";

	public bool IsReadyRewardBasedVideo()
	{
		return Advertisement.IsReady(placementId);
	}

	private void HandleShowRewardBasedVideoResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed - Offer a reward to the player");

			// The reward action runs only on Finished. Skipped or failed videos leave it stored
			// without running it.
			if (RewardedVideoPlayOverAction != null)
			{
				RewardedVideoPlayOverAction();
				RewardedVideoPlayOverAction = null;
			}
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped - Do NOT reward the player");
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show");
			break;
		}
	}

	#endregion

	#region interstitial

	private void HandleShowInterstitialResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Interstitial completed");
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Interstitial was skipped");
			break;
		case ShowResult.Failed:
			Debug.LogError("Interstitial failed to show");
			break;
		}

		// Runs after any result, whether finished, skipped or failed, so the caller's flow
		// continues either way.
		if (InterstitialPlayOverAction != null)
		{
			InterstitialPlayOverAction();
			InterstitialPlayOverAction = null;
		}
	}

	public bool IsInitialized()
	{
		return Advertisement.isInitialized;
	}

	public bool IsReadyInterstitial()
	{
		// Checks the default placement, while rewarded video checks the rewardedVideo placement.
		return Advertisement.IsReady();
	}

	#endregion


	#region Events Wider\interstitial
	private Action InterstitialPlayOverAction;
	private Action RewardedVideoPlayOverAction;

	public void RequestInterstitial(Action interstitialPlayOverAction = null)
	{
		InterstitialPlayOverAction = interstitialPlayOverAction;
		ShowOptions _so = new ShowOptions();
		_so.resultCallback = this.HandleShowInterstitialResult;
		// Showing without a placement ID uses the same default placement that IsReadyInterstitial
		// checks.
		Advertisement.Show(_so);
	}

	public void RequestRewardBasedVideo(Action rewardedVideoPlayOverAction)
	{
		RewardedVideoPlayOverAction = rewardedVideoPlayOverAction;
		ShowOptions _so = new ShowOptions();
		_so.resultCallback = this.HandleShowRewardBasedVideoResult;
		Advertisement.Show(placementId, _so);
	}
	#endregion
}

/*
 * Wraps the Chartboost SDK's interstitial and rewarded-video ads. InitChartboostAds attaches the
 * handlers to Chartboost's static events, then starts the SDK with the ids from AllAdsId. The
 * request methods cache an ad at the default location unless a request is already pending. The
 * show methods store a callback and show the cached ad if Chartboost reports one, and the SDK's
 * events then update the CanUse and Busy flags and run the stored callback once.
 */
using System;
using Assets.AdsManager;
using ChartboostSDK;
using UnityEngine;

public class ChartboostAdsDemo : MonoBehaviour 
{
	private string APPID = Assets.AdsManager.AllAdsId.ChartboostAppID;
	private string SignID = Assets.AdsManager.AllAdsId.ChartboostSignID;

	private Action InterstitialPlayOverAction;
	private Action RewardedVideoPlayOverAction;

	public void InitChartboostAds()
	{
		// Handlers are attached before CreateWithAppId, so events raised once the SDK starts reach
		// them.
		Chartboost.didInitialize += HandleInitialized;

		Chartboost.didCacheInterstitial += HandleInterstitialCached;
		Chartboost.didFailToLoadInterstitial += HandleInterstitialFailedToLoad;
		Chartboost.didDisplayInterstitial += HandleInterstitialDisplayed;
		Chartboost.didCloseInterstitial += HandleInterstitialClosed;

		Chartboost.didCacheRewardedVideo += HandleRewardedVideoCached;
		Chartboost.didFailToLoadRewardedVideo += HandleRewardedVideoFailedToLoad;
		Chartboost.didDisplayRewardedVideo += HandleRewardedVideoDisplayed;
		Chartboost.didCompleteRewardedVideo += HandleRewardedVideoCompleted;
		Chartboost.didCloseRewardedVideo += HandleRewardedVideoClosed;

		Chartboost.CreateWithAppId(APPID, SignID);
	}

	public void RequestInterstitial()
	{
		// The busy flag stays set until a cached, failed, displayed or closed event clears it, so
		// repeated calls send only one cache request at a time.
		if (IsInterstitialBusy)
		{
			return;
		}
		IsInterstitialBusy = true;

		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	public void RequestRewardBasedVideo()
	{
		if (IsRewardBasedVideoBusy)
		{
			return;
		}
		IsRewardBasedVideoBusy = true;

		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	public void ShowInterstitial(Action interstitialPlayOverAction = null)
	{
		// The callback is stored even when no ad is ready. It then runs at a later interstitial
		// close, if one happens, or is replaced by the next call.
		this.InterstitialPlayOverAction = interstitialPlayOverAction;

		if (Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
		else
		{
			print("Interstitial is not ready yet");
		}
	}

	public void ShowRewardedVideo(Action rewardedVideoPlayOverAction)
	{
		// This callback runs on the completion event, not on close, so a video closed before
		// completing does not run it.
		this.RewardedVideoPlayOverAction = rewardedVideoPlayOverAction;

		if (Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			Chartboost.showRewardedVideo(CBLocation.Default);
		}
		else
		{
			print("Rewarded video is not ready yet");
		}
	}

	void print(object message)
	{
		Debug.Log (message);
	}

	#region HandleInitialize

	public bool IsInitialized
	{
		get;
		private set;
	}

	private void HandleInitialized(bool status)
	{
		// A false status leaves IsInitialized false.
		this.IsInitialized = status;
		print("HandleInitialized event received with status: " + status);
	}

	#endregion

	#region HandleInterstitial

	public bool IsInterstitialCanUse
	{
		get;
		private set;
	}

	public bool IsInterstitialBusy
	{
		get;
		set;
	}

	private void HandleInterstitialCached(CBLocation location)
	{
		// CanUse becomes true only here; every other interstitial event sets it false.
		this.IsInterstitialCanUse = true;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialCached event received at " + location);
	}

	private void HandleInterstitialFailedToLoad(CBLocation location, CBImpressionError error)
	{
		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialFailedToLoad event received with error: " + error);
	}

	private void HandleInterstitialDisplayed(CBLocation location)
	{
		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialDisplayed event received");
	}

	private void HandleInterstitialClosed(CBLocation location)
	{
		// The callback runs once and is cleared, so a later close without a new ShowInterstitial
		// call runs nothing.
		if (InterstitialPlayOverAction != null)
		{
			InterstitialPlayOverAction();
			InterstitialPlayOverAction = null;
		}

		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialClosed event received");
	}

	#endregion

	#region HandleRewardedVideo

	public bool IsRewardBasedVideoCanUse
	{
		get;
		private set;
	}

	public bool IsRewardBasedVideoBusy
	{
		get;
		set;
	}

	private void HandleRewardedVideoCached(CBLocation location)
	{
		this.IsRewardBasedVideoCanUse = true;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardedVideoCached event received at " + location);
	}

	private void HandleRewardedVideoFailedToLoad(CBLocation location, CBImpressionError error)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardedVideoFailedToLoad event received with error: " + error);
	}

	private void HandleRewardedVideoDisplayed(CBLocation location)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardedVideoDisplayed event received");
	}

	private void HandleRewardedVideoCompleted(CBLocation location, int reward)
	{
		// The reward amount is only logged, because the callback takes no arguments.
		if (RewardedVideoPlayOverAction != null)
		{
			RewardedVideoPlayOverAction();
			RewardedVideoPlayOverAction = null;
		}

		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardedVideoCompleted event received for " + reward);
	}

	private void HandleRewardedVideoClosed(CBLocation location)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardedVideoClosed event received");
	}

	#endregion
}

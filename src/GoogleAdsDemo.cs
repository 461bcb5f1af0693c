/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video behind request, show and
 * destroy calls, with two flags per format. Each Request method sets its Busy flag and starts a
 * load. The ad's event handlers then clear Busy, and set CanUse true only on a successful load,
 * false on failure, open, close or leaving the app. ManagerAds polls these flags to decide when to
 * request again and whether Google can show. InitGoogleAds must run first, since it initializes
 * the SDK and fetches the rewarded video instance that the rewarded methods use.
 */
using System;
using Assets.AdsManager;
using UnityEngine;

public class GoogleAdsDemo : MonoBehaviour 
{
	/// <summary>
	/// Field initializers copy the AllAdsId values when the component is created, so later edits to
	/// AllAdsId do not reach this instance.
	/// </summary>
	private string APPID = Assets.AdsManager.AllAdsId.AdMobAppID;
	private string BannerID = Assets.AdsManager.AllAdsId.AdMobBannerID;
	private GoogleMobileAds.Api.AdPosition BannerPosition = Assets.AdsManager.AllAdsId.AdMobBannerPosition;
	private string InterstitialID = Assets.AdsManager.AllAdsId.AdMobInterstitialID;
	private string RewardBasedVideoID = Assets.AdsManager.AllAdsId.AdMobRewardBasedVideoID;
	private bool TestMode = Assets.AdsManager.AllAdsId.AdsTestMode;

	/// <summary>
	/// Replaced on each RequestBanner, so the handlers and the Show and Hide calls act on the
	/// newest view.
	/// </summary>
	private GoogleMobileAds.Api.BannerView bannerView;
	private float deltaTime = 0.0f;
	private GoogleMobileAds.Api.InterstitialAd interstitial;
	private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Completion actions passed in by the Show methods. The matching close or reward handler runs
	/// each one once and then clears it.
	/// </summary>
	private Action InterstitialPlayOverAction;
	private Action RewardedVideoPlayOverAction;

	private static string outputMessage = string.Empty;

	public static string OutputMessage
	{
		set { outputMessage = value; }
	}

	/// <summary>
	/// Call once: each call attaches the rewarded handlers again, so a second call would run every
	/// handler twice per event.
	/// </summary>
	public void InitGoogleAds()
	{

		GoogleMobileAds.Api.MobileAds.Initialize(APPID);

	

		// RewardBasedVideoAd is a single shared instance, so it is fetched once here and reused
		// for every load. The banner and interstitial, by contrast, are recreated on each request.
		rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	public void Update()
	{
		// Exponential smoothing of frame time with weight 0.1. Starting from 0, a 0.02 s frame
		// gives 0.002 and a second one gives 0.0038, each step moving a tenth of the way toward
		// the new frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	// Returns an ad request with custom ad targeting.
	private GoogleMobileAds.Api.AdRequest CreateAdRequest()
	{
		// A fresh request is built for every load, with the same targeting and extra values on
		// each call.
		GoogleMobileAds.Api.AdRequest.Builder adRequestBuilder = new GoogleMobileAds.Api.AdRequest.Builder()
			.AddKeyword("game")
			.SetGender(GoogleMobileAds.Api.Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF");

		// Test devices are added only in test mode, which is fixed from AllAdsId.AdsTestMode when
		// this component is created.
		if (TestMode)
		{
			adRequestBuilder.AddTestDevice("SIMULATOR");
			adRequestBuilder.AddTestDevice("0123456789ABCDEF0123456789ABCDEF");
			adRequestBuilder.AddTestDevice("49B966BF07B0DF2AD13B2318C51B4799");

		}

		return adRequestBuilder.Build();
	}

	public void ShowBanner()
	{
		// Does nothing until RequestBanner has created a banner view.
		if (bannerView == null)
		{
			return;
		}

		bannerView.Show();
	}

	public void HideBanner()
	{
		if (bannerView == null)
		{
			return;
		}

		bannerView.Hide();
	}

	public void RequestBanner()
	{
		// A load already in flight is left alone, so repeated calls from the polling loop start at
		// most one banner load at a time.
		if (IsBannerBusy)
		{
			return;
		}
		// The earlier banner is destroyed before a new view replaces it. DestroyBanner also resets
		// both banner flags.
		if (bannerView != null)
		{
			DestroyBanner();
		}
		// Set after the destroy above, which clears it.
		IsBannerBusy = true;

		// Create a smart banner at the configured position.
		bannerView = new GoogleMobileAds.Api.BannerView(BannerID, GoogleMobileAds.Api.AdSize.SmartBanner, BannerPosition);
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is shown.
		bannerView.OnAdOpening += HandleAdOpened;
		// Called when the ad is closed.
		bannerView.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		// The result arrives later through HandleAdLoaded or HandleAdFailedToLoad, and both clear
		// IsBannerBusy.
		bannerView.LoadAd(CreateAdRequest());
	}

	public void RequestInterstitial()
	{
		// Same guard as the banner: at most one interstitial load at a time.
		if (IsInterstitialBusy)
		{
			return;
		}
		if (interstitial != null)
		{
			DestroyInterstitial();
		}
		// Set after the destroy above, which clears it.
		IsInterstitialBusy = true;

		// A new InterstitialAd is created for each load and gets its own handlers.
		interstitial = new GoogleMobileAds.Api.InterstitialAd(InterstitialID);

		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		interstitial.LoadAd(CreateAdRequest());
	}

	public void RequestNativeExpressAdView()
	{
	}

	public void RequestRewardBasedVideo()
	{
		if (IsRewardBasedVideoBusy)
		{
			return;
		}
		// The shared instance is not destroyed here, unlike the banner and interstitial; only a
		// new load is started on it. rewardBasedVideo must already be set by InitGoogleAds.
		IsRewardBasedVideoBusy = true;

		rewardBasedVideo.LoadAd(CreateAdRequest(), RewardBasedVideoID);
	}

	public void ShowInterstitial(Action interstitialPlayOverAction = null)
	{
		// The action is kept whether or not the ad shows. HandleInterstitialClosed runs it the
		// next time an interstitial closes.
		this.InterstitialPlayOverAction = interstitialPlayOverAction;

		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			print("Interstitial is not ready yet");
		}
	}

	/// <summary>
	/// This instance method hides MonoBehaviour.print, so print calls in this class come here and
	/// go to Debug.Log.
	/// </summary>
	void print(object message)
	{
		Debug.Log (message);
	}

	public void ShowRewardBasedVideo(Action rewardedVideoPlayOverAction)
	{
		// Stored for HandleRewardBasedVideoRewarded, which runs it only when a reward is granted.
		this.RewardedVideoPlayOverAction = rewardedVideoPlayOverAction;

		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			print("Reward based video ad is not ready yet");
		}
	}

	public void DestroyBanner()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}

		// Both flags drop, so the polling loop in ManagerAds treats the banner as neither loaded
		// nor loading and requests a new one.
		this.IsBannerCanUse = false;
		IsBannerBusy = false;
	}

	public void DestroyInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		IsInterstitialBusy = false;
		IsInterstitialCanUse = false;
	}

	public void DestroyNativeExpressAdView()
	{
	}

	public void ShowNativeExpressAdView()
	{
	}


	#region HandleBanner

	/// <summary>
	/// True only between a successful load and the next open, close, leave, failure or destroy.
	/// ManagerAds.ShowBanner shows the banner only while this is set.
	/// </summary>
	public bool IsBannerCanUse
	{
		get;
		private set;
	}

	/// <summary>
	/// True while a banner load is in flight. RequestBanner sets it, and every banner handler and
	/// DestroyBanner clear it.
	/// </summary>
	public bool IsBannerBusy
	{
		get;
		set;
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		this.IsBannerCanUse = true;
		this.IsBannerBusy = false;
		// A freshly loaded banner is hidden so that it appears only when ShowBanner is called.
		bannerView.Hide ();
		print("HandleAdLoaded event received");//在这里隐藏
	}

	public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		this.IsBannerCanUse = false;
		this.IsBannerBusy = false;
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		// An opened banner counts as used, so CanUse goes false and the polling loop destroys it
		// and loads another.
		this.IsBannerCanUse = false;
		this.IsBannerBusy = false;
		print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		this.IsBannerCanUse = false;
		this.IsBannerBusy = false;
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		this.IsBannerCanUse = false;
		this.IsBannerBusy = false;
		print("HandleAdLeftApplication event received");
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

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		// This lets ManagerAds.ShowInterstitial pick Google when Unity Ads has nothing ready.
		this.IsInterstitialCanUse = true;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		// Showing uses up the ad: CanUse goes false here so it is not offered again before a new
		// load.
		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// The completion action runs once and is then cleared, so a later close without a new
		// ShowInterstitial call does not repeat it.
		if (InterstitialPlayOverAction != null)
		{
			InterstitialPlayOverAction();
			InterstitialPlayOverAction = null;
		}

		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		this.IsInterstitialCanUse = false;
		this.IsInterstitialBusy = false;
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion

	#region HandleNativeExpress

	/// <summary>
	/// These flags follow the same pattern as the other formats, and only the failure, open, close
	/// and leave handlers below change them.
	/// </summary>
	public bool IsNativeExpressBusy
	{
		get;
		set;
	}

	public bool IsNativeExpressCanUse
	{
		get;
		private set;
	}

	public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
	{
	}

	public void HandleNativeExpressAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		this.IsNativeExpressCanUse = false;
		this.IsNativeExpressBusy = false;
		print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleNativeExpressAdOpened(object sender, EventArgs args)
	{
		this.IsNativeExpressCanUse = false;
		this.IsNativeExpressBusy = false;
		print("HandleNativeExpressAdAdOpened event received");
	}

	public void HandleNativeExpressAdClosed(object sender, EventArgs args)
	{
		this.IsNativeExpressCanUse = false;
		this.IsNativeExpressBusy = false;
		print("HandleNativeExpressAdAdClosed event received");
	}

	public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
	{
		this.IsNativeExpressCanUse = false;
		this.IsNativeExpressBusy = false;
		print("HandleNativeExpressAdAdLeftApplication event received");
	}

	#endregion

	#region HandleRewardBasedVideo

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

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		// This lets ManagerAds offer the Google rewarded video when Unity Ads has none ready.
		this.IsRewardBasedVideoCanUse = true;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoClosed event received");
	}

	public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
	{
		// The reward action runs only here, when a reward is granted, and is then cleared. Closing
		// the video early never calls it.
		if (RewardedVideoPlayOverAction != null)
		{
			RewardedVideoPlayOverAction();
			RewardedVideoPlayOverAction = null;
		}

		IsRewardBasedVideoCanUse = false;
		IsRewardBasedVideoBusy = false;

		string type = args.Type;
		double amount = args.Amount;
		print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		this.IsRewardBasedVideoCanUse = false;
		this.IsRewardBasedVideoBusy = false;
		print("HandleRewardBasedVideoLeftApplication event received");
	}
		
	#endregion
}

/*
 * Singleton that survives scene loads and wraps the plugin's banner, interstitial, native express
 * and rewarded video ads. Each request method creates the ad object, subscribes handlers and loads
 * it with the shared request from CreateAdRequest. The rewarded video uses the plugin's shared
 * instance, taken in Awake, with handlers subscribed once in Start. isVideoLoaded prevents
 * reloading while a loaded video has not yet been shown. A reward raises GameManager.Limit by 5,
 * which rebuilds the shop rows; most other handlers only log.
 */
#pragma warning disable 0618
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : SingletonMono<GoogleMobileAdsDemoScript>
{
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private NativeExpressAdView nativeExpressAdView;
	private RewardBasedVideoAd rewardBasedVideo;
	private float deltaTime = 0.0f;

	public static string OutputMessage
	{
		// Write-only: the value goes into the static field and this class has no getter.
		set { outputMessage = value; }
	}

	static string outputMessage = string.Empty;

	void Awake()
	{
		// The instance is taken in Awake so it exists before Start subscribes to its events.
		DontDestroyOnLoad(gameObject);		
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}

	public void Start()
	{
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    	rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	public void Update()
	{
		// Keeps a smoothed frame time that moves a tenth of the way toward each new frame's time;
		// for example, 0.02 with a 0.03 frame becomes 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	// Returns an ad request with custom ad targeting.
	private AdRequest CreateAdRequest()
	{
		// Every ad type loads with this same request, which adds test devices, a keyword,
		// targeting values and an extra.
		return new AdRequest.Builder()
				.AddTestDevice(AdRequest.TestDeviceSimulator)  // Simulator.
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")  // Test Device 1.
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}

	/// <summary>
	/// RequestBanner must have run first, because bannerView is set only there.
	/// </summary>
	public void HideBanner()
	{
		bannerView.Hide();
	}

	public void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// Each call creates a new top-positioned banner; it becomes visible only in
		// HandleAdLoaded.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		// Load a banner ad.
		bannerView.LoadAd(CreateAdRequest());
	}

	public void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// Destroy the earlier interstitial before replacing it, so its resources are released.
		if (interstitial != null)
			interstitial.Destroy();

		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		interstitial.LoadAd(CreateAdRequest());
	}

	private void RequestNativeExpressAdView()
	{
		// Builds a 320 by 150 view at the top of the screen, following the same create, subscribe
		// and load steps as the banner.
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// Create a banner ad view.
		nativeExpressAdView = new NativeExpressAdView(adUnitId,
				new AdSize(320, 150),
				AdPosition.Top);

		// Register for ad events.
		nativeExpressAdView.OnAdLoaded += HandleNativeExpressAdLoaded;
		nativeExpressAdView.OnAdFailedToLoad += HandleNativeExpressAdFailedToLoad;
		nativeExpressAdView.OnAdOpening += HandleNativeExpressAdOpened;
		nativeExpressAdView.OnAdClosed += HandleNativeExpressAdClosed;
		nativeExpressAdView.OnAdLeavingApplication += HandleNativeExpressAdLeftApplication;

		// Load a native express ad view.
		nativeExpressAdView.LoadAd(CreateAdRequest());
	}
    
	/// <summary>
	/// True from the load event until ShowRewardBasedVideo runs, so repeated requests do not reload
	/// a video that is waiting to be shown.
	/// </summary>
	bool isVideoLoaded;
	public void RequestRewardBasedVideo()
	{
		if(!isVideoLoaded)
		{
			string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

			// Load a reward based video ad.
			rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
		}
	}

	public void ShowInterstitial(){
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
		} else
		{
			// Nothing is queued if the ad is not ready; the call only logs.
			print("Interstitial is not ready yet");
		}
	}

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
                        // The flag is cleared before showing so that the request made after this
                        // call, or on close, loads the next video.
                        isVideoLoaded = false;          
            rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		// The banner is shown only once its load has succeeded.
		bannerView.Show();
		print("HandleAdLoaded event received");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	#endregion	

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion	
	
	#region NativeExpressAd callback handlers

	public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdLoaded event received");
	}

	public void HandleNativeExpressAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{		
		print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleNativeExpressAdOpened(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdOpened event received");
	}

	public void HandleNativeExpressAdClosed(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdClosed event received");
	}

	public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdLeftApplication event received");
	}

	#endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    	// Marks the video as ready, which blocks reloads until it is shown.
    	isVideoLoaded = true;
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {       
        // Because Show cleared isVideoLoaded, this request loads the next video.
        RequestRewardBasedVideo();
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;  
        // The reward's amount and type are only logged; Limit always rises by 5. For example, 10
        // becomes 15, unlocking entries 10 to 14 in every row, and the setter rebuilds the shop.
        GameManager.Instance.Limit += 5;
        print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    	// Requests the next video, as HandleRewardBasedVideoClosed does.
    	RequestRewardBasedVideo();
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion	
}

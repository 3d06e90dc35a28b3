using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	private static string outputMessage = string.Empty;
	
	public static string OutputMessage
	{
		set { outputMessage = value; }
	}
	
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	
	private bool rewardBasedEventHandlersSet = false;
	
	private bool canShowInterstitial = false;
	private bool toShow = true;
	
	// Use this for initialization
	void Start() {
		if(!DontDestroy.Instance.dontShowInterstitial)
		{
			if(PlayerPrefs.GetInt("buy") != 1)
			{
				canShowInterstitial = true;
				RequestBanner();
				RequestInterstitial();
				bannerView.Show();
			}
		}
		RequestRewardBasedVideo();
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	private void RequestBanner() {
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}
	
	private void RequestInterstitial() {
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Register for ad events.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		// Load an interstitial ad.
		
		interstitial.LoadAd(createAdRequest());
	}

    private void RequestRewardBasedVideo() {
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
        string adUnitId = "INSERT_AD_UNIT_HERE";
		#elif UNITY_IPHONE
        string adUnitId = "INSERT_AD_UNIT_HERE";
		#else
        string adUnitId = "unexpected_platform";
		#endif
		// Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
		
		if(!rewardBasedEventHandlersSet)
		{
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			
			rewardBasedEventHandlersSet = true;
		}
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;

        AddPrefs.AddBoom(1);
        AddPrefs.AddFreeze(1);
        
        print("User rewarded with: " + amount.ToString() + " " + type);
		print("add freeze and bomb");
    }

    private AdRequest createAdRequest() {
		return new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game").SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1)).TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
    }

    public void CloseBanner()
    {
        if (bannerView != null)
            bannerView.Destroy();
    }

    public void CloseInterstitial()
    {
        if (interstitial != null)
            interstitial.Destroy();
    }

	void OnApplicationPause(bool isPause) {
		if (!isPause) {
			print("not pause");
		}
		else {
			print("pause");
		}
	}
	
	public void ShowInterstitial()
	{
		if(!DontDestroy.Instance.dontShowInterstitial)
		{
			if(PlayerPrefs.GetInt("buy") != 1)
			{
				if(interstitial != null)
				{
					if(!interstitial.IsLoaded())
					{
						interstitial.Destroy();
						RequestInterstitial();
					}
				}
				else
				{
					RequestInterstitial();
				}
				
				if(canShowInterstitial)
				{
					if (interstitial.IsLoaded()) 
					{
						interstitial.Show();
						canShowInterstitial = false;
						StartCoroutine(DelayInterstitial());
					}
					else 
					{
						print("Interstitial is not ready yet.");
					}
				}
			}
		}
	}
	
	private IEnumerator DelayInterstitial()
	{
		yield return new WaitForSeconds(75f);
		canShowInterstitial = true;
	}
	
	public void ShowRewardBasedVideo() {
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		}
		else {
			print("Reward based video ad is not ready yet");
		}
	}
	
	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args) {
		print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print("HandleFailedToReceiveAd event received with message: "
						 + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args) {
		print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args) {
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args) {
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args) {
		print("HandleAdLeftApplication event received");
	}

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args) {
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args) {
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, EventArgs args) {
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args) {
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion
}

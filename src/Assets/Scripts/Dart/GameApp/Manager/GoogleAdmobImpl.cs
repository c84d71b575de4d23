using UnityEngine;
using System;
using GoogleMobileAds.Api;
using System.Threading;
using Dart.GameApp;

/// <summary>
/// Instance is set in Awake, so it is null before that. If two of these exist, the last Awake wins.
/// </summary>
public class GoogleAdmobImpl : MonoBehaviour
{
    private enum AdType
    {
        Banner,
        Video,
        Reward

    }

    [SerializeField]
    private bool mReleaseMode;

    [SerializeField]
    private string mBannerId;

    [SerializeField]
    private string mInterstitialId;

    [SerializeField]
    private string mHeartOrCoinRewardId;

    [SerializeField]
    private string mCoinRewardId;

    [SerializeField]
    private string[] mTestDeviceIds;

    private BannerView mAdBannerView;
    private InterstitialAd mAdInterstitialVideo;
    private RewardBasedVideoAd mAdRewardVideo;

    /// <summary>
    /// There is one request per AdType, indexed by (int)AdType.
    /// </summary>
    private AdRequest[] mRequests = new AdRequest[3];

    private static GoogleAdmobImpl mInstance;

    private Thread mainThread;

    private AdRewardType mAdRewardType;

    private bool mIsReservedReward;

    public static GoogleAdmobImpl Instance
    {
        get { return mInstance; }
    }

    // Use this for initialization
    void Awake()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        if (mReleaseMode)
        {
            Debug.Log("Admob.Mode : release");
            for (int i = 0; i < mRequests.Length; i++)
                mRequests[i] = builder.Build();
        }
        else
        {
            Debug.Log("Admob.Mode : test");
            // The builder collects devices across loop turns, and "SIMULATOR" is added on every
            // turn. With an empty mTestDeviceIds, no test device is added at all.
            for (int i = 0; i < mTestDeviceIds.Length; i++)
                builder.AddTestDevice("SIMULATOR").AddTestDevice(mTestDeviceIds[i]);

            for (int i = 0; i < mRequests.Length; i++)
                mRequests[i] = builder.Build();
        }

        mInstance = this;

        // RewardBasedVideoAd.Instance is shared, so the listeners added here stay attached to it.
        mAdRewardVideo = RewardBasedVideoAd.Instance;
        AddRewardAdListeners();
    }

    // Use this for initialization
    void Start()
    {
        // The thread is recorded only for the thread check logged when a reward arrives.
        mainThread = Thread.CurrentThread;

        RequestBannerAd();
        RequestVideoAd();
        RequestRewardAd();
    }

    private void RequestBannerAd()
    {
        string id = mBannerId;

        if (mAdBannerView == null)
        {
            mAdBannerView = new BannerView(id, AdSize.SmartBanner, AdPosition.Bottom);

            // Called when an ad request failed to load.
            mAdBannerView.OnAdFailedToLoad += this.HandleBannerOnFailedToLoad;
        }

        // Load the banner with the request.
        mAdBannerView.LoadAd(mRequests[(int)AdType.Banner]);
        // The banner stays hidden until ShowBannerAd is called. Show and Hide need Start to have
        // created the view first.
        HideBannerAd();
    }

    public void ShowBannerAd()
    {
        mAdBannerView.Show();
    }

    public void HideBannerAd()
    {
        mAdBannerView.Hide();
    }

    public void HandleBannerOnFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // The retry reuses the same BannerView, so the failure handler is not added a second time.
        Debug.Log("GoogleAdmob.HandleBannerOnFailedToLoad <<<<<");
        // 실패했을때, 다시 request.
        RequestBannerAd();
    }

    private void RequestVideoAd()
    {
        string id = mInterstitialId;

        // A null check lets a new load reuse the existing ad and its handlers. After a close, the
        // ad is destroyed and rebuilt instead.
        if (mAdInterstitialVideo == null)
        {
            mAdInterstitialVideo = new InterstitialAd(id);

            // Called when an ad request has successfully loaded.
            mAdInterstitialVideo.OnAdLoaded += this.HandleAdVideoOnAdLoaded;

            // Called when an ad request failed to load.
            mAdInterstitialVideo.OnAdFailedToLoad += this.HandleAdVideoOnAdFailedToLoad;

            // Called when an ad is shown.
            mAdInterstitialVideo.OnAdOpening += this.HandleAdVideoOnAdOpening;

            // Called when the ad is closed.
            mAdInterstitialVideo.OnAdClosed += this.HandleAdVideoClosed;

            // Called when the ad click caused the user to leave the application.
            mAdInterstitialVideo.OnAdLeavingApplication += this.HandleAdVideoOnAdLeavingApplication;
        }

        // Load the interstitial with the request.
        mAdInterstitialVideo.LoadAd(mRequests[(int)AdType.Video]);


    }

    public void HandleAdVideoOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("GoogleAdmobImpl.HandleAdVideoOnAdLoaded.");
    }

    public void HandleAdVideoOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("GoogleAdmobImpl.HandleAdVideoOnAdFailedToLoad.");
    }

    public void HandleAdVideoOnAdOpening(object sender, EventArgs args)
    {
        Debug.Log("GoogleAdmobImpl.HandleAdVideoOnAdOpening.");
    }

    public void HandleAdVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("GoogleAdmobImpl.HandleAdVideoClosed.Closed.And.Request.To.AdmobServer.");

        // video가 정상적으로 끝나고, 종료되면, 광고 destroy를 하고, 다시 request를 합니다.
        mAdInterstitialVideo.Destroy();
        // Setting this to null makes RequestVideoAd build a new ad and attach its handlers again.
        mAdInterstitialVideo = null;

        RequestVideoAd();
    }

    public void HandleAdVideoOnAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("GoogleAdmobImpl.HandleAdVideoOnAdLeavingApplication.");
    }

    public void ShowVideoAd()
    {
        // Show is called either way; the new request only helps a later call.
        if (mAdInterstitialVideo.IsLoaded() == false)
        {

            // 로딩이 되지 않았을 경우에는 다시 reqeust.
            RequestVideoAd();
        }

        mAdInterstitialVideo.Show();
    }

    private void RequestRewardAd()
    {
        string id = mHeartOrCoinRewardId;

        // Reward ads always load with mHeartOrCoinRewardId.
        this.mAdRewardVideo.LoadAd(mRequests[(int)AdType.Reward], id);
    }

    private void AddRewardAdListeners()
    {
        // Called when an ad request has successfully loaded.
        this.mAdRewardVideo.OnAdLoaded += this.HandleAdRewardVideoOnLoaded;

        // Called when an ad request failed to load.
        this.mAdRewardVideo.OnAdFailedToLoad += this.HandleAdRewardVideoOnFailedToLoad;

        // Called when an ad is shown.
        this.mAdRewardVideo.OnAdOpening += this.HandleAdRewardVideoOnOpening;

        // Called when the ad starts to play.
        this.mAdRewardVideo.OnAdStarted += this.HandleAdRewardVideoOnStarted;

        // Called when the ad is closed.
        this.mAdRewardVideo.OnAdClosed += this.HandleAdRewardVideoOnClosed;

        // Called when the user should be rewarded for watching a video.
        this.mAdRewardVideo.OnAdRewarded += this.HandleAdRewardVideoOnRewarded;

        // Called when the ad click caused the user to leave the application.
        this.mAdRewardVideo.OnAdLeavingApplication += this.HandleAdRewardVideoOnLeavingApplication;
    }

    private void RemoveRewardAdListeners()
    {
        // Called when an ad request has successfully loaded.
        this.mAdRewardVideo.OnAdLoaded -= this.HandleAdRewardVideoOnLoaded;

        // Called when an ad request failed to load.
        this.mAdRewardVideo.OnAdFailedToLoad -= this.HandleAdRewardVideoOnFailedToLoad;

        // Called when an ad is shown.
        this.mAdRewardVideo.OnAdOpening -= this.HandleAdRewardVideoOnOpening;

        // Called when the ad starts to play.
        this.mAdRewardVideo.OnAdStarted -= this.HandleAdRewardVideoOnStarted;

        // Called when the ad is closed.
        this.mAdRewardVideo.OnAdClosed -= this.HandleAdRewardVideoOnClosed;

        // Called when the user should be rewarded for watching a video.
        this.mAdRewardVideo.OnAdRewarded -= this.HandleAdRewardVideoOnRewarded;

        // Called when the ad click caused the user to leave the application.
        this.mAdRewardVideo.OnAdLeavingApplication -= this.HandleAdRewardVideoOnLeavingApplication;
    }

    public void ShowRewardAd(AdRewardType type)
    {
        // The type is stored before showing and read when the reward arrives. A later call
        // overwrites it.
        mAdRewardType = type;

        if (mAdRewardVideo.IsLoaded())
        {
            Debug.Log("GoogleAdmob.ShowRewardAd : Ready, show =====> ");
            this.mAdRewardVideo.Show();
        }
        else
        {
            Debug.Log("GoogleAdmob.ShowRewardAd : NotReady,  retry request =====> ");

            ObjectPool.Instance.ShowToast("잠시후 다시 시도해 주세요.");
            RequestRewardAd();
        }
    }

    public void HandleAdRewardVideoOnLoaded(object sender, EventArgs args)
    {
        Debug.Log("Reward video is loaded.");
    }

    public void HandleAdRewardVideoOnFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Reward video is failed to load. next request =====> ");

        // A failed load asks for a new one right away.
        RequestRewardAd();
    }

    public void HandleAdRewardVideoOnOpening(object sender, EventArgs args)
    {
        Debug.Log("Reward video is opening.");
    }

    public void HandleAdRewardVideoOnStarted(object sender, EventArgs args)
    {
        Debug.Log("Reward video is started.");
    }

    public void HandleAdRewardVideoOnClosed(object sender, EventArgs args)
    {
        Debug.Log("Reward video is closed.");

        // Rewarded 이벤트가 불리지 않고, Closed 이벤트만 불리는 경우가 있움.
        RequestRewardAd();
    }

    public void HandleAdRewardVideoOnRewarded(object sender, Reward args)
    {
        /// 다른 쓰레드에서 불렀을 때와, 메인(유니티) 쓰레드에서 부릅었을 때의 결과가 다르다
        /// 다른 쓰레드에서 호출하면, 여기서 AppLogic.Instance.IncresHeartByEvent 를 하면
        /// 메인쓰레드로 넘어갈 때, Crash가 발생하는데 정확한 원인은 모르겠음. 
        /// 그러므로 보상은 Update에서 처리함.


        Debug.Log("Reward video is success.");
        Debug.Log("Is this unity main thread??? " + (mainThread == Thread.CurrentThread));

        Debug.Log(string.Format("[Reward] type : {0}, amount : {1}!", args.Type, args.Amount));


        // Only Heart and Coin rewards are reserved; any other type gets nothing here.
        if ((mAdRewardType == AdRewardType.Heart) ||
            (mAdRewardType == AdRewardType.Coin))
        {
            // Only this flag is set here, and Update grants the reward later on the Unity main
            // thread.
            mIsReservedReward = true;
        }

        if (mAdRewardVideo.IsLoaded() == false)
        {
            Debug.Log("Rewarded : Ready Next RewardVideo!");
        }
    }

    void Update()
    {
        if (mIsReservedReward)
        {
            // The flag is cleared first so each reserved reward is paid once.
            mIsReservedReward = false;

            // A heart reward gives 1 heart, and a coin reward gives 1000 coins.
            if (mAdRewardType == AdRewardType.Heart)
                AppLogic.Instance.IncreaseHeartByEvent(1);
            else if (mAdRewardType == AdRewardType.Coin)
                PlayerInfo.Instance.IncreaseCoin(1000);

            // The refresh lets the open page show the new heart or coin values.
            AppLogic.Instance.RefreshPage();
        }
    }

    public void HandleAdRewardVideoOnLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("GoogleAdmob.OnLeavingApplication =====> " + args);

    }
}

/*
 * Shows rewarded video, interstitial and banner ads and relays purchase results, all on one
 * persistent object. A rewarded video goes first to a Unity Ads placement. When that placement
 * isn't ready, it falls back to an AdMob rewarded client, and the caller's completion action is
 * held in static fields until the matching ad callback fires. Start runs OnInit, which creates the
 * ad clients once per process; the AdMob clients must exist before any Show, Load or Hide method
 * touches them. A one-hour video cooldown is kept as a next-allowed time in PlayerPrefs so it
 * survives restarts, and purchase results come in as string calls and are raised through the
 * PaySuccess event.
 */
using UnityEngine;
using System.Xml.XPath;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Android;

public class CytarenSdk : MonoBehaviour {
	public const int POS_TOP=0;
	public const int POS_BTOM=1;

	public const int TYPE_BIG=0;
	public const int TYPE_SMALL=1;

	private const int AD_DURATION=120;

	public GameObject moregameObj;

	public string UCAppId;
	public string UCAppName;

	public string intouchAppId = string.Empty;
	public string intouchAppKey = string.Empty;

	public List<string> iapItemIntegrateId;
	public List<string> intouchIapItemOriginId;
	public List<string> iapItemOriginId;
	private static int curCoin;
	private static int pause_index;
	private static int resume_index;
	private static bool homeAd;
	private static bool handAd;

	public string curGamePackage = string.Empty; //The current game's package name

	private string adUnitId = "ca-app-pub-0000000000000000/0000000000";
	private string adBannerId = "ca-app-pub-0000000000000000/0000000001";
	private static InterstitialClient interstitialAd;

	private static BannerClient bannerAd;

	/// <summary>
	/// AdMob rewarded client used whenever the Unity Ads placement is not ready, so CreateVideoAd
	/// must have run before ShowVideoAd reaches it.
	/// </summary>
	private static RewardBasedVideoAdClient videoAd;
	private static BannerView bannerView;

	private string unityVideoId = "UNITY_GAME_ID";

	private static string admobVideoId = "ca-app-pub-0000000000000000/0000000002";
	/// <summary>
	/// Completion action for the AdMob path; OnRewardedVideoComplete runs it when the reward event
	/// fires, and each new AdMob show replaces it.
	/// </summary>
	private static System.Action admobVideoComplete;
    

	private static string lastWatchVideoTime = string.Empty;
	/// <summary>
	/// PlayerPrefs key under which the next allowed watch time is stored as DateTime text.
	/// </summary>
	private static string watchVideoTimeTag = "watchVideoTime";

	/// <summary>
	/// Cooldown after a watched video, in seconds; 3600 gives one hour.
	/// </summary>
	private static float collingDownTime = 3600;

	private static string debug_test = string.Empty;

	/// <summary>
	/// Unity Ads result callbacks for the show in progress; every ShowAd call overwrites all four,
	/// so only the most recent request hears its result.
	/// </summary>
	private static System.Action _handleFinished;
	private static System.Action _handleSkipped;
	private static System.Action _handleFailed;


	private static System.Action _onContinue;

	private static System.DateTime lastWatchDateTime;
	/// <summary>
	/// Earliest time the next video may be watched; restored in InitVideoAd and advanced by
	/// SetLastWatchTime.
	/// </summary>
	private static System.DateTime nextWatchDateTime;

	private AndroidJavaObject currentActivity;
	private AndroidJavaClass jc;
	private float curTime;
	public static bool IsInitSuc;
	public static bool IsAdInitDone;
	public string uMengKey;
	private GameObject curMoreGameObj;
	private string _log;
	private AndroidJavaObject mActivity;
	private bool isFirst;


	public static event System.Action VideoComplete;
	/// <summary>
	/// Raised with the product id of each reported purchase.
	/// </summary>
	public static event System.Action<string> PaySuccess;
	
	public string logInfo
	{
		get{return _log;}
	}


    void InitMoreGame()
    {
       
    }

	public void OpenMoreGame(){
		
    }

	
	public void CloseMoreGame(){
		
    }

    public void OpenQuitGame()
    {
    }

    public void CloseQuitGame()
    {
    }

	/// <summary>
	/// The static IsAdInitDone flag makes payment and ad setup run only once per process, while the
	/// more-games setup runs on every call.
	/// </summary>
	public void OnInit(){
		if (!IsAdInitDone)
		{
			IsAdInitDone = true;
			InitPay();
            InitVideoAd();
			InitAd();
		}

        InitMoreGame();
	}

	public void InitVideoAd(){
		// Unity Ads starts with its test flag off under this game id.
		Advertisement.Initialize (unityVideoId,false);
        // With no saved value the default is the current time, so on a first run the cooldown ends
        // as soon as the clock moves past it.
        nextWatchDateTime = DateTime.Parse(PlayerPrefs.GetString(watchVideoTimeTag, DateTime.Now.ToString()));
		CreateVideoAd ();
    }

    public void TestVideoSuc()
    {
    }

    private void OnAdClosed(object sender, EventArgs e)
    {
        // Requests the next interstitial as soon as one closes, so a later ShowInterstitial finds
        // one loaded.
        LoadInterstitialAd();
    }

    private static void OnRewardedVideoComplete(object sender, Reward _reward)
    {
        if (admobVideoComplete != null)
            admobVideoComplete();
    }

    private static void CreateVideoAd()
    {
        videoAd = (RewardBasedVideoAdClient)GoogleMobileAdsClientFactory.BuildRewardBasedVideoAdClient();
        videoAd.CreateRewardBasedVideoAd();
        // Unsubscribing before subscribing keeps at most one copy of the handler attached to the
        // reward event.
        videoAd.OnAdRewarded -= OnRewardedVideoComplete;
        videoAd.OnAdRewarded += OnRewardedVideoComplete;
        // Starts loading at once so a video is likely ready by the first request.
        LoadAdmobVideoAd();
    }

    private static void LoadAdmobVideoAd()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();
        videoAd.LoadAd(request, admobVideoId);
    }

    private static void PlayAdmobVideoAd()
    {
        // When nothing is loaded the call only starts a load; no video is shown on this call.
        if (videoAd.IsLoaded())
        {
            videoAd.ShowRewardBasedVideoAd();
        }
        else
        {
            LoadAdmobVideoAd();
        }
    }

    private void CreateBannerAd()
    {
        // Smart banner anchored to the bottom edge, loaded at once; ShowBannerAd and HideBannerAd
        // act on this view, so it must be created before either runs.
        bannerView = new BannerView(adBannerId, AdSize.SmartBanner, AdPosition.Bottom);

        AdRequest.Builder builder = new AdRequest.Builder();
         AdRequest request = builder.Build();

        bannerView.LoadAd(request);
    }



    public void LoadBannerAd()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();
        // Loads a fresh request into the bannerView built by CreateBannerAd.
        bannerView.LoadAd(request);
    }



    public void HideBannerAd()
    {
        bannerView.Hide();

    }

    public void ShowBannerAd()
    {
        bannerView.Show();

    }

    private void CreateInterstitialAd()
    {
        interstitialAd = (InterstitialClient)GoogleMobileAdsClientFactory.BuildInterstitialClient();
        // Only creates and wires the client; no ad is requested here, so the first
        // ShowInterstitial finds nothing loaded and triggers the first load.
        interstitialAd.CreateInterstitialAd(adUnitId);
        interstitialAd.OnAdClosed -= OnAdClosed;
        interstitialAd.OnAdClosed += OnAdClosed;
    }

    private void LoadInterstitialAd()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();
        interstitialAd.LoadAd(request);
    }

    private void ShowAdmobInterstitialAd()
    {

        // An unloaded interstitial is not shown; the call starts a load instead.
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.ShowInterstitial();
        }
        else
        {
            LoadInterstitialAd();
        }
    
    }

	



	/// <summary>
	/// Entry point for rewarded video; the completion action may be null.
	/// </summary>
	public static void PlayVideo(System.Action _videoComplete = null)
	{
        ShowVideoAd(_videoComplete);
	}



	private string adTag()
	{
		string zone = string.Empty;
		// zone is empty here, so the method returns "default".
		if (zone == null || zone.Trim().Length == 0)
		{
			return "default";
		}
		return zone;
	}

    // Manager Instance
	private static CytarenSdk _instance;
    public static CytarenSdk Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet stored an instance or the stored
            // one was destroyed.
            if (_instance == null)
            {
				_instance = FindObjectOfType(typeof(CytarenSdk)) as CytarenSdk;
            }

            return _instance;
        }
    }

	void Awake(){
		gameObject.name = "CytarenSdk";
		// Keeps the first instance and destroys later copies, so reloading a scene does not create
		// a second set of ad clients.
		if (_instance != null) {
			Destroy(gameObject);
		}else{
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}
	

	private void InitPay(){
		Debug.Log ("Start InitSDK!");
	}


	public void InitPaySucess(){
		// Marks payment setup as finished when called from outside.
		IsInitSuc = true;
	}

	public void OnPaySuccess(string _id){
		PaySuccess(_id);
	}


	public void PaySuccessInTouch(string _goods_id){
		// Expects "productId;orderId": for "coins100;A7" it raises PaySuccess with "coins100",
		// then asks the native side to delete order "A7"; fields after the second are ignored.
		string[] data =  _goods_id.Split(';');
		if (data == null) {
			return;	
		}
		// Input without a ';' gives one part and is dropped without raising PaySuccess.
		if (data.Length < 2) {
			return;		
		}
		string pid = data[0];
		PaySuccess(pid);
		string orderId = data [1];
		DeleteOrderId (orderId);
	}

	public int GetItemIdx(string _itemName){
		// Linear, case-sensitive search over the original product ids; returns the first match, or
		// -1 when none matches.
		for (int i = 0; i < iapItemOriginId.Count; i++) {
			if(_itemName.Equals(iapItemOriginId[i])){
				return i;
			}
		}
		return -1;
	}

	public string GetIteamName(int _idx){
		// Out-of-range indices, including the -1 from GetItemIdx, give an empty string.
		if (_idx < 0 || _idx >= iapItemOriginId.Count) {
			return string.Empty;
		}
		return iapItemOriginId [_idx];
	}



	public void DeleteOrderId(string _orderId){
		if (currentActivity != null) {
			currentActivity.CallStatic ("deleteOrderId", _orderId);
		}
	}

	/// <summary>
	/// Pay for the specified _idx.
	/// </summary>
	/// <param name="_idx">Index.</param>
	public void PayFor(int _idx){

		// Indices outside the product list are ignored, and no purchase is attempted.
		string id = string.Empty;
		if (_idx < 0 || _idx >= iapItemOriginId.Count) {
			return;		
		}
		id = iapItemOriginId [_idx];
		PayFor (id);
	}



	public void PayFor(string _pId){

	}

	public void ReleaseSdk(){
		Debug.Log ("OnDestroy!");
	}

    //初始化插屏广告
    private void InitAd()
    {
		// Interstitials are only set up on Android.
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}

        CreateInterstitialAd();
        CreateBannerAd();
        bannerAd = new BannerClient();
    }

	public void ShowInterstitial(){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
        ShowAdmobInterstitialAd();

		// Records when an interstitial was last requested, in Unity seconds since startup.
		curTime = Time.time;
	}

    public void CloseBanner()
    {
        
        HideBannerAd();
    }

	public void OnQuit(){
		// Native calls are skipped when no Android activity is held.
		if (currentActivity != null) {
			currentActivity.CallStatic ("OnQuit");		
		}
	}




	private void VideoSuc(){
		Debug.Log ("Video Suc!!!");
	}



	public void ToastTextTest(string _text){
		if(currentActivity!=null)
			currentActivity.CallStatic("ToastText",_text);
	}

	void OnGUI () {
		
	}

	// Use this for initialization
	void Start () {
        
        OnInit();

    }
	
	public void TestPaySuc(string _id){
		// Adds 100 coins to a static counter on each call and shows the running total.
		curCoin += 100;
		showToast ("get total coin==="+curCoin);
	}

    // Update is called once per frame

	void Update () {
	
	}

	public static void showToast(string msg){
		// Toasts exist only on Android; on other platforms the call does nothing.
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject mContext = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// Android widgets must be touched on the UI thread, so the toast is posted there from
		// Unity's thread.
		mContext.Call ("runOnUiThread", new AndroidJavaRunnable (delegate() {
			// toast使用的是java或android里面的方法，所以这里要用java的语法格式
			using (AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast"))
			{
				// Duration 1 is Android's long toast length.
				AndroidJavaObject context = Toast.CallStatic<AndroidJavaObject>("makeText", mContext, msg, 1);
				context.Call("show");  
			}
		}));
	}


	private bool IsproIdLegal(string _id){
		// True only for ids listed in iapItemIntegrateId.
		if (iapItemIntegrateId.Contains (_id)) {
			return true;		
		}
		return false;
	}


    public string GetProductId(int _idx)
    {
        string pid = "id is null";

		
        return pid;
    }

	public string GetProductInfo(string _product_id,string _price){
		
        string pid = _price;

		if (currentActivity != null) {
			// Asks the native side for the store's price text for this product.
			pid = currentActivity.CallStatic <string>("getSkuInfo",_product_id);
			// A null, empty or one-character reply counts as missing, and the given price is
			// returned instead.
			if (pid == null || pid.Equals (string.Empty) || pid==string.Empty ||pid.Length<2) {
				pid = _price;
			}
		}

        return pid;
	}

	public string GetProductIdentifier(string id)
    {
        string pid = string.Empty;

        return id;
    }

	public static bool isShowing
	{
		get{ return Advertisement.isShowing; }
	}

	public static bool isSupported
	{
		get{ return Advertisement.isSupported; }
	}

	public static bool isInitialized
	{
		get{ return  Advertisement.isInitialized; }
	}

	/// <summary>
	/// Determines whether undefined default zone is ready to show an ad, which occurs with a null or empty string argument.
	/// </summary>
	/// <returns><c>true</c> if the specified zoneID is ready; otherwise, <c>false</c>.</returns>
	public static bool IsReady()
	{
		return IsReady(null);
	}

	/// <summary>
	/// Determines whether a particular placement is set up to show an ad.
	/// </summary>
	/// <returns><c>true</c> if the specified zoneID is ready; otherwise, <c>false</c>.</returns>
	/// <param name="zoneID">The zone identifier.</param>
	public static bool IsReady(string zoneID)
	{
		// If the zoneID is empty then first fill it with a null value.
		if (string.IsNullOrEmpty(zoneID))
			zoneID = null;


		// An empty id was turned into null above, so Unity Ads checks its default placement.
		return Advertisement.isReady(zoneID);
	}

	/// <summary>
	/// Show an ad in the undefined default zone with an optional result callback. When the ad is finished you will receive the appropriate callback if defined. 
	/// </summary>
	/// <param name="handleFinished">Handle finished as full.</param>
	public static void ShowVideoAd(Action handleFinished)
	{
		// Tries the Unity Ads "rewardedVideo" placement first; if it isn't ready, the AdMob
		// rewarded client is used.
		if (!IsReady("rewardedVideo"))
		{

            if (admobVideoId == string.Empty)
            {
                showToast("Sorry,video is not ready ,please wait !");
            }
            else
            {
                // With an AdMob video loaded, it plays and its reward event later runs
                // handleFinished; otherwise a load is started and the player is told to wait.
                if (videoAd.IsLoaded())
                {
                    PlayAdmobVideoAd();
                    admobVideoComplete = handleFinished;
                }else
                {
                    LoadAdmobVideoAd();
                   
                    showToast("Sorry,video is not ready ,please wait !");
                }
            }
		}
		else
		{

			// Only the finished callback is passed, so a skipped or failed Unity Ads video calls
			// nothing back.
			ShowAd("rewardedVideo", handleFinished);
		}
	}


	public static void SetLastWatchTime()
    {
        // The next allowed time is now plus collingDownTime, saved as text so InitVideoAd can
        // parse it back after a restart; called at time t, videos are allowed again just after t
        // plus one hour.
        nextWatchDateTime = System.DateTime.Now.AddSeconds(collingDownTime);
        PlayerPrefs.SetString(watchVideoTimeTag, nextWatchDateTime.ToString());
    }


    public static bool IsCoolingDownOver()
    {

        // True only once the clock is strictly past the stored time.
        if (DateTime.Compare(System.DateTime.Now, nextWatchDateTime) > 0)
        {
            return true;
        }
        return false;
    }

    public static string GetCoolingDownTime()
    {
        TimeSpan remiander = nextWatchDateTime - System.DateTime.Now;
        // Formats the remaining minutes and seconds; 25 minutes 4 seconds left gives "25:04".
        return string.Format("{0:D2}:{1:D2}", remiander.Minutes, remiander.Seconds);
    }

	/// <summary>
	/// Show an ad in the undefined default zone. 
	/// </summary>
	public static void ShowAd()
	{
		// Each shorter overload passes null for the callbacks it lacks, and all of them end in the
		// five-argument version.
		ShowAd(null, null);
	}

	/// <summary>
	/// Show an ad on the specified zone. 
	/// </summary>
	/// <param name="zoneID">Zone ID.</param>
	public static void ShowAd(string zoneID)
	{
		ShowAd(zoneID, null);
	}

	/// <summary>
	/// Show an ad in the undefined default zone with an optional result callback. When the ad is finished you will receive the appropriate callback if defined. 
	/// </summary>
	/// <param name="handleFinished">Handle finished.</param>
	public static void ShowAd(string zoneID, System.Action handleFinished)
	{
		ShowAd(zoneID, handleFinished, null);
	}

	/// <summary>
	/// Show an ad on the specified zone with an optional result callback. When the ad is finished you will receive the appropriate callback if defined. 
	/// </summary>
	/// <param name="zoneID">Zone ID.</param>
	/// <param name="handleFinished">Handle finished.</param>
	public static void ShowAd(string zoneID, System.Action handleFinished, System.Action handleSkipped)
	{
		ShowAd(zoneID, handleFinished, handleSkipped, null);
	}

	/// <summary>
	/// Show an ad on the specified zone with an optional result callback. When the ad is finished you will receive the appropriate callback if defined. 
	/// </summary>
	/// <param name="zoneID">Zone ID.</param>
	/// <param name="handleFinished">Handle finished.</param>
	/// <param name="handleFailed">Handle failed.</param>
	public static void ShowAd(string zoneID, System.Action handleFinished, System.Action handleSkipped, System.Action handleFailed)
	{
		ShowAd(zoneID, handleFinished, handleSkipped, handleFailed, null);
	}

	/// <summary>
	/// Show an ad on the specified zone with an optional result callback. When the ad is finished you will receive the appropriate callback if defined.  
	/// </summary>
	/// <param name="zoneID">Zone ID.</param>
	/// <param name="handleFinished">Handle finished.</param>
	/// <param name="handleFailed">Handle failed.</param>
	/// <param name="onContinue">On continue.</param>
	public static void ShowAd(string zoneID, System.Action handleFinished, System.Action handleSkipped, System.Action handleFailed, System.Action onContinue)
	{
		// If the zoneID is empty then first fill it with a null value.
		if (string.IsNullOrEmpty(zoneID))
			zoneID = null;

		// Callbacks go into static fields because Unity Ads reports the result later through
		// HandleShowResult.
		_handleFinished = handleFinished;
		_handleSkipped = handleSkipped;
		_handleFailed = handleFailed;

		_onContinue = onContinue;

		// Check if the ad placement is ready.
		if (Advertisement.isReady(zoneID))
		{
			Debug.Log("Showing ad now...");
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			// Asks Unity Ads to pause the game while the ad plays.
			options.pause = true;
			Advertisement.Show(zoneID, options);
		}
		else
		{
			// When the placement isn't ready nothing is shown and no callback runs, but the stored
			// callbacks stay until the next call replaces them.
			Debug.LogWarning(String.Format("Unable to show ad. The ad placement zone {0} is not ready.",
				  (!ReferenceEquals(zoneID, null) ? zoneID : "default")));
		}
	}

	/// <summary>
	///   Handles the show result. 
	/// </summary>
	/// <param name="result">Result.</param>
	private static void HandleShowResult(ShowResult result)
	{
		// Exactly one of the three result handlers runs, chosen by the result.
		switch(result)
		{
		case ShowResult.Finished: // Succesfully Showing ad.
			Debug.Log("The ad was successfully shown.");

			if (!ReferenceEquals(_handleFinished, null))
				_handleFinished();

			break;

		case ShowResult.Skipped: // Skipped Ad.
			Debug.LogWarning("The ad was skipped before reaching the end.");
			
			if (!ReferenceEquals(_handleSkipped, null))
				_handleSkipped();
			
			break;

		case ShowResult.Failed: // Failed showing ad.
			Debug.LogError("The ad failed to be shown.");

			if (!ReferenceEquals(_handleFailed, null))
				_handleFailed();

			break;
		}

		// onContinue runs after every result, whether the ad finished, was skipped or failed.
		if (!ReferenceEquals(_onContinue, null))
			_onContinue();
	}


}

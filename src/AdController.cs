/*
 * Wraps four ad networks (Chartboost, AppLovin, Unity Ads and AdMob) behind one persistent Unity
 * component that preloads fullscreen, rewarded and banner ads and shows whichever network has one
 * ready. Awake stores the singleton and starts Unity Ads, Start initializes AppLovin and schedules
 * caching, and OnEnable and OnDisable attach and detach the Chartboost callbacks. Each Show method
 * for one network shows a ready ad and returns true, or starts a load and returns false, so the
 * public Show methods chain them with short-circuit || in a different order per game moment.
 * Rewarded-video outcomes reach the rest of the game only through the static onRewardedVideoAd
 * event.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class AdController : MonoBehaviour {
	#region Variables
	#region Common Vars
	/// <summary>
	/// Handlers get a status and a readable message. The event is static, so subscribers need no
	/// instance, but it holds their references until they unsubscribe.
	/// </summary>
	public delegate void AdAction(AdStatus status, string mesg);
	public static event AdAction onRewardedVideoAd;
	/// <summary>
	/// Only gates Debug.Log in AddLog; logText is written either way.
	/// </summary>
	public bool InternalLoggingEnabled = true;
	public bool ExternalLoggingEnabled = true;
	
	public bool isAdsEnabled = true;

	string AppLovin_SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";
	#endregion

	#region AdMob Vars
	private const string Admob_iOS_Banner_ID = "YOUR_ADMOB_IOS_BANNER_ID";
	private const string Admob_iOS_Interestitial_ID = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
	private const string Admob_Android_Banner_ID = "YOUR_ADMOB_ANDROID_BANNER_ID";
	private const string Admob_Android_Interestitial_ID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
	/// <summary>
	/// Remembers the last show or hide request so that a banner finishing its load later can match
	/// it in HandleBannerAdLoaded.
	/// </summary>
	private bool canShowBanner = false;
	const AdPosition bannerPosition = AdPosition.Bottom;
	private InterstitialAd admobInterstitialAd;
	private BannerView admobBannerView;
	#endregion


	#region UnityAds Vars
	private const string Unity_Ads_iOS_GAME_ID = "YOUR_UNITY_ADS_IOS_GAME_ID";
	private const string Unity_Ads_Android_GAME_ID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
	/// <summary>
	/// Ordinary fullscreen placement for ShowUnityAd; the rewarded placement below is used only by
	/// ShowUnityRewardedVideoAd.
	/// </summary>
	private const string Unity_Ads_VIDEO_PLACEMENT_ID = "defaultZone";
	private const string Unity_Ads_REWARDED_VIDEO_PLACEMENT_ID = "rewardedVideoZone";
	#endregion

	#region Prefs Vars
	/// <summary>
	/// PlayerPrefs key for a launch counter that Start stops raising once it passes 2.
	/// </summary>
	private const string App_Launches = "PREFS_App_Launches";
	#endregion

	#region Log Vars
	public Text logText;
	#endregion
	#endregion


	// singleton instance
	private static AdController sharedInstance;

	// initializes Singleton instance
	void Awake () {
		// A later Awake overwrites this reference, and DontDestroyOnLoad keeps the object across
		// scene loads.
		sharedInstance = this;
		DontDestroyOnLoad(gameObject);
		InitUnityAds();
	}
	
	private void Start() {  
		// Launch trace with ads active: a stored 0 becomes 1, then 2, then 3 over the first three
		// launches, none showing an ad; from the fourth launch 3 > 2 holds, so an ad is scheduled
		// after 4 seconds and the counter is no longer written.
		if(!InventoryController.isRemoveAdsUnLocked() && !isEditor() ){
			AppLovin.SetSdkKey(AppLovin_SDK_KEY);
			AppLovin.InitializeSdk();
			// Registers this object's name with AppLovin; onAppLovinEventReceived parses the event
			// strings it delivers.
			AppLovin.SetUnityAdListener(this.gameObject.name);
			
			// Invoke resolves the method by its string name, so renaming CacheEverything stops
			// this call without a compile error.
			Invoke("CacheEverything", 2);
			
			int a = PlayerPrefs.GetInt(App_Launches, 0);
			if(a>2){
				Invoke("ShowBestFullscreenAd", 4);
			}else{
				a++;
				PlayerPrefs.SetInt(App_Launches, a);
			}
		}
		
		// Runs even in the editor and when ads are removed.
		Chartboost.setShouldDisplayLoadingViewForMoreApps (true);
	}
	
	#region Chartboost
	/// <summary>
	/// Chartboost's events are static, so every handler added here must be removed in OnDisable or
	/// the events keep referencing this component.
	/// </summary>
	void OnEnable(){
		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;

	}
	
	
	void OnDisable(){
		// Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
	}
	#endregion

	// limpia los objetos de AdMob
	void OnDestroy() {
		// Releases the AdMob ad objects when the component is destroyed.
		if (admobInterstitialAd != null) {
			admobInterstitialAd.Destroy();
		}
		if (admobBannerView != null) {
			admobBannerView.Destroy();
		}
	}

	void CacheEverything(){
		// Each network is asked to load only when it has nothing ready, avoiding duplicate
		// requests.
		if(!Chartboost.hasMoreApps(CBLocation.Default)){
			Chartboost.cacheMoreApps(CBLocation.Default);
		}
		if(!Chartboost.hasInterstitial(CBLocation.Default)){
			Chartboost.cacheInterstitial(CBLocation.Default);
		}

		if(!AppLovin.HasPreloadedInterstitial()){
			AppLovin.PreloadInterstitial();
		}
		
		// A missing or unloaded AdMob interstitial is replaced by a new object from
		// RequestAdmobInterstitial.
		if (admobInterstitialAd == null || (admobInterstitialAd != null && !admobInterstitialAd.IsLoaded())) {
			RequestAdmobInterstitial ();
		}
	}
	/// <summary>
	/// Skipped in the editor. Only Chartboost and AppLovin are preloaded; Unity Ads readiness is
	/// checked at show time.
	/// </summary>
	public void CacheRewardedVideos(){
		if(!isEditor()){		
			if(!Chartboost.hasRewardedVideo(CBLocation.Default)){
				Chartboost.cacheRewardedVideo(CBLocation.Default);
			}
			
			if(!AppLovin.IsIncentInterstitialReady()){
				AppLovin.LoadRewardedInterstitial();
			}
		}
	}

	// singleton reference
	public static AdController SharedInstance(){
		// Null until some AdController has run Awake.
		return sharedInstance;
	}
	
	public static bool isEditor(){
		// True on all three desktop editor platforms, which lets callers skip network calls when
		// not on a device.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.LinuxEditor){
			return true;
		}else{
			return false;
		}
	}
	
	// Called when an Interstitial has been displayed
	void didDisplayInterstitial(CBLocation location)    {
		AddLog("CB didDisplayInterstitial: "+location);
	}
	
	// Called when Interstitial failed to load
	// CBImpressionError contains the enum for why creative may have failed to load
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)    {
		AddLog("CB didFailToLoadInterstitial: " + error + " at location "+ location);
	}
	
	// Called after an Interstitial has been cached
	void didCacheInterstitial(CBLocation location)    {
		AddLog("CB didCacheInterstitial: "+location);
	}
	
	// Called after More Apps failed to load
	// CBImpressionError contains the enum for why creative may have failed to load
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)    {
		AddLog("CB didFailToLoadMoreApps: " + error + " at location: " + location);
	}
	
	// Called after More Apps has been cached
	void didCacheMoreApps(CBLocation location)    {
		AddLog("CB didCacheMoreApps at location: " + location);
	}
	
	// Called after More Apps has been closed
	void didCloseMoreApps(CBLocation location)    {
		AddLog("CB didCloseMoreApps at location: " + location);
		// Closing the More Apps page triggers a fullscreen ad, trying AdMob first.
		ShowMoreAppsCloseAd();
	}
	
	// Called when a Rewarded Video failed to load
	// CBImpressionError contains the enum for why creative may have failed to load
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)    {
		AddLog("CB didFailToLoadRewardedVideo: " + error + " at location "+ location);
	}
	
	// Called after a Rewarded Video has been cached
	void didCacheRewardedVideo(CBLocation location)    {
		AddLog("CB didCacheRewardedVideo: "+location);
	}
	
	// Called after a Rewarded Video has been displayed on the screen
	void didDisplayRewardedVideo(CBLocation location){
	}

	/// <summary>
	/// The reward amount is not used; subscribers receive only Completed and a fixed message.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward){
		if(onRewardedVideoAd != null){
			onRewardedVideoAd(AdStatus.Completed, "CB Rewarded Video Ad was successfully Completed.");
		}
	}


	//AppLovin
	void onAppLovinEventReceived(string ev){
		// Two separate if/else chains run on each event, the first for interstitials and the
		// second for rewarded ads. All tests but LOADINTERFAILED match substrings.
		if (ev.Contains ("DISPLAYEDINTER")) {
			AddLog("AppLovin Shown");
		}
		else if (ev.Contains ("HIDDENINTER")) {
			// Preload the next interstitial
			AppLovin.PreloadInterstitial();
		}
		else if (ev.Contains ("LOADEDINTER")) {
			AddLog ("AppLovin interstitial ad was successfully loaded");
		}
		else if (string.Equals (ev, "LOADINTERFAILED")) {
			AddLog ("AppLovin interstitial ad failed to load.");
		}


		// Only reward approval raises onRewardedVideoAd from AppLovin, with Completed.
		if (ev.Contains ("REWARDAPPROVEDINFO")) {
			AddLog ("didCompleteRewardedVideo");
			if (onRewardedVideoAd != null) {
				onRewardedVideoAd (AdStatus.Completed, "AppLovin Rewarded Video Ad was successfully Completed.");
			}
		}else if (ev.Contains ("LOADEDREWARDED")) {
			AddLog ("AppLovin didCacheRewardedVideo: ");
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			AddLog ("AppLovin didFailToLoadRewardedVideo");
		} else if (ev.Contains ("HIDDENREWARDED")) {
			// Reloads a rewarded ad after one is closed.
			AppLovin.LoadRewardedInterstitial ();
		}
	}

	
	
	
	/// <summary>
	/// Appends to the on-screen Text when one is assigned, one message per line.
	/// </summary>
	private void AddLog(string text){
		if(logText != null){
			logText.text += (text + "\n");
		}
		if(InternalLoggingEnabled){
			Debug.Log(text);
		}
	}
	
	/// <summary>
	/// Tries networks left to right and stops at the first that shows. Each network tried and not
	/// ready starts a load; later ones are not called. For example, with no Chartboost ad cached
	/// and an AppLovin ad ready, Chartboost begins caching, AppLovin shows, and Unity Ads and AdMob
	/// are untouched.
	/// </summary>
	public void ShowBestFullscreenAd(){
		if(ShowChartboostFullscreenAd() || ShowAppLovinFullScreenAd() || ShowUnityAd() ||  ShowAdmobFullscreenAd()){

		}
	}
	
	//returns false if no rewarded video ad, we ran out of videos for the day or something like that.
	public bool ShowBestRewardedVideo(){
		if(isEditor()){
			return false;
		}else if(ShowChartboostRewardedVideoAd() || ShowUnityRewardedVideoAd() || ShowAppLovinRewardedVideoAd()){
			return true;
		}else{ //no rewarded videos available.
			return false;
		}
	}
	
	
	//fullscreen ad for chartboost. also cache one up for next time
	public bool ShowChartboostFullscreenAd(){
		// On a miss, caching is started but the ad is not shown when it arrives; a later call will
		// find it.
		if (Chartboost.hasInterstitial(CBLocation.Default)) {
			Chartboost.showInterstitial (CBLocation.Default);
			return true;
		} else {
			Chartboost.cacheInterstitial (CBLocation.Default);
			return false;
		}
	}

	/// <summary>
	/// Three cases: no object, so one is created and requested; loaded, so it is shown; present but
	/// not loaded, so the same object is asked to load again.
	/// </summary>
	public bool ShowAdmobFullscreenAd(){
		if (admobInterstitialAd == null) {
			RequestAdmobInterstitial();
			return false;
		} else if (admobInterstitialAd.IsLoaded ()) {
			admobInterstitialAd.Show ();
			return true;
		} else {
			AdRequest request = new AdRequest.Builder ().Build ();
			admobInterstitialAd.LoadAd (request);
			return false;
		}
	}
	
	
	/// <summary>
	/// Same order as ShowBestFullscreenAd.
	/// </summary>
	public void ShowGameLaunchAd(){
		if(ShowChartboostFullscreenAd() || ShowAppLovinFullScreenAd() || ShowUnityAd() || ShowAdmobFullscreenAd()){

		}
	}
	
	
	public void ShowGameOverAd(){
		// Unity Ads goes first here.
		if(ShowUnityAd() || ShowChartboostFullscreenAd() || ShowAppLovinFullScreenAd() || ShowAdmobFullscreenAd()){
			
		}
	}
	
	public void ShowMoreAppsCloseAd(){
		// AdMob goes first here.
		if( ShowAdmobFullscreenAd() || ShowChartboostFullscreenAd() || ShowAppLovinFullScreenAd() || ShowUnityAd()){

		}
	}
	
	public void ShowReturnToMainMenuAd(){
		// AppLovin goes first here.
		if(ShowAppLovinFullScreenAd() || ShowChartboostFullscreenAd() || ShowUnityAd() || ShowAdmobFullscreenAd()){
			
		}
	}
	
	public bool ShowChartboostMoreApps(){
		// Follows the same show-or-cache pattern as the fullscreen methods.
		if(Chartboost.hasMoreApps(CBLocation.Default)) {
			Chartboost.showMoreApps (CBLocation.Default);
			return true;
		}else{
			Chartboost.cacheMoreApps(CBLocation.Default);
			return false;
		}
	}
	
	public bool ShowAppLovinFullScreenAd(){
		if(AppLovin.HasPreloadedInterstitial()){
			AppLovin.ShowInterstitial();
			return true;
		}else{
			AppLovin.PreloadInterstitial();
			return false;
		}
	}

	public bool ShowUnityAd(){
		// If Unity Ads is not initialized, initialization is retried and false returned, so this
		// call cannot show anything.
		if(!Advertisement.isInitialized){
			InitUnityAds();
			return false;
		}
		if (Advertisement.IsReady (Unity_Ads_VIDEO_PLACEMENT_ID)) {
			ShowOptions options = new ShowOptions ();
			// The result is only logged by HandleShowResult.
			options.resultCallback = HandleShowResult;
			Advertisement.Show (Unity_Ads_VIDEO_PLACEMENT_ID, options);
			return true;
		}
		return false;
	}
	
	// adMOb banner ad
	public void ShowAdmobBanner(){
		// Set before the remove-ads check so the requested visibility is kept. The first call
		// creates and loads the banner, which appears once HandleBannerAdLoaded sees
		// canShowBanner.
		canShowBanner = true;
		if(InventoryController.isRemoveAdsUnLocked()){
			return;
		}
		if (admobBannerView == null) {
			RequestBanner (bannerPosition);
		} else {
			admobBannerView.Show();
		}
	}
	
	public void HideAdmobBanner(){
		canShowBanner = false;
		if (admobBannerView != null) {
			// The view is kept, so the next ShowAdmobBanner reuses it instead of making a new
			// request.
			admobBannerView.Hide();
		}
	}
	#region RewardedVideoAd
	
	public bool ShowUnityRewardedVideoAd(){
		if(!Advertisement.isInitialized){
			InitUnityAds();
			return false;
		}
		// Unlike the Chartboost and AppLovin versions, a miss here starts no load.
		if (Advertisement.IsReady (Unity_Ads_REWARDED_VIDEO_PLACEMENT_ID)) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleRewardedVideoShowResult;
			Advertisement.Show (Unity_Ads_REWARDED_VIDEO_PLACEMENT_ID, options);
			return true;
		}else{
			return false;
		}
	}
	
	public bool ShowAppLovinRewardedVideoAd(){
		if(AppLovin.IsIncentInterstitialReady()){
			AppLovin.ShowRewardedInterstitial();
			return true;
		}else{
			AppLovin.LoadRewardedInterstitial();
			return false;
		}
	}
	
	public bool ShowChartboostRewardedVideoAd(){
		if(Chartboost.hasRewardedVideo(CBLocation.Default)) {
			Chartboost.showRewardedVideo (CBLocation.Default);
			return true;
		}else{
			Chartboost.cacheRewardedVideo(CBLocation.Default);
			return false;
		}
	}
	
	
	
	#endregion
	
	#region Admob
	private void RequestBanner(AdPosition position){
		
		// Android and iOS choose their IDs; any other platform passes this fixed string to AdMob.
		string BANNER_ID = "unexpected_platform";
		if (Application.platform == RuntimePlatform.Android) {
			BANNER_ID = Admob_Android_Banner_ID;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			BANNER_ID = Admob_iOS_Banner_ID;
		}
		
		
		// Create a smart banner at the given position.
		admobBannerView = new BannerView(BANNER_ID, AdSize.SmartBanner, position);
		
		// Register for ad events.
		admobBannerView.AdLoaded += HandleBannerAdLoaded;
		admobBannerView.AdFailedToLoad += HandleBannerAdFailedToLoad;
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		admobBannerView.LoadAd(request);
	}
		
	/// <summary>
	/// Applies canShowBanner when the load finishes, so a hide requested during loading is kept.
	/// </summary>
	public void HandleBannerAdLoaded(object sender, System.EventArgs args){
		if(admobBannerView != null){
			if(canShowBanner){
				admobBannerView.Show();
			}else{
				admobBannerView.Hide();
			}
			
	   }
		AddLog("Admob Banner HandleAdLoaded event received.");
	}
	
	public void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		AddLog("Admob Banner Failed to load: " + args.Message);
	}
	
	private void RequestAdmobInterstitial(){
		
		// Same platform selection as RequestBanner.
		string INTERESTITIAL_ID = "unexpected_platform";
		
		if (Application.platform == RuntimePlatform.Android) {
			INTERESTITIAL_ID = Admob_Android_Interestitial_ID;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			INTERESTITIAL_ID = Admob_iOS_Interestitial_ID;
		}
		
		// Initialize an InterstitialAd.
		admobInterstitialAd = new InterstitialAd(INTERESTITIAL_ID);

		// Register for ad events.
		admobInterstitialAd.AdLoaded += HandleInterstitialAdLoaded;
		admobInterstitialAd.AdFailedToLoad += HandleInterstitialAdFailedToLoad;
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		admobInterstitialAd.LoadAd(request);
	}
	public void HandleInterstitialAdLoaded(object sender, System.EventArgs args){
		AddLog ("Admob Interstitial HandleAdLoaded event received.");
	}
	
	
	public void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		AddLog("Admob Interstitial Failed to load: " + args.Message);
	}
	#endregion
	
	#region UnityAds
	private void InitUnityAds(){
		string UNITY_ID = "unexpected_platform";
		
		if (Application.platform == RuntimePlatform.Android) {
			UNITY_ID = Unity_Ads_Android_GAME_ID;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			UNITY_ID = Unity_Ads_iOS_GAME_ID;
		}
		
		if(Advertisement.isSupported){//if unity ads platform supported
			// The second argument turns off Unity Ads test mode.
			Advertisement.Initialize(UNITY_ID, false );
		}else{
			AddLog("Unity Ads Platform not supported");
		}
	}
	
	/// <summary>
	/// Ordinary fullscreen results are only logged; no event is raised.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Finished:
			AddLog("Unity Ad was successfully shown.");
			break;
		case ShowResult.Skipped:
			AddLog("Unity Ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			AddLog("Unity Ad failed to be shown.");
			break;
		}
	}
	
	
	/// <summary>
	/// Maps Finished to Completed, Skipped to Skipped and Failed to Failed. Unity Ads is the only
	/// network here that reports Skipped or Failed to subscribers.
	/// </summary>
	private void HandleRewardedVideoShowResult(ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Finished:
			AddLog("Unity Rewarded Video Ad was successfully shown.");
			if(onRewardedVideoAd != null){
				onRewardedVideoAd(AdStatus.Completed, "Unity Rewarded Video Ad was successfully Completed.");
			}
			break;
		case ShowResult.Skipped:
			AddLog ("Unity Rewarded Video Ad was skipped before reaching the end.");
			if (onRewardedVideoAd!=null) {
				onRewardedVideoAd(AdStatus.Skipped, "Unity Rewarded Video Ad was skipped before reaching the end.");
			}
			// The rewarded video displayed successfully but the user skipped before watching the whole video and will not be rewarded.
			break;
		case ShowResult.Failed:
			AddLog ("Unity Rewarded Video Ad failed to be shown.");
			if (onRewardedVideoAd!=null) {
				onRewardedVideoAd(AdStatus.Failed, "Unity Rewarded Video Ad failed to be shown.");
			}
			break;
		}
	}
	
	
	#endregion
}

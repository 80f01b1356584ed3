/*
 * Bridges the Chartboost SDK to the game. It caches and shows interstitials, rewarded videos and
 * the more-apps page at the default location, and passes SDK callbacks on as log lines and static
 * events. OnEnable attaches every handler to the SDK's static events and OnDisable detaches the
 * same set, so callbacks reach this component only while it is enabled. When a rewarded video
 * completes, the next one is requested first and then rewardedEvent is raised. Results of caching
 * the more-apps page come out as FailedCacheEvent_MoreGames or SucceededCacheEvent_MoreGames.
 * Awake keeps one instance across scenes and schedules the first rewarded-video cache one second
 * later.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using ChartboostSDK;

public class Chartboost_Manager : MonoBehaviour {

    public delegate void RewardedEvent();
    /// <summary>
    /// Raised with no arguments after a rewarded video completes; the SDK's reward amount and
    /// location are only logged, so subscribers receive neither.
    /// </summary>
    public static event RewardedEvent rewardedEvent;
    public delegate void CacheEvent();
    /// <summary>
    /// Raised when caching the more-apps page fails or succeeds. Both events are static, so
    /// subscribers stay attached across scenes until they remove themselves.
    /// </summary>
    public static event CacheEvent FailedCacheEvent_MoreGames;
    public static event CacheEvent SucceededCacheEvent_MoreGames;

    // The instance kept across scenes; only it subscribes to the SDK handlers.
    static Chartboost_Manager instance;

	#region Delegates
	/// <summary>
	/// Interstitial load failures and caches are only logged, to the Unity console and to
	/// CustomDebugLog with "ChartBoost" as the first argument; no event is raised for them.
	/// </summary>
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("taltenor didFailToLoadInterstitial: {0} at location: {1}", error, location));
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("taltenor didFailToLoadInterstitial: {0} at location: {1}", error, location));
	}

	void didCacheInterstitial(CBLocation location) {
		Debug.Log("taltenor didCacheInterstitial: " + location);
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("taltenor didCacheInterstitial: " + location));
	}

	/// <summary>
	/// A failed more-apps cache raises FailedCacheEvent_MoreGames; the null check lets it run when
	/// nobody has subscribed.
	/// </summary>
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("taltenor didFailToLoadMoreApps: {0} at location: {1}", error, location));
        if(FailedCacheEvent_MoreGames != null)
        {
            FailedCacheEvent_MoreGames();
        }
	}

	/// <summary>
	/// Mirrors the failure handler and raises SucceededCacheEvent_MoreGames once the page is
	/// cached.
	/// </summary>
	void didCacheMoreApps(CBLocation location) {
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("taltenor didCacheMoreApps: " + location));
        if(SucceededCacheEvent_MoreGames != null)
        {
            SucceededCacheEvent_MoreGames();
        }
	}

	void didCacheRewardedVideo(CBLocation location) {
		Debug.Log("didCacheRewardedVideo: " + location);
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("didCacheRewardedVideo: " + location));
	}

	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
        
        // Any error other than NoAdFound gets a second "Video Crashed" entry, which separates
        // those errors from the case where no ad was found.
        if (error != CBImpressionError.NoAdFound)
        {
            CustomDebugLog.AppendBuilder("ChartBoost", " Video Crashed " + error);
        }

    }

	void didCompleteRewardedVideo (CBLocation location, int reward) {
		Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        CustomDebugLog.AppendBuilder("ChartBoost", string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));

        // The next video is requested before subscribers are notified, so a new one is already
        // loading while the reward is handled. CacheRewardedVideo skips the request if a video is
        // already cached.
        CacheRewardedVideo();

        if(rewardedEvent != null)
        {
            rewardedEvent();
        }
	}

	void didDismissInterstitial(CBLocation location) {
		Debug.Log("taltenor didDismissInterstitial: " + location);
	}

	void didCloseInterstitial(CBLocation location) {
		Debug.Log("taltenor didCloseInterstitial: " + location);
	}

	void didClickInterstitial(CBLocation location) {
		Debug.Log("taltenor didClickInterstitial: " + location);
	}

	bool shouldDisplayInterstitial(CBLocation location) {
		Debug.Log("taltenor shouldDisplayInterstitial: " + location);
		// return true to allow caching or show the interstitial, false to prevent
		return true;
	}

	void didDisplayInterstitial(CBLocation location) {
		Debug.Log("taltenor didDisplayInterstitial: " + location);
	}

	void didDismissMoreApps(CBLocation location) {
		Debug.Log(string.Format("didDismissMoreApps at location: {0}", location));
	}

	void didCloseMoreApps(CBLocation location) {
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}

	void didClickMoreApps(CBLocation location) {
		Debug.Log(string.Format("didClickMoreApps at location: {0}", location));
	}

	bool shouldDisplayMoreApps(CBLocation location) {
		Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location));
		// return true to allow caching or show the more apps page, false to prevent
		return true;
	}

	void didDisplayMoreApps(CBLocation location) {
		Debug.Log("didDisplayMoreApps: " + location);
	}

	void didFailToRecordClick(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
	}

	// Rewarded Videos
	void didDismissRewardedVideo(CBLocation location) {
		Debug.Log("didDismissRewardedVideo: " + location);
	}

	void didCloseRewardedVideo(CBLocation location) {
		Debug.Log("didCloseRewardedVideo: " + location);
	}

	void didClickRewardedVideo(CBLocation location) {
		Debug.Log("didClickRewardedVideo: " + location);
	}

	bool shouldDisplayRewardedVideo(CBLocation location) {
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		// return true to allow caching or show the rewarded video, false to prevent
		return true;
	}

	void didDisplayRewardedVideo(CBLocation location) {
		Debug.Log("didDisplayRewardedVideo: " + location);
	}

	void didCacheInPlay(CBLocation location) {
		Debug.Log("didCacheInPlay called: " + location);
	}

	void didFailToLoadInPlay(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}

	void didPauseClickForConfirmation() {
		Debug.Log("didPauseClickForConfirmation called");
	}

	void willDisplayVideo(CBLocation location) {
		Debug.Log("willDisplayVideo: " + location);
	}

	#endregion
	// Use for caching the interstitial
	public void CacheIntersitial()
	{
        // Every cache, show and has call in this class uses CBLocation.Default, so all three ad
        // kinds are requested and checked at that single location.
        Chartboost.cacheInterstitial(CBLocation.Default);
	}

	// When you want to show interstitial use this function
	public void ShowInterstitial()
	{
		Chartboost.showInterstitial(CBLocation.Default);
	}

    /// <summary>
    /// Gives the same answer as Chartboost.hasInterstitial; unlike HasRewardedVideo, it does not
    /// start a cache when nothing is ready.
    /// </summary>
    public bool HasInterstitial()
    {
        if (!Chartboost.hasInterstitial(CBLocation.Default))
            return false;
        return true;
    }

    /// <summary>
    /// The check stops the SDK from being asked to cache again while a video is already cached.
    /// This method is called from the delayed Invoke in Awake, from HasRewardedVideo and from
    /// didCompleteRewardedVideo.
    /// </summary>
    public void CacheRewardedVideo()
    {
        if (!Chartboost.hasRewardedVideo(CBLocation.Default))
            Chartboost.cacheRewardedVideo(CBLocation.Default);
    }


    /// <summary>
    /// Shows the rewarded video
    /// </summary>
    public void ShowRewardedVideo()
	{
        // No availability check is made here; HasRewardedVideo is the check, and it also starts a
        // cache when nothing is ready.
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

	/// <summary>
	/// Checking also refills. On a miss it starts a cache and returns false. Example: the first
	/// call with nothing cached returns false and requests a video; after didCacheRewardedVideo has
	/// logged, the next call returns true.
	/// </summary>
	public bool HasRewardedVideo()
	{
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            return true;
        }
        else
        {
            CacheRewardedVideo();
            return false;
        }
    }

	/// <summary>
	/// The outcome arrives later through didCacheMoreApps or didFailToLoadMoreApps, which raise the
	/// matching static event.
	/// </summary>
	public void CacheMoreGames()
	{
		// Cache the More Apps
        Chartboost.cacheMoreApps(CBLocation.Default);
    }

    /// <summary>
    /// Shows more games and returns true if there is a more apps page to show or false if there is none
    /// </summary>
    /// <returns></returns>
    public bool ShowMoreGames()
	{
        bool canShow = false;
		if(Chartboost.hasMoreApps(CBLocation.Default))
		{
            Chartboost.showMoreApps(CBLocation.Default);
            canShow = true;
        }
        return canShow;
    }
    void Awake()
    {
        // Survives scene loads so the SDK handlers stay subscribed. The copy that a reloaded scene
        // brings is disabled before OnEnable, so each completed video raises rewardedEvent once.
        if (instance != null && instance != this)
        {
            enabled = false;
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // Invoke looks the method up by name, so renaming CacheRewardedVideo breaks this call
        // without a compile error. The call runs one second later, and only on the instance that
        // is kept.
        Invoke("CacheRewardedVideo", 1);
    }
    /// <summary>
    /// Every += here needs a matching -= in OnDisable. Without it, disabling and re-enabling would
    /// add the handler twice, doubling the logs and raising rewardedEvent twice per video.
    /// </summary>
    void OnEnable() {
		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;

		// Listen to all impression-related events
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;

		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;

		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;

		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
	}

	/// <summary>
	/// Removes exactly the set added in OnEnable, so the SDK's static events hold no reference to
	/// this component while it is disabled or after it is destroyed.
	/// </summary>
	void OnDisable() {
		// Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;

		// Remove event handlers
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;

		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;

		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;

		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
	}
}

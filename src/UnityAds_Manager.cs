/*
 * Shows Unity Ads rewarded videos from the "rewardedVideo" placement and turns a finished view
 * into the static rewardedEvent; skipped or failed views are only logged. Awake keeps the object
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds_Manager : MonoBehaviour {

    public delegate void RewardedEvent();
    public static event RewardedEvent rewardedEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }


    public void ShowRewardAds()
    {
        ShowOptions options = new ShowOptions
        {
            resultCallback = HandleShowResult
        };
        Advertisement.Show("rewardedVideo", options);

    }



    /// <summary>
    /// Only Finished raises rewardedEvent, and the null check keeps a finished view without
    /// subscribers from throwing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                
                CustomDebugLog.AppendBuilder("Unity", "Ad Finished");
                if(rewardedEvent != null )
                {
                    rewardedEvent();
                }
               
                break;
            case ShowResult.Skipped:
                
                CustomDebugLog.AppendBuilder("Unity", "Ad Skipped");
               
                break;
            case ShowResult.Failed:
                
                CustomDebugLog.AppendBuilder("Unity", "Ad Failed");
             
                break;
        }
    }

    /// <summary>
    /// Uses the same placement string as ShowRewardAds, so the two must stay in step.
    /// </summary>
    public bool HasRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
            return true;
        return false;
    }
}

/*
 * Shows a Unity Ads video and calls the reward callback passed to ShowAd only when the result is
 * Finished; any other result raises a notice. Init must run first, because it hooks the result
 * handler into the shared show options. Each ShowAd call replaces the stored callback.
 */
using System;

using UnityEngine;
using UnityEngine.Advertisements;

public class AdSystem : MonoBehaviour
{
    static ShowOptions unityAdsOption = new ShowOptions();
    static GiveReward RewardCallBack;

    public static void Init()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        unityAdsOption.resultCallback = OnAdsShowResultCallBack;
    }

    public static void ShowAd(GiveReward RewardCallBack_)
    {
        RewardCallBack = RewardCallBack_;

        if (Advertisement.isInitialized)
        {
            if (Advertisement.IsReady())
                Advertisement.Show(null, unityAdsOption);
            else
                UIManager.instance.Notice(20, string.Empty);
        }
        else
        {
            // Not initialized: initialization starts now and a network-failure notice is shown, so
            // no ad plays on this call.
            Init();
            UIManager.instance.Notice((int)NoticeEventType.Network_Fail, string.Empty);
        }
    }

    static void OnAdsShowResultCallBack(ShowResult result)
    {
        if (result == ShowResult.Finished)
            RewardCallBack();
        else
            UIManager.instance.Notice(21, string.Empty);
    }

    static Action<ShowResult> ez;
}

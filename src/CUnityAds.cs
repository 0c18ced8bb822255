/*
 * Connects the game to its ad service. Banner, interstitial and rewarded requests go through
 * ADHelper, while ShowAdWhenReady checks and shows the "Next" interstitial through Unity
 * Monetization directly. Each rewarded request records its purpose in adType, and
 * OnRewardedAdReceived uses that value to pay out extra gems, a continue, or the gold bonus. The
 * ADInterface callbacks re-cache interstitial and rewarded ads after SDK start-up, failures,
 * dismissals and closes.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class CUnityAds : MonoBehaviour, ADInterface
{
    /// <summary>
    /// Purpose of the pending rewarded ad: 1 gems, 2 continue, 3 gold, 0 nothing yet. It is not
    /// reset after a reward is paid, so it keeps the value of the last request.
    /// </summary>
    private int adType = 0;

    public CMainScene mpMainScene;
    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";

    private const string rewarded_video_id = "rewardedVideo";
    private const string GoldAD = "Gold";
    private const string continueAD = "continue";

    // 그대로 진행
    private const string interstitialAD = "Next";

    [HideInInspector]
    public int interstitial_Type;

    readonly bool mTestMode = false;

    public void Initialize()
    {
        ADHelper.Init(this);
    }

    // 인터스티셜광고 기존 방식
    public void ShowInterstitial()
    {
        ADHelper.ShowInterstitial("");
    }

    // 인터스티셜 광고
    public void ShowAd()
    {
        hideBanner();
        ShowAdWhenReady();
        Debug.Log("zenrovio->CUnityAds ShowAd");
    }

    public void ShowAdWhenReady()
    {
        // The game advances the same way whether or not an ad is ready, so a missing ad never
        // blocks play; only the ready path resets mADCount, saves, and hides the retry and next
        // buttons.
        if (Monetization.IsReady(interstitialAD))
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mADCount = 0;
            CPlayerDataMgr.GetInst().Player_Save();
            mpMainScene.mpMainUI.mpGameEndUI.mpReTrybtn.gameObject.SetActive(false);
            mpMainScene.mpMainUI.mpGameEndUI.mpNextbtn.gameObject.SetActive(false);

            switch (interstitial_Type)
            {
                case 0:
                    mpMainScene.mpMainUI.mpGameEndUI.Next();
                    break;
                case 1:
                    mpMainScene.mpMainUI.mpGameEndUI.ReTry();
                    break;
            }
            
            // Next or ReTry has already run before the ad is shown, so the game state changes
            // behind the ad.
            var ad = Monetization.GetPlacementContent(interstitialAD) as ShowAdPlacementContent;
            ad.Show();
        }
        else
        {
            // 광고 전환 fail 시 대응 처리
            // 다음 스테이지 진행, 다시 시도 처리
            switch (interstitial_Type)
            {
                case 0:
                    mpMainScene.mpMainUI.mpGameEndUI.Next();
                    break;
                case 1:
                    mpMainScene.mpMainUI.mpGameEndUI.ReTry();
                    break;
            }
        }
    }

    public void ShowRewardedAd()
    {
        ADHelper.ShowRewardedVideo("");
        adType = 1;
        Debug.Log("zenrovio->CUnityAds ShowRewardedAd");
    }

    public void ShowContinueAD()
    {
        ADHelper.ShowRewardedVideo("");
        adType = 2;
        Debug.Log("zenrovio->CUnityAds ShowContinueAD");
    }

    /// <summary>
    /// 배너 광고
    /// </summary>
    public void ShowBanner()
    {
        ADHelper.ShowBanner(false);
    }

    /// <summary>
    /// 배너 광고 숨김
    /// </summary>
    public void hideBanner()
    {
        ADHelper.HideBanner(false);
    }

    // 충전 화면에서 보상
    public void ShowGoldAD()
    {
        ADHelper.ShowRewardedVideo("");
        adType = 3;
        Debug.Log("zenrovio->CUnityAds ShowGoldAD");
    }

    private void RewardedAd_Result()
    {
        // Grants 10 gems and sets the gem-ad cooldown to 60, then saves before refreshing the box,
        // the gem count and the reward popup.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mGem = CPlayerDataMgr.GetInst().mPlayerSaveData.mGem + 10;
        CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool = 60;
        
        CPlayerDataMgr.GetInst().Player_Save();
        mpMainScene.mpMainUI.mpBottom.Box_Init();
        mpMainScene.mpMainUI.mpTopUI.SetCash();
        mpMainScene.mpMainUI.mpGetPopup.Open();
    }

    private void GoldAD_Result()
    {
        mpMainScene.mpMainUI.mpGameEndUI.Gold_Ad();
    }

    private void continueAD_Result()
    {
        mpMainScene.mpMainUI.mpGameEndUI.Game_Continue();
    }

    #region AD 인터페이스
    public void OnSdkInitialized(bool isSucc, string msg)
    {
        // Interstitial and rewarded ads are only cached after a successful start; on failure
        // nothing is preloaded.
        if (isSucc)
        {
            ADHelper.Cache("Interstitial");
            ADHelper.Cache("Rewarded");
        }
    }

    public void OnBannerAdLoaded(string adUnitId)
    {
    }

    public void OnBannerAdFailed(string adUnitId, string err)
    {
    }

    public void OnInterstitialLoaded(string adUnitId)
    {
    }

    public void OnInterstitialDisplayed(string adUnitId)
    {
    }

    public void OnInterstitialFailed(string adUnitId, string err)
    {
        // Requests a fresh interstitial so the next ShowInterstitial has one ready.
        ADHelper.Cache("Interstitial");
    }

    public void OnInterstitialFailedToDisplay(string adUnitId, string err)
    {
        ADHelper.Cache("Interstitial");
    }

    public void OnInterstitialDismissed(string adUnitId)
    {
        ADHelper.Cache("Interstitial");
    }

    public void OnRewardedAdLoaded(string adUnitId)
    {
    }

    public void OnRewardedAdDisplayed(string adUnitId)
    {
    }

    public void OnRewardedAdFailed(string adUnitId, string err)
    {
        ADHelper.Cache("Rewarded");
    }

    public void OnRewardedAdFailedToDisplay(string adUnitId, string err)
    {
        ADHelper.Cache("Rewarded");
    }

    /// <summary>
    /// Pays out according to adType; with 0 or any unknown value, no reward is given.
    /// </summary>
    public void OnRewardedAdReceived(string adUnitId)
    {
        if (adType == 1)
        {
            //원래 보상 지원
            RewardedAd_Result();
        }
        else if (adType == 2)
        {
            // continue 보상 지급
            continueAD_Result();
        }
        else if (adType == 3)
        {
            // 골드를 모두 받을 수 있게 보상 지급
            GoldAD_Result();
        }
    }

    public void OnRewardedAdClosed(string adUnitId)
    {
        // Requests a new rewarded ad once the current one closes.
        ADHelper.Cache("Rewarded");
    }

    public void OnRewardedAdComplete(string adUnitId)
    {
        ADHelper.Cache("Rewarded");
    }
    #endregion
}

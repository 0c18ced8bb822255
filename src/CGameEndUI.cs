/*
 * Drives the end-of-round screen: the countdown offer to continue, the results after a normal or
 * bonus stage, and the retry, next and gold-ad buttons. Start_Continue_Event pauses the game and
 * runs Continue_Event, a roughly three-second bar that calls OnClickbtn_Skip unless
 * OnClickbtn_Continue stops it first. Skip and Skip_Bonus stop the countdown, settle gold and save
 * player data. The retry, next and bonus-next button handlers only set interstitial_Type and call
 * ShowAd, while ReTry, Next and BonusNext do the resetting. co_Continue_Event is the single handle
 * that every method needing to stop the countdown uses.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CGameEndUI : MonoBehaviour
{
    public CMainUI mpMainUI;

    private readonly int mLimitAD = 7;

    public Text mpGold;
    public GameObject mpContinue;
    public Image mpContinueBar;
    /// <summary>
    /// Kept so that Start_Continue_Event, Skip, Skip_Bonus, TestMode, OnClickbtn_Continue and
    /// Game_Continue can stop the running countdown.
    /// </summary>
    public Coroutine co_Continue_Event;

    public Button mpReTrybtn;
    public Button mpNextbtn;
    public Button mpGoldAdBtn;
    public GameObject mpDec;
    public GameObject mpDec_Gold;

    public GameObject mpReward_Panel;
    public Text mpReward_Gold;
    public Text mpCompleted;

    public GameObject mpBonusClear;
    public Text mpBonusGem;
    public Button mpBonusNextbtn;

    public GameObject mpGacha;
    public Text mpGacha_Text;

    public GameObject mpBtn_Shared;

    /// <summary>
    /// Passes every Text under this object to LanguageHelper.AddonTMPUGUI, then hides the gacha
    /// prompt and the share button.
    /// </summary>
    public void Init()
    {
        List<Text> tTextComponents = UnityProxy.FindComponents<Text>(gameObject);

        LanguageHelper.AddonTMPUGUI(tTextComponents);

        mpGacha.SetActive(false);
        mpBtn_Shared.SetActive(false);
    }

    public void Gacha_On()
    {
        mpGacha.SetActive(true);
    }

    public void Gacha_Off()
    {
        mpGacha.SetActive(false);
    }

    public void GoldAd_On()
    {
        mpGoldAdBtn.gameObject.SetActive(true);
    }

    public void GoldAd_Off()
    {
        mpGoldAdBtn.gameObject.SetActive(false);
    }

    public void DecOn()
    {
        mpDec.SetActive(true);
    }

    public void DecOff()
    {
        mpDec.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        mpBtn_Shared.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the gold decoration further left as the number widens: 12345 puts it at x -180, 1500
    /// at -150 and 999 at -100. The "#,##0" format prints 12345 as "12,345" and 0 as "0".
    /// </summary>
    public void SetGoldText(int tGold)
    {
        if (tGold >= 10000)
        {
            mpDec_Gold.transform.localPosition = new Vector3(-180, 0, 0);
        }
        else if (tGold >= 1000)
        {
            mpDec_Gold.transform.localPosition = new Vector3(-150, 0, 0);
        }
        else
        {
            mpDec_Gold.transform.localPosition = new Vector3(-100, 0, 0);
        }
        mpGold.text = tGold.ToString("#,##0");
    }

    public void ContinueOn()
    {
        mpMainUI.mpMainScene.mpUnityAds.ShowBanner();
        mpContinue.SetActive(true);
    }

    public void ContinueOff()
    {
        mpMainUI.mpMainScene.mpUnityAds.hideBanner();
        mpContinue.SetActive(false);
    }

    public void Start_Continue_Event()
    {
        mpMainUI.mpInGame.mIsGamePause = true;
        // Stopping any earlier countdown before starting a new one keeps a single timer driving
        // the bar.
        if (co_Continue_Event == null)
        {
            co_Continue_Event = StartCoroutine(Continue_Event());
        }
        else
        {
            StopCoroutine(co_Continue_Event);
            co_Continue_Event = null;
            co_Continue_Event = StartCoroutine(Continue_Event());
        }
    }

    /// <summary>
    /// Ad reward path: passes mGold_Score to SetCoin, refreshes the gacha prompt, then animates the
    /// reward from the score up to twice the score, so 150 counts up to 300.
    /// </summary>
    public void Gold_Ad()
    {
        GoldAd_Off();
        CPlayerDataMgr.GetInst().SetCoin((int)mpMainUI.mpInGame.mGold_Score);

        Gacha_Chk();

        StartCoroutine(Gold_Count((int)mpMainUI.mpInGame.mGold_Score * 2, (int)mpMainUI.mpInGame.mGold_Score));
        CPlayerDataMgr.GetInst().Player_Save();
        mpMainUI.mpBottom.Box_Init();
    }
    public void OnClickbtn_Gold_Ad()
    {
        mpMainUI.mpMainScene.mpUnityAds.ShowGoldAD();
    }

    /// <summary>
    /// Counts the reward text from current to target in about 0.5 s by adding a fixed per-second
    /// speed each frame; 150 to 300 gives 300 per second. When both are equal the loop is skipped.
    /// The value is then set exactly to target and held for 1 s, after which the panel hides and
    /// SetGoldText shows the target.
    /// </summary>
    IEnumerator Gold_Count(int target, int current)
    {
        float end = target;
        float current2 = current;
        float offset = end - current2;

        Sequence s = DOTween.Sequence();
        // Scales the label up to 2; it is set back to 1 after the panel hides.
        s.Append(mpReward_Gold.transform.DOScale(2, 0.5f));
        mpReward_Panel.SetActive(true);
        float duration = 0.5f;
        float speed = offset / duration;

        while (current2 < end)
        {
            current2 += speed * Time.deltaTime;
            mpReward_Gold.text = ((long)current2).ToString("#,###");
            yield return null;
        }
        current2 = end;
        mpReward_Gold.text = ((long)current2).ToString("#,###");

        yield return new WaitForSeconds(1);
        mpReward_Panel.SetActive(false);

        SetGoldText((int)current2);
        mpReward_Gold.transform.localScale = new Vector3(1, 1, 1);
        mpMainUI.mpTopUI.SetCoin();
    }

    public IEnumerator Continue_Event()
    {

        // Hides the clear, bonus, next and retry UI, so only the continue offer is visible.
        mpBonusClear.SetActive(false);
        mpMainUI.mpTopUI.mpBonusStageGem.gameObject.SetActive(false);
        mpBonusNextbtn.gameObject.SetActive(false);
        mpMainUI.mpTopUI.mpObjClear.SetActive(false);
        mpNextbtn.interactable = false;
        mpNextbtn.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpDec.SetActive(false);
        mpMainUI.mpGameEndUI.mpReTrybtn.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpGoldAdBtn.gameObject.SetActive(false);
        float timer = 0;

        Open();
        ContinueOn();
        // Adds 0.05 after each 0.05 s wait, so the bar fills from 0 to 1 in about 3 seconds
        // (around 60 steps) before the round is ended as skipped.
        while (timer <= 3)
        {
            timer += 0.05f;

            mpContinueBar.fillAmount = timer / 3;

            yield return new WaitForSeconds(0.05f);
        }
        OnClickbtn_Skip();
    }

    public void OnClickbtn_Continue()
    {

        // Stopping the countdown keeps it from skipping while the continue ad plays; the ball's
        // angle, angle speed and speed history are reset before the ad.
        if (co_Continue_Event != null)
        {
            StopCoroutine(co_Continue_Event);
        }

        mpMainUI.mpMainScene.mpInGame.currentAngle = 0;
        mpMainUI.mpMainScene.mpInGame.currentAngleSpeed = 0;
        mpMainUI.mpMainScene.mpInGame.speedHistory.Clear();
        mpMainUI.mpMainScene.mpUnityAds.ShowContinueAD();

    }

    /// <summary>
    /// Shows the gacha prompt, with string 4039 in the saved language, only when saved gold is at
    /// least the Price of box entry 2002.
    /// </summary>
    public void Gacha_Chk()
    {
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGold >= (int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"])
        {
            mpGacha_Text.text = CTable_LoadMgr.GetInst().mpStringDic[4039][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
            Gacha_On();
        }
        else
        {
            Gacha_Off();
        }
    }
    /// <summary>
    /// Ends a normal round: the continue offer closes, the retry and gold-ad buttons appear, and
    /// then stats are settled and saved.
    /// </summary>
    public void Skip()
    {
        mpBtn_Shared.gameObject.SetActive(false);
        mpMainUI.mpInGame.mIsGamePause = true;
        if (co_Continue_Event != null)
        {
            StopCoroutine(co_Continue_Event);
        }
        ContinueOff();
        ReTryBtnOn();
        GoldAd_On();
        mpBonusClear.SetActive(false);
        mpMainUI.mpTopUI.mpBonusStageGem.gameObject.SetActive(false);
        mpBonusNextbtn.gameObject.SetActive(false);

        // Counts consecutive ends on one stage: the same stage increments mCount, and a different
        // stage restarts it at 1, so ending stage 5 twice gives mCount 2.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mStage == CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage)
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mCount++;
        }
        else
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mStage = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage;
            CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mCount = 1;
        }

        // The best combo is updated before mTotalCombo adds this combo and before ComBo_Init runs.
        if (mpMainUI.mpInGame.mBestCombo < mpMainUI.mpInGame.mCombo)
        {
            mpMainUI.mpInGame.mBestCombo = mpMainUI.mpInGame.mCombo;
        }
        mpMainUI.mpInGame.mTotalCombo += mpMainUI.mpInGame.mCombo;

        mpMainUI.mpInGame.mpBall.mpChar_Fx.SetActive(false);

        // The new record badge follows the result of SetBestScore.
        if (mpMainUI.mpInGame.SetBestScore())
        {
            mpMainUI.mpTopUI.mpNew_Record.SetActive(true);
        }
        else
        {
            if (mpMainUI.mpTopUI.mpNew_Record.activeInHierarchy)
                mpMainUI.mpTopUI.mpNew_Record.SetActive(false);
        }

        mpMainUI.mpTopUI.Score_On();
        mpMainUI.mpInGame.Score_calculate(true);

        mpMainUI.mpInGame.ComBo_Init();
        Completed_On();
        mpMainUI.mpTopUI.ComboBar_Off();
        mpMainUI.mpTopUI.mpPFCombo.Close();
        // Gold is handed to SetCoin only after Score_calculate has run.
        CPlayerDataMgr.GetInst().SetCoin((int)mpMainUI.mpInGame.mGold_Score);
        mpMainUI.mpTopUI.SetCoin();
        Gacha_Chk();
        CPlayerDataMgr.GetInst().Player_Save();
        mpMainUI.mpBottom.Box_Init();
    }

    /// <summary>
    /// Bonus-stage end: hides the normal retry, decoration and gold-ad UI and shows the bonus
    /// result instead.
    /// </summary>
    public void Skip_Bonus()
    {
        mpBtn_Shared.gameObject.SetActive(false);
        mpMainUI.mpInGame.mIsGamePause = true;
        if (co_Continue_Event != null)
        {
            StopCoroutine(co_Continue_Event);
        }
        ContinueOff();

        mpDec.SetActive(false);
        mpReTrybtn.gameObject.SetActive(false);
        mpGoldAdBtn.gameObject.SetActive(false);

        BonusEnd();

        // Moves the next bonus event stage 10 stages ahead.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mStageClearEventData.mNextEvent_Stage += 10;

        mpMainUI.mpInGame.mpBall.mpChar_Fx.SetActive(false);

        Gacha_Chk();
        CPlayerDataMgr.GetInst().Player_Save();
        mpMainUI.mpBottom.Box_Init();
    }
    public void OnClickbtn_Skip()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);

        if (mpMainUI.mpInGame.mIsBonusStage)
        {
            Skip_Bonus();
        }
        else
        {

            Skip();
        }



    }

    /// <summary>
    /// Order matters here: the bonus amount is displayed and added to saved mGold before mBonusGold
    /// is zeroed, and the top counter then shows zero.
    /// </summary>
    public void BonusEnd()
    {
        Open();
        mpMainUI.mpTopUI.mpBonusStageGem.gameObject.SetActive(false);
        mpBonusNextbtn.gameObject.SetActive(true);

        mpBonusClear.SetActive(true);
        mpBonusGem.text = mpMainUI.mpInGame.mBonusGold.ToString();
        CPlayerDataMgr.GetInst().mPlayerSaveData.mGold += mpMainUI.mpInGame.mBonusGold;
        mpMainUI.mpInGame.mBonusGold = 0;
        mpMainUI.mpTopUI.mpBonusStageGem.text = mpMainUI.mpTopUI.mpMainUI.mpInGame.mBonusGold.ToString();
        mpMainUI.mpTopUI.SetCoin();

    }

    public void BonusNext()
    {
        // Clears mIsContinue before mpInGame.Init so the next stage starts fresh.
        mpMainUI.mpInGame.mIsContinue = false;
        mpBonusNextbtn.gameObject.SetActive(false);
        mpMainUI.mpInGame.Init();
        mpMainUI.mpTopUI.Score_On();
        mpMainUI.mpTopUI.TopItemGroup_On();
        mpMainUI.mpTopUI.Clear_Off();
        mpBonusClear.SetActive(false);
        mpMainUI.mpInGame.mBonusGold = 0;
        mpMainUI.mpBottom.Open();
        mpMainUI.mpTopUI.mpMenu.SetActive(true);

        mpMainUI.mpTest.Clear_Close();
        Close();
    }

    /// <summary>
    /// Only plays the sound and requests an ad with interstitial_Type 0; retry uses type 1.
    /// </summary>
    public void OnClickbtn_BonusNext()
    {
        mpBonusClear.SetActive(false);
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpMainUI.mpMainScene.mpUnityAds.interstitial_Type = 0;
        mpMainUI.mpMainScene.mpUnityAds.ShowAd();
    }

    /// <summary>
    /// Ends the round without retry buttons: shows score and total combo in the top UI, then resets
    /// the score.
    /// </summary>
    public void TestMode()
    {
        mpMainUI.mpInGame.mIsGamePause = true;
        if (co_Continue_Event != null)
        {
            StopCoroutine(co_Continue_Event);
        }
        ContinueOff();
        DecOn();

        mpMainUI.mpTopUI.Score_On();
        mpMainUI.mpInGame.mTotalCombo += mpMainUI.mpInGame.mCombo;

        mpMainUI.mpInGame.Score_calculate(true);

        mpMainUI.mpTopUI.mpStageCombo.text = "连跳 : " + mpMainUI.mpInGame.mTotalCombo;
        mpMainUI.mpTopUI.mpPFCombo.Close();
        mpMainUI.mpInGame.Score_Init();
    }

    /// <summary>
    /// Resumes play after a continue: stops the countdown, clears the combo and record badge, sets
    /// mIsContinue, unpauses and resets the ball before hiding this screen.
    /// </summary>
    public void Game_Continue()
    {
        if (co_Continue_Event != null)
        {
            StopCoroutine(co_Continue_Event);
        }
        mpMainUI.mpTopUI.mpNew_Record.SetActive(false);
        mpMainUI.mpInGame.ComBo_Init();
        ContinueOff();
        mpMainUI.mpTopUI.BonusStageUI();


        mpMainUI.mpInGame.mIsContinue = true;

        mpMainUI.mpInGame.mIsGameStart = true;
        mpMainUI.mpInGame.mIsGamePause = false;
        mpMainUI.mpTopUI.mpPFCombo.Close();
        mpMainUI.mpInGame.mpBall.Init();


        Close();

    }

    public void ReTryBtnOn()
    {
        // Showing the retry button also requests an interstitial and a banner.
        mpMainUI.mpMainScene.mpUnityAds.ShowInterstitial();
        mpMainUI.mpMainScene.mpUnityAds.ShowBanner();
        Open();
        DecOn();
        mpReTrybtn.gameObject.SetActive(true);
    }

    public void ReTryBtnOff()
    {
        Close();
        DecOff();
        mpReTrybtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the stage by resetting score, combo bar, game state, items and bottom bar;
    /// mIsGameStart is cleared before mpInGame.Init.
    /// </summary>
    public void ReTry()
    {
        mpMainUI.mpInGame.Score_Init();
        mpMainUI.mpTopUI.mpScore.text = mpMainUI.mpInGame.mScore.ToString();
        ReTryBtnOff();
        GoldAd_Off();
        Completed_Off();

        mpMainUI.mpTopUI.ComboBar_On();
        mpMainUI.mpTopUI.mpPFCombo.Close();
        mpMainUI.mpInGame.mIsGameStart = false;
        mpMainUI.mpInGame.Init();
        mpMainUI.mpInGame.Item_Init();
        mpMainUI.mpBottom.Init();
        mpMainUI.mpBottom.Open();
        mpMainUI.mpTopUI.mpMenu.SetActive(true);

        mpMainUI.mpTest.Clear_Close();
    }
    public void OnClickbtn_ReTry()
    {
        mpMainUI.mpMainScene.mpUnityAds.interstitial_Type = 1;
        mpMainUI.mpMainScene.mpUnityAds.ShowAd();
    }

    public void NextbtnOn()
    {
        // Showing the next button also requests an interstitial and a banner and makes the button
        // interactable.
        mpMainUI.mpMainScene.mpUnityAds.ShowInterstitial();
        mpMainUI.mpMainScene.mpUnityAds.ShowBanner();
        Open();
        mpNextbtn.interactable = true;
        mpNextbtn.gameObject.SetActive(true);
    }
    public void NextbtnOff()
    {
        Close();
        mpNextbtn.interactable = false;
        mpNextbtn.gameObject.SetActive(false);
    }

    public void Next()
    {
        NextbtnOff();
        mpMainUI.mpTopUI.Score_On();
        mpMainUI.mpTopUI.TopItemGroup_On();
        mpMainUI.mpTopUI.Clear_Off();
        mpMainUI.mpInGame.Init();
        mpMainUI.mpBottom.Open();
        mpMainUI.mpTopUI.mpMenu.SetActive(true);

        mpMainUI.mpTest.Clear_Close();
    }

    public void Onclickbtn_Next()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpMainUI.mpMainScene.mpUnityAds.interstitial_Type = 0;
        mpMainUI.mpMainScene.mpUnityAds.ShowAd();
    }

    public void Completed_On()
    {
        mpCompleted.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        // Progress is measured over 29 steps: mCurrentIndex 13 gives 14/29*100 = 48.27, truncated
        // to 48, and index 28 gives 100.
        mpCompleted.text = "完成进度：" + (int)((mpMainUI.mpInGame.mCurrentIndex + 1) / 29.0f * 100.0f) + "%";
        mpCompleted.gameObject.SetActive(true);

        // Pops the label from 0.7 up to 1.2 over 0.2 s, then settles it at 1.0 over 0.05 s.
        Sequence s = DOTween.Sequence();
        s.Append(mpCompleted.gameObject.transform.DOScale(1.2f, 0.2f));
        s.Append(mpCompleted.gameObject.transform.DOScale(1.0f, 0.05f));
    }

    public void Completed_Off()
    {
        mpCompleted.gameObject.SetActive(false);
    }

    public void OnClickbtn_Shared()
    {
        mpMainUI.StartShare(mpBtn_Shared);
    }

    public void OnClickbtn_GaCha()
    {
        // Hands off to the bottom bar's gold box handler.
        mpMainUI.mpBottom.OnClickbtn_GoldBox();
    }
}

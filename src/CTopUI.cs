/*
 * Drives the in-game top bar: stage labels and progress bar, coin, gem and shield counts, score
 * and best score, the combo and fever bars, fever-level effects, the stage-clear banner, and the
 * bonus-stage gem counter. Most setters pull their values from CPlayerDataMgr's save data or from
 * mpMainUI.mpInGame, so each must be called again after that state changes. Create must run before
 * the fever effect methods, since it instantiates the effect objects they toggle. Clear_On and
 * Clear_Off share one DOTween sequence through mySequence. The prev/next stage buttons change the
 * saved current stage and then reinitialise the game through mpInGame.Init.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CTopUI : MonoBehaviour
{
    // 헤더 1
    public CMainUI mpMainUI;
    public Text mpPrevStage;
    public Text mpNextStage;
    public Text mpCurrentStage;

    // 헤더 2
    public GameObject mpObj_Coin;
    public GameObject mpObj_Cash;
    public GameObject mpObj_Shield;
    public Text mpCoin;
    public Text mpCash;
    public Text mpShield;

    // 헤더 3
    public Text mpScore;
    public Text mpBestScore;
    public Text mpBestCombo;

    // Booster
    public GameObject mpBooster;
    public Image mpBox;
    public Image mpBoosterImg;

    // Stage
    public GameObject mpStage;
    public Image mpStageBar;

    // TestGold
    public Text mpTestGold;

    // 콤보
    public Text mpStageCombo;
    public CPFCombo mpPFCombo;

    // 일반 모드 피버 UI
    public Text mpFeverLv;
    public GameObject mpFeverLv_fx;
    public GameObject mpFeverLvUp_fx;
    // 일반 모드 피버바
    public GameObject mpFeverBar;
    public Image mpFeverBar2;
    
    public GameObject mpObjClear;
    public Text mpClearLevel;

    // 보너스 스테이지
    public Text mpBonusStageGem;

    // 기록경신 UI
    public GameObject mpNew_Record;
    public GameObject mpMenu;

    /// <summary>
    /// Dumps this object's hierarchy to the log, then prepares fonts and the two fever effects; the
    /// effects are only instantiated when not already assigned, so repeated calls reuse them.
    /// </summary>
    public void Create()
    {
        Debug.Log("==========================CTopUI ================================");
        UnityProxy.DumpTree(gameObject);
        Debug.Log("==========================CTopUI ================================");

        // 폰트 변경
        List<Text> _tmpUGUIs = UnityProxy.FindComponents<Text>(gameObject);
        LanguageHelper.AddonTMPUGUI(_tmpUGUIs);

        // Each effect is switched off straight after instantiation and placed at the local origin
        // of the fever-level text, so it stays hidden and centred on that label until FeverLv_fxOn
        // or FeverLvUp_fxOn shows it.
        if (mpMainUI.mpTopUI.mpFeverLv_fx == null)
        {
            mpFeverLv_fx = Instantiate(CPfMgr.GetInst().mpfeverLevel_Fx);
            FeverLv_fxOff();
            mpFeverLv_fx.transform.SetParent(mpMainUI.mpTopUI.mpFeverLv.transform);
            mpFeverLv_fx.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (mpFeverLvUp_fx == null)
        {
            mpFeverLvUp_fx = Instantiate(CPfMgr.GetInst().mpfeverLevelUp_Fx);
            FeverLvUp_fxOff();
            mpFeverLvUp_fx.transform.SetParent(mpFeverLv.transform);
            mpFeverLvUp_fx.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Coroutine that hides the game-end buttons, shows the clear banner with a looping wobble,
    /// then reveals the next button; it must be started with StartCoroutine.
    /// </summary>
    public IEnumerator Clear_On()
    {
        mpMainUI.mpGameEndUI.mpBonusClear.SetActive(false);
        mpBonusStageGem.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpBonusNextbtn.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpDec.SetActive(false);
        mpMainUI.mpGameEndUI.mpContinue.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpReTrybtn.gameObject.SetActive(false);
        mpMainUI.mpGameEndUI.mpGoldAdBtn.gameObject.SetActive(false);

        mpClearLevel.transform.localScale = new Vector3(1, 1, 1);
        // The banner starts tilted +10 degrees so the first tween, which rotates to -10, swings it
        // across.
        mpClearLevel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10));
        
        if (mpMainUI.mpInGame.mIsBonusStage == true)
        {
            mpClearLevel.text = "奖励：";
        }
        else
        {
            // Shows the saved current stage minus one, e.g. a saved stage of 5 displays "4".
            mpClearLevel.text = (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage - 1).ToString();
        }
        // Realtime waits are unaffected by Time.timeScale, so the banner still appears while the
        // game is paused.
        yield return new WaitForSecondsRealtime(0.2f);

        mpObjClear.SetActive(true);

        // One cycle lasts 2 seconds: a 0.5 s swing to -10 degrees, during which the label scales
        // to 1.2 and back to 1 in two 0.25 s steps, then the same swing back to +10.
        mySequence = DOTween.Sequence();
        mySequence
            .Append(mpClearLevel.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.5f))
            .Join(mpClearLevel.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f))
            .Append(mpClearLevel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f))

            .Append(mpClearLevel.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.5f))
            .Join(mpClearLevel.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f))
            .Append(mpClearLevel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f))
            
            .OnComplete(() =>
                                 {
                                     // Restarting on completion makes the wobble loop until
                                     // Clear_Off kills the sequence.
                                     mySequence.Restart();
                                 });
        yield return new WaitForSecondsRealtime(0.2f);

        // The regular next button is only shown when the bonus next button is not already visible,
        // so the two never appear together.
        if (mpMainUI.mpGameEndUI.mpBonusNextbtn.gameObject.activeInHierarchy == false)
        {
            mpMainUI.mpGameEndUI.NextbtnOn();
        }
    }

    /// <summary>
    /// Holds the banner sequence created in Clear_On so that Clear_Off can stop it.
    /// </summary>
    Sequence mySequence;
    /// <summary>
    /// Kills the looping banner tween before hiding the banner, so the sequence does not keep
    /// restarting while hidden.
    /// </summary>
    public void Clear_Off()
    {
        mySequence.Kill();
        mpObjClear.SetActive(false);
    }

    // TopUI_ItemGroup
    public void TopItemGroup_On()
    {
        mpObj_Coin.SetActive(true);
        mpObj_Cash.SetActive(true);
        mpObj_Shield.SetActive(true);
        mpPFCombo.gameObject.SetActive(true);
        mpStage.gameObject.SetActive(true);
        mpScore.gameObject.SetActive(true);
        mpMenu.SetActive(true);

        // Fever-bar visibility follows the item group through ComboBar_On and ComboBar_Off.
        ComboBar_On();
    }
    public void TopItemGroup_Off()
    {
        mpObj_Coin.SetActive(false);
        mpObj_Cash.SetActive(false);
        mpObj_Shield.SetActive(false);
        mpPFCombo.gameObject.SetActive(false);
        mpStage.gameObject.SetActive(false);
        mpScore.gameObject.SetActive(false);
        mpMenu.SetActive(false);

        ComboBar_Off();
    }

    // 콤보 이펙트
    public void Combo_FxOn()
    {
        // Every call spawns a fresh effect under the combo display, and each copy destroys itself
        // after 1 second, so rapid combos can overlap.
        GameObject _tmpParent = Instantiate(CPfMgr.GetInst().mpCombo_Fx);
        _tmpParent.transform.SetParent(mpPFCombo.transform);
        _tmpParent.transform.localPosition = new Vector3(0, 0, 0);
        Destroy(_tmpParent, 1.0f);
    }

    public void Combo_FxOff()
    {
        
    }

    // 일반모드 레벨 UP 이펙트
    public void FeverLvUp_fxOn()
    {
        // The active check stops a second Invoke from being queued while the effect is already
        // showing. Invoke looks the method up by its name string, so renaming FeverLvUp_fxOff
        // breaks the hide.
        if(!mpFeverLvUp_fx.activeInHierarchy)
        {
            mpFeverLvUp_fx.SetActive(true);
            Invoke("FeverLvUp_fxOff", 1.0f);
        }
    }
    public void FeverLvUp_fxOff()
    {
        mpFeverLvUp_fx.SetActive(false);
    }

    // 일반모드 레벨 활성화 이펙트
    public void FeverLv_fxOn()
    {
        mpFeverLv_fx.SetActive(true);
        // Unlike the level-up effect there is no guard here, so each call queues another hide 0.5
        // s later.
        Invoke("FeverLv_fxOff", 0.5f);
    }
    public void FeverLv_fxOff()
    {
        mpFeverLv_fx.SetActive(false);
    }

    // 일반모드 현재 레벨
    public void SetFeverLv_text()
    {
        // Fever level 3 is shown as "MAX"; any other value is printed as its number.
        if (mpMainUI.mpInGame.mFever_Level == 3)
        {
            mpFeverLv.text = "MAX";
        }
        else
        {
            mpFeverLv.text = mpMainUI.mpInGame.mFever_Level.ToString();
        }
    }

    // 최대 연속성공횟수
    public void BestCombo_On()
    {
        mpBestCombo.gameObject.SetActive(true);
    }

    public void BestCombo_Off()
    {
        mpBestCombo.gameObject.SetActive(false);
    }

    // 점수 출력
    public void Score_On()
    {
        // During a bonus stage the score stays hidden. The best score is hidden in both cases, and
        // Score_Off swaps the two back.
        if (mpMainUI.mpInGame.mIsBonusStage == false)
        {
            mpScore.gameObject.SetActive(true);
        }
        mpBestScore.gameObject.SetActive(false);
    }

    public void Score_Off()
    {
        mpScore.gameObject.SetActive(false);
        mpBestScore.gameObject.SetActive(true);
    }

    // 최대점수
    public void SetBest()
    {
        // "#,##0" adds thousands separators and no decimals, e.g. 1234567 becomes "1,234,567".
        mpBestScore.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mBestScore.ToString("#,##0");
    }

    // 스테이지바
    public void SetStageBar()
    {
        // Progress is (index + 1) / 29, e.g. index 0 gives about 0.034 and index 28 gives 1.0;
        // Image.fillAmount clamps anything higher to 1.
        mpStageBar.fillAmount = (mpMainUI.mpInGame.mCurrentIndex + 1) / 29.0f;
    }

    public void StageBarInit()
    {
        mpStageBar.fillAmount = 0.0f;
    }

    // 소지 골드
    public void SetCoin()
    {
        mpCoin.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mGold.ToString("#,##0");
    }

    // 소지 젬
    public void SetCash()
    {
        mpCash.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mGem.ToString("#,##0");
    }


    // 소지 방어막
    public void SetShield()
    {
        mpShield.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mItemData.mShield.ToString("#,##0");
    }

    // 부스터
    public void SetBooster()
    {
        if (mpMainUI.mpInGame.misItemActive.mBooster == true)
        {
            mpBooster.SetActive(true);
        }
        else
        {
            mpBooster.SetActive(false);
        }
    }

    // 설정 Btn
    public void OnClickbtn_Setting()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpMainUI.mpPopup.Popup_Open(1);
        mpMainUI.mpPopup.mpBackGround[0].SetActive(true);
    }

    public void ShowLeaderboardUI()
	{
		// Signs in first when needed; if sign-in fails, no leaderboard is shown.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
			});
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}

    // 보너스 스테이지 UI
    public void BonusStageUI()
    {
        if (mpMainUI.mpInGame.mIsBonusStage == true)
        {
            mpBestScore.gameObject.SetActive(false);
            mpFeverBar.SetActive(false);
            mpScore.gameObject.SetActive(false);
            mpBonusStageGem.gameObject.SetActive(true);
            mpPFCombo.gameObject.SetActive(false);            
        }
        else
        {
            mpFeverBar.SetActive(true);
            if(mpMainUI.mpInGame.mIsGameStart == true)
            {
                mpScore.gameObject.SetActive(true);
            }
            else
            {
                mpScore.gameObject.SetActive(false);
            }            
            mpBonusStageGem.gameObject.SetActive(false);
            mpMainUI.mpGameEndUI.mpBonusClear.SetActive(false);         
        }
    }

    // 보너스 스테이지 체험중 획득한 젬
    public void SetBonusStageGold()
    {
        mpBonusStageGem.text = mpMainUI.mpInGame.mBonusGold.ToString();
    }

    // 스테이지 정보
    public void SetStageInfo()
    {
        if (mpMainUI.mpInGame.mIsBonusStage == true)
        {
            mpNextStage.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage.ToString();
            mpCurrentStage.text = "B";
        }
        else
        {
            // Both branches give the same labels, e.g. a saved stage of 7 shows "7" as current and
            // "8" as next.
            if(CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage == 1)
            {
                mpCurrentStage.text = "1";
                mpNextStage.text = (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1).ToString();
            }
            else
            {
                mpNextStage.text = (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1).ToString();
                mpCurrentStage.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage.ToString();
            }
        }
    }

    // 이전 스테이지
    public void OnClickbtn_PrevStage()
    {
        // Moves back only when the stage is above 0 and StageChk accepts the lower stage; Init
        // then rebuilds the game for the new stage.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage > 0 && mpMainUI.mpInGame.StageChk(CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage - 1) == true)
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage--;
            mpMainUI.mpInGame.Init();
        }
    }

    // 다음 스테이지
    public void OnClickbtn_NextStage()
    {
        // Moves forward only up to mMaxStage and only when StageChk accepts the next stage.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1 <= CPlayerDataMgr.GetInst().mPlayerSaveData.mMaxStage && mpMainUI.mpInGame.StageChk(CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1) == true)
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage++;
            mpMainUI.mpInGame.Init();
        }   
    }

    // 일반 콤보바
    public void ComboBar_On()
    {        
        mpFeverBar.SetActive(true);
    }

    public void ComboBar_Off()
    {
        mpFeverBar.SetActive(false);
    }

    // 일반 콤보바 수치 변화
    public void SetComboBar()
    {
        // The cast forces float division, e.g. 3 combos out of a fever count of 10 fills 0.3; a
        // zero fever count gives Infinity or NaN rather than an exception.
        mpFeverBar2.fillAmount = (float)CPlayerDataMgr.GetInst().mComboCount / mpMainUI.mpInGame.mFever_count;
    }
}

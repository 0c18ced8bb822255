/*
 * Drives the main screen's bottom button bar: it starts games, opens shop, gacha and box popups,
 * toggles booster and shield items and the character panel, and counts down the rewarded-ad
 * cooldown. Create must run first, because it registers the bar with the cooldown ticker that
 * calls OnUpdate and it sets the starting button layout. Game state lives on the shared main UI
 * and in the player save data. Methods here write those fields and refresh labels to match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CBottomUI : MonoBehaviour, IUpdateable
	{
	public CMainUI mpMainUI;
	public Text mpBoosterbtn_text;
	public Text mpShieldbtn_text;
	public Button[] mpBottomBtn;
	public Text                     mpGemAd_Time;
	public Image                    mpGemAd_Cool;
	public GameObject[] mpNotice;
	public Button mpGemBox;
	public Button mpGoldBox;
		

	public void Create()
	{
		// Registering makes the cooldown ticker call OnUpdate; without it the ad cooldown never
		// counts down.
		this.mpMainUI.mpMainScene.mpCooltime.RegisterUpdateable(this);
		Initialize();

		for (int i = 0; i < 2; ++i)
		{
			this.SetItem_init(i);
		}
		this.Box_Init();
		Characters_Notice();
		// Buttons 1, 2 and 4 are hidden, and button 0 takes button 4's position so the remaining
		// bar fills that slot.
		this.mpBottomBtn[1].gameObject.SetActive(false);
		this.mpBottomBtn[2].gameObject.SetActive(false);
		this.mpBottomBtn[0].transform.localPosition = this.mpBottomBtn[4].transform.localPosition;
		this.mpBottomBtn[4].gameObject.SetActive(false);


	}

	/// <summary>
	/// Disables every button except tIndex; Btn_Open re-enables the same set, so pairing them with
	/// the same index restores the bar.
	/// </summary>
	public void Btn_Close(int tIndex)
	{
		for (int i = 0; i < mpBottomBtn.Length; ++i)
		{
			if (tIndex != i)
			{
				mpBottomBtn[i].interactable = false;
			}
		}
	}
	public void Btn_Open(int tIndex)
	{
		for (int i = 0; i < mpBottomBtn.Length; ++i)
		{
			if (tIndex != i)
			{
				mpBottomBtn[i].interactable = true;
			}
		}
	}	

	public void OnClickbtn_GameStart()
	{
		this.mpMainUI.mpInGame.GameStart(this.mpMainUI.mpInGame.mIsGameStart);
	}
		
	/// <summary>
	/// Puts the game into the running, unpaused state and hides the character panel, tutorial
	/// effect, top menu and this bar; the title is closed only when one is present.
	/// </summary>
	public void GameStart_Close_UI()
	{
		this.mpMainUI.mpInGame.mIsGameStart = true;
		this.mpMainUI.mpInGame.mIsGamePause = false;
		this.mpMainUI.mpMiddleUI.mpCharSelect.gameObject.SetActive(false);
		this.mpMainUI.mpGameEndUI.GoldAd_Off();
		this.mpMainUI.mpInGame.fx_tutorial.SetActive(false);
		if (this.mpMainUI.mpGameTitle != null)
			this.mpMainUI.mpGameTitle.CloseTrigger();
		this.mpMainUI.mpTopUI.mpMenu.SetActive(false);
		this.Close();
	}

	public void OnClickbtn_Shop()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		this.mpMainUI.mpPopup.Popup_Open(0);
		this.mpMainUI.mpPopup.mpBackGround[0].SetActive(true);
	}

	public void OnClickbtn_Characters()
	{
		// Toggles on whether the character panel is showing. Closing unpauses and re-enables the
		// bar and both boxes. Opening pauses and locks every bar button except index 5, plus both
		// boxes.
		if (this.mpMainUI.mpMiddleUI.mpCharSelect.gameObject.activeInHierarchy == true)
		{
			mpMainUI.mpMiddleUI.mpClose.gameObject.SetActive(false);
			this.Btn_Open(5);
			this.mpMainUI.mpInGame.mIsGamePause = false;
			this.mpMainUI.mpMiddleUI.mpCharSelect.transform.localScale = new Vector3(1f, 0.5f, 1f);			
			this.mpMainUI.mpMiddleUI.mpCharSelect.gameObject.SetActive(false);
			mpGemBox.interactable = true;
			mpGoldBox.interactable = true;
			Box_Init();
		}
		else
		{
			mpMainUI.mpMiddleUI.mpClose.gameObject.SetActive(true);
			this.Btn_Close(5);
			this.mpMainUI.mpInGame.mIsGamePause = true;
			this.mpMainUI.mpMiddleUI.OpenEvent();
			mpGemBox.interactable = false;
			mpGoldBox.interactable = false;
		}
	}
	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	public void Open()
	{

		this.mpBottomBtn[1].gameObject.SetActive(false);
		this.mpBottomBtn[2].gameObject.SetActive(false);
		this.gameObject.SetActive(true);
	}

	public void Init()
	{
		for (int i = 0; i < 2; ++i)
		{
			this.SetItem_init(i);
		}
	}
	/// <summary>
	/// Only refreshes the label from the current flag without changing it, unlike
	/// OnClickbtn_SetItem; indices other than 0 and 1 do nothing.
	/// </summary>
	public void SetItem_init(int tIndex)
	{
		switch (tIndex)
		{
			case 0:
				if (!this.mpMainUI.mpInGame.misItemActive.mBooster)
				{
					this.mpBoosterbtn_text.text = "부스터 OFF";
				}
				else
				{
					this.mpBoosterbtn_text.text = "부스터 ON";
				}
				break;
			case 1:
				if (!this.mpMainUI.mpInGame.misItemActive.mShield)
				{
					this.mpShieldbtn_text.text = "실드 OFF";
				}
				else
				{
					this.mpShieldbtn_text.text = "실드 ON";
				}
				break;
		}
	}

	public void OnClickbtn_NoAds()
	{
		if (!CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAds)
		{
			this.mpMainUI.mpIAP.BuyCash(CEnums.DB_ITEM_TYPE.IT_SHOP_IAP4);
		}
	}

	/// <summary>
	/// The notice at index 2 shows when any TabInfoArray entry equals "1"; for example
	/// {"0","1","0"} shows it. The tab state is then saved.
	/// </summary>
	public void Characters_Notice()
	{
		bool mCheck = false;
		for (int i = 0; i < CPlayerDataMgr.GetInst().TabInfoArray.Length; ++i)
		{
			if (CPlayerDataMgr.GetInst().TabInfoArray[i].Equals("1"))
			{
				mCheck = true;
				break;
			}
		}
		if (mCheck)
		{
			this.mpNotice[2].SetActive(true);
		}
		else
		{
			this.mpNotice[2].SetActive(false);
		}
		CPlayerDataMgr.GetInst().TabInfo_Save();
		this.mpBottomBtn[1].gameObject.SetActive(false);
		this.mpBottomBtn[2].gameObject.SetActive(false);
	}

	/// <summary>
	/// Flips the booster or shield flag and its label together; only the booster change is pushed
	/// to the top bar through SetBooster.
	/// </summary>
	public void OnClickbtn_SetItem(int tIndex)
	{
		switch (tIndex)
		{
			case 0:
				if (this.mpMainUI.mpInGame.misItemActive.mBooster)
				{
					this.mpMainUI.mpInGame.misItemActive.mBooster = false;
					this.mpBoosterbtn_text.text = "부스터 OFF";
				}
				else
				{
					this.mpMainUI.mpInGame.misItemActive.mBooster = true;
					this.mpBoosterbtn_text.text = "부스터 ON";
				}
				this.mpMainUI.mpTopUI.SetBooster();
				break;
			case 1:
				if (this.mpMainUI.mpInGame.misItemActive.mShield)
				{
					this.mpMainUI.mpInGame.misItemActive.mShield = false;
					this.mpShieldbtn_text.text = "실드 OFF";
				}
				else
				{
					this.mpMainUI.mpInGame.misItemActive.mShield = true;
					this.mpShieldbtn_text.text = "실드 ON";
				}
				break;
		}
	}

	/// <summary>
	/// The ad check may show button 1, but the last two lines hide buttons 1 and 2 in every case,
	/// so the method always ends with both hidden.
	/// </summary>
	public void Box_Init()
	{
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAds)
		{
			if(this.mpBottomBtn[1].gameObject.activeInHierarchy)
				this.mpBottomBtn[1].gameObject.SetActive(false);
		}
		else
		{
			if(!this.mpBottomBtn[1].gameObject.activeInHierarchy)
				this.mpBottomBtn[1].gameObject.SetActive(true);
		}

		this.mpBottomBtn[1].gameObject.SetActive(false);
		this.mpBottomBtn[2].gameObject.SetActive(false);
	}


	public void OnClickbtn_GachaSelect()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		this.mpMainUI.mpPopup.Popup_Open(4);
		this.mpMainUI.mpPopup.mpBackGround[0].SetActive(true);
	}

	public void OnClickbtn_GoldBox()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		this.mpMainUI.mpPopup.mpNoticePopup.SetType(1);
		this.mpMainUI.mpPopup.Popup_Open(3);
		this.mpMainUI.mpPopup.mpBackGround[0].SetActive(true);
	}

	public void OnClickbtn_GemBox()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		this.mpMainUI.mpPopup.mpNoticePopup.SetType(0);
		this.mpMainUI.mpPopup.Popup_Open(3);
		this.mpMainUI.mpPopup.mpBackGround[0].SetActive(true);
	}

	public void OnClickbtn_RewardAD()
	{
        // Setting the cooldown to 10 before the ad and locking button 0 at once keeps the button
        // locked through OnUpdate while the count is above zero.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool = 10;
        this.mpBottomBtn[0].interactable = false;
		this.mpMainUI.mpMainScene.mpUnityAds.ShowRewardedAd();
	}

    public virtual void OnUpdate(float dt)
    {
        // Each call subtracts one from the cooldown, whatever dt is, and shows the remainder as
        // text and as a fill of remainder/60. Starting from 10, the first call shows 9 and a fill
        // of 0.15.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool > 0)
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool--;
            mpGemAd_Time.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool.ToString();
            mpGemAd_Cool.fillAmount = CPlayerDataMgr.GetInst().mPlayerSaveData.mAdCoolTime.mAd_GemCool / 60f;
            if (this.mpBottomBtn[0].interactable)
                this.mpBottomBtn[0].interactable = false;
            if (!mpGemAd_Time.gameObject.activeInHierarchy)
                mpGemAd_Time.gameObject.SetActive(true);
        }
        else
        {
            // Button 0 is re-enabled only while the character panel is hidden, so this tick does
            // not undo the lock that Btn_Close put on it.
            if (!this.mpMainUI.mpMiddleUI.mpCharSelect.gameObject.activeInHierarchy)
            {
                if (!this.mpBottomBtn[0].interactable)
                    this.mpBottomBtn[0].interactable = true;
                if (mpGemAd_Time.gameObject.activeInHierarchy)
                    mpGemAd_Time.gameObject.SetActive(false);
            }
        }
    }

    protected virtual void Initialize()
    {

    }
}

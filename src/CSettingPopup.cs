/*
 * Drives the settings popup: a main menu with sound and vibration toggles, plus language, creator
 * and cloud-save sub-pages that replace the menu while they are open. mCurrentPage records which
 * sub-page is showing. The back handler uses it either to return to the menu or, from the menu
 * itself, to play the hide animation. Each toggle and language change writes into the save data
 * held by CPlayerDataMgr and calls Player_Save at once, while SetVibration and SetSound only
 * redraw the toggles from that data. A language change also refreshes the gacha, shop and
 * character-select texts through the shared CPopup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CSettingPopup : CMold
{
	public CPopup mpPopup;

	public GameObject mpMenu;

	public Animator mpAnimator;

	public Text mpTitle_Text;

	public Text mpLanguage_Text;

	public Text mpQuestion_Text;

	public Text mpCreator_Text;

	public Text mpVibration_Text;

	public Text mpBattery_Text;

	public Text mpSound_Text;

	public Text mpContent;

	public Text mpDay;

	/// <summary>
	/// 0 is the main menu; 1, 2 and 3 are the language, creator and cloud tabs, set by their open
	/// handlers and read by Close2.
	/// </summary>
	private int mCurrentPage;

	public GameObject mpLanguageTab;

	public GameObject mpCreatorTab;

	public GameObject mpCloudTab;

	/// <summary>
	/// Index 0 is shown while sound is on and index 1 while muted; SetSound and OnClickbtn_Sound
	/// always show exactly one of the two.
	/// </summary>
	public GameObject[] mpSound;

	/// <summary>
	/// Index 0 is shown while vibration is on and index 1 while it is off, in both
	/// OnClickbtn_Vibration and SetVibration.
	/// </summary>
	public GameObject[] mpVibration;

	public override void Close()
	{
		mpPopup.Popup_Close();
		mpMenu.SetActive(true);
		base.Close();
	}

	/// <summary>
	/// Back-button handler. From the menu (page 0) it only starts the hide animation; from a
	/// sub-page it hides that tab and returns to page 0. The menu is reactivated in every case,
	/// including a page value outside 0 to 3.
	/// </summary>
	public void Close2()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		switch (mCurrentPage)
		{
		case 0:
			Ani_Close();
			break;
		case 1:
			mCurrentPage = 0;
			mpLanguageTab.SetActive(false);
			break;
		case 2:
			mCurrentPage = 0;
			mpCreatorTab.SetActive(false);
			break;
		case 3:
			mCurrentPage = 0;
			mpCloudTab.SetActive(false);
			break;
		}
		mpMenu.SetActive(true);
	}

	public void OnClickbtn_ChangeLanguage(int _Index)
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		// Only 0 and 1 change the language; any other index leaves LanguageType as it was but
		// still refreshes the texts and saves.
		switch (_Index)
		{
		case 0:
			CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType = "EN";
			break;
		case 1:
			CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType = "KOR";
			break;
		}
		// The other popups hold their own text, so each is told to read the string table again in
		// the new language.
		mpPopup.mpGachaPopup.SetLanguage();
		mpPopup.mpShopPopup.SetLanguage();
		mpPopup.mpMainUI.mpMiddleUI.mpCharSelect.SetLanguage();
		SetLanguage();
		CPlayerDataMgr.GetInst().Player_Save();
	}

	public void SetLanguage()
	{
		mpTitle_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4013][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpLanguage_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4014][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpQuestion_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4015][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpCreator_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4016][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpVibration_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4017][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpBattery_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4018][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		mpSound_Text.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4019][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
		// Hyphens in this table entry mark line breaks, so a literal hyphen cannot show; an entry
		// "A-B" appears as two lines.
		mpContent.text = CTable_LoadMgr.GetInst().mpStringDic[4032][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString().Replace("-", "\n");
	}

	public void OnClickbtn_Language()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		mCurrentPage = 1;
		mpLanguageTab.SetActive(true);
		mpMenu.SetActive(false);
	}

	/// <summary>
	/// Opens the device mail client with a prefilled subject and a body carrying the device model
	/// and OS, each part escaped for use in a mailto link.
	/// </summary>
	public void OnClickbtn_Question()
	{
		string to = "support@studio.example";
		string subject = EscapeURL("Bug Reports / Questions");
		string body = EscapeURL("Please fill out the contents. : ) \n\n\n\n********\nDevice Model : " + SystemInfo.deviceModel + "\n\nDevice OS : " + SystemInfo.operatingSystem + "\n\n********");
		Application.OpenURL("mailto:" + to + "?subject=" + subject + "&body=" + body);
	}

	private string EscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public void OnClickbtn_Creator()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		mCurrentPage = 2;
		mpCreatorTab.SetActive(true);
		mpMenu.SetActive(false);
	}

	public void OnClickbtn_Vibration()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		// Flips the saved flag and shows the matching icon in the same branch, so the icon pair
		// and the flag agree after each tap.
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsVibration)
		{
			CPlayerDataMgr.GetInst().mPlayerSaveData.mIsVibration = false;
			mpVibration[0].SetActive(false);
			mpVibration[1].SetActive(true);
		}
		else
		{
			CPlayerDataMgr.GetInst().mPlayerSaveData.mIsVibration = true;
			mpVibration[0].SetActive(true);
			mpVibration[1].SetActive(false);
		}
		CPlayerDataMgr.GetInst().Player_Save();
	}

	public void OnClickbtn_Cloud()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		mCurrentPage = 3;
		// Shows the stored date of the last cloud save when the tab opens.
		mpDay.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mSaveDay;
		mpCloudTab.SetActive(true);
		mpMenu.SetActive(false);
	}

	public void OnClickbtn_Cloud_Save()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		CloudSave.Instance.SaveToCloud(JsonUtility.ToJson(CPlayerDataMgr.GetInst().mPlayerSaveData));
		// Reads mSaveDay right after SaveToCloud returns, so the label shows whatever the save
		// data holds at that moment.
		mpDay.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mSaveDay;
	}

	public void OnClickbtn_Cloud_Load()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		CloudSave.Instance.LoadFromCloud(delegate(string dataToLoad)
		{
			// The loaded JSON replaces the whole save object and is written locally. The scene is
			// then reloaded so every screen rebuilds from the new data rather than from the state
			// already in memory.
			CPlayerDataMgr.GetInst().mPlayerSaveData = JsonUtility.FromJson<CPlayerSaveData>(dataToLoad);
			CPlayerDataMgr.GetInst().Player_Save();
			SceneManager.LoadScene("mainScene_zero");
		});
	}

	/// <summary>
	/// Redraws the vibration icons from the saved flag without changing it.
	/// </summary>
	public void SetVibration()
	{
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsVibration)
		{
			mpVibration[0].SetActive(true);
			mpVibration[1].SetActive(false);
		}
		else
		{
			mpVibration[0].SetActive(false);
			mpVibration[1].SetActive(true);
		}
	}

	public void SetSound()
	{
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAudio_Mute)
		{
			mpSound[0].SetActive(false);
			mpSound[1].SetActive(true);
		}
		else
		{
			mpSound[0].SetActive(true);
			mpSound[1].SetActive(false);
		}
	}

	public void OnClickbtn_Sound()
	{
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAudio_Mute)
		{
			CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAudio_Mute = false;
			CEffectMgr.GetInst().DoSoundOn();
			mpSound[0].SetActive(true);
			mpSound[1].SetActive(false);
		}
		else
		{
			CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAudio_Mute = true;
			CEffectMgr.GetInst().DoSoundOff();
			mpSound[0].SetActive(false);
			mpSound[1].SetActive(true);
		}
		CPlayerDataMgr.GetInst().Player_Save();
	}

	public void Ani_Open()
	{
		mpAnimator.SetTrigger("show");
	}

	public void Ani_Close()
	{
		mpAnimator.SetTrigger("hide");
	}

	public override void Open()
	{
		// Hides these four menu entries by path under this object each time the popup opens.
		UnityProxy.SetGameObjectActive(gameObject, "Menu/Language", false);
		UnityProxy.SetGameObjectActive(gameObject, "Menu/Question", false);
		UnityProxy.SetGameObjectActive(gameObject, "Menu/Creator", false);
		UnityProxy.SetGameObjectActive(gameObject, "Menu/Cloud", false);
		// Puts the vibration toggle row 60 units right and the sound row 60 left, as the
		// sub-menu buttons above are hidden; the same places on every open.
		UnityProxy.SetGameObjectLocalMoveTo(mpVibration[0].transform.parent.gameObject, null, 60f, 60f, 0f);
		UnityProxy.SetGameObjectLocalMoveTo(mpSound[0].transform.parent.gameObject, null, -60f, 60f, 0f);
		UnityProxy.DumpTree(gameObject);
		// The show trigger fires after base.Open, so the animation runs on the popup once it is
		// opened.
		base.Open();
		Ani_Open();
	}
}

/*
 * Holds one shared set of prefab and asset references loaded from Resources, so other code can
 * instantiate popups, characters, blocks, effects and UI from one place. GetInst lazily creates
 * the lone instance, and Create then fills the fields by path; until Create runs, those fields
 * stay null. Create reads CTable_LoadMgr's effect table to build the touch-effect map, so that
 * table must be loaded first. Resources.Load yields null for a missing path, so a renamed asset
 * shows up later as a null reference where it is used, not here.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPfMgr
{
	/// <summary>
	/// The lone instance, made on the first GetInst call; the private constructor keeps other code
	/// from making more.
	/// </summary>
	private static CPfMgr mpInstance;
	//SceneUI
	public CMainUI PFMainUI;

	//Prefab
	public CCircle[] mpPFCircleObj;     //Circle
	public GameObject[] mpPFChar_Fx;
	public GameObject[] mpPFCircle_Fx;

	public CBall mpPFChar;
	public CPopup mpPFPopup;
	public CShopPopup mpPFShopPopup;
	public CSettingPopup mpSettingPopup;
	public CGachaPopup mpGachaPopup;
	public CNoticePopup mpNoticePopup;
	public CExitPopup mpExitPopup;
	public CExchangePopup mpExchangePopup;
	public CGetPopup mpGetPopup;
	public GachaSelectPopup mpGachaSelectPopup;
	//Fx_Font
	public CFX[] mpFont;

	/// <summary>
	/// Character prefabs keyed by number 1 to 34, filled by Create; the indexer throws
	/// KeyNotFoundException for any other key.
	/// </summary>
	public Dictionary<int, CCharacter_info> mpCharatcters;
	public GameObject mpChar_die_Fx;
	/// <summary>
	/// Touch-effect prefabs keyed by the effect table's keys; only rows whose FileName is not null
	/// get an entry.
	/// </summary>
	public Dictionary<int, GameObject> mpTouch_Fx;
	public GameObject mpBoosterItem;
	public CCharacter_info mpPFShop_Character; //뽑기 상점용 임시 캐릭터 입니다.

	//shield
	public GameObject mpshield_Fx;
	public GameObject mpshield_end_Fx;
	//combo
	public GameObject mpCombo_Fx;
	//fever_level
	public GameObject mpfeverLevel_Fx;
	public GameObject mpfeverLevelUp_Fx;
	//drilling_Booster
	public GameObject mpBooster_Fx;
	//Gacha_box
	public GameObject mpGachaBox_01_fx;
	public GameObject mpGachaBox_02_fx;

	public CFX Explosion;
	public CPFScore mpPFScore;
	public GameObject mpTutorial_fx;

	//UI_hero
	public GameObject mpNew_Hero;

	public CInGame mpInGame;
	public CGBox mpGBox;

	//Bgm Sound
	public CAudioBundle mpEffectBundle;

	private CPfMgr()
	{
		mpInstance = null;
	}

	/// <summary>
	/// Only creates the shared instance and loads nothing, so callers still need Create once before
	/// reading any field.
	/// </summary>
	public static CPfMgr GetInst()
	{
		if (mpInstance == null)
		{
			mpInstance = new CPfMgr();
		}

		return mpInstance;
	}

	/// <summary>
	/// Loads every prefab reference; calling it again reloads them and replaces the arrays and
	/// dictionaries with new ones.
	/// </summary>
	public void Create()
	{
		PFMainUI = Resources.Load<CMainUI>("Prefabs/UISecne/instMainUI");
		mpInGame = Resources.Load<CInGame>("Prefabs/MainScene/instInGame");
		mpGBox = Resources.Load<CGBox>("Prefabs/MainScene/GBox");
		mpEffectBundle = Resources.Load<CAudioBundle>("Prefabs/MainScene/instEffectBundle");

		// Three font effect prefabs at indices 0 to 2, in the order loaded below.
		mpFont = new CFX[3];

		mpFont[0] = Resources.Load<CFX>("Prefabs/FX/fx_font_2");
		mpFont[1] = Resources.Load<CFX>("Prefabs/FX/fx_font_4");
		mpFont[2] = Resources.Load<CFX>("Prefabs/FX/fx_font_8");

		mpPFChar = Resources.Load<CBall>("Prefabs/Characters/Char");
		mpCharatcters = new Dictionary<int, CCharacter_info>();
		mpCharatcters[1] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_01");
		mpCharatcters[2] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_02");
		mpCharatcters[3] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_03");
		mpCharatcters[4] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_04");
		mpCharatcters[5] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_05");
		mpCharatcters[6] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_06");
		mpCharatcters[7] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_07");
		mpCharatcters[8] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_08");
		mpCharatcters[9] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_09");
		mpCharatcters[10] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_10");
		mpCharatcters[11] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_11");
		mpCharatcters[12] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_12");
		mpCharatcters[13] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_13");
		mpCharatcters[14] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_14");
		mpCharatcters[15] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_15");
		mpCharatcters[16] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_16");
		mpCharatcters[17] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_17");
		mpCharatcters[18] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_18");
		mpCharatcters[19] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_19");
		mpCharatcters[20] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_20");
		mpCharatcters[21] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_21");
		mpCharatcters[22] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_22");
		mpCharatcters[23] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_23");
		mpCharatcters[24] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_24");
		mpCharatcters[25] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_25");
		mpCharatcters[26] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_26");
		mpCharatcters[27] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_27");
		mpCharatcters[28] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_28");
		mpCharatcters[29] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_29");
		mpCharatcters[30] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_30");
		mpCharatcters[31] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_31");
		mpCharatcters[32] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_32");
		mpCharatcters[33] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_33");
		mpCharatcters[34] = Resources.Load<CCharacter_info>("Prefabs/Characters/Character_34");

		// Index 0 holds circle_Last and indices 1 to 6 hold circle_01 to circle_06, so each
		// numbered prefab sits at the index that matches its number.
		mpPFCircleObj = new CCircle[7];
		mpPFCircleObj[0] = Resources.Load<CCircle>("Prefabs/Block/circle_Last");
		mpPFCircleObj[1] = Resources.Load<CCircle>("Prefabs/Block/circle_01");
		mpPFCircleObj[2] = Resources.Load<CCircle>("Prefabs/Block/circle_02");
		mpPFCircleObj[3] = Resources.Load<CCircle>("Prefabs/Block/circle_03");
		mpPFCircleObj[4] = Resources.Load<CCircle>("Prefabs/Block/circle_04");
		mpPFCircleObj[5] = Resources.Load<CCircle>("Prefabs/Block/circle_05");
		mpPFCircleObj[6] = Resources.Load<CCircle>("Prefabs/Block/circle_06");

		// Index 0 is the fever effect and index 1 is the touch mesh effect.
		mpPFChar_Fx = new GameObject[2];
		mpPFChar_Fx[0] = Resources.Load<GameObject>("Prefabs/FX/fx_fever");
		mpPFChar_Fx[1] = Resources.Load<GameObject>("Prefabs/FX/fx_mesh_touch");

		// Index 0 is the clear cylinder effect and index 1 is the firework effect.
		mpPFCircle_Fx = new GameObject[2];
		mpPFCircle_Fx[0] = Resources.Load<GameObject>("Prefabs/FX/fx_clear_cylinder_01");
		mpPFCircle_Fx[1] = Resources.Load<GameObject>("Prefabs/FX/fx_firework");

		Explosion = Resources.Load<CFX>("Prefabs/FX/block_explosion");
		mpChar_die_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_die"); ;
		mpTouch_Fx = new Dictionary<int, GameObject>();
		// Each effect table row's FileName is appended to Prefabs/FX/ and loaded under that row's
		// key. Assigning through the indexer, not Add, overwrites a key that is already present
		// instead of throwing.
		for (int i = 0; i < CTable_LoadMgr.GetInst().mpEffectDic.Count; i++)
		{
			foreach (var x in CTable_LoadMgr.GetInst().mpEffectDic)
			{
				if (x.Value["FileName"] != null)
				{
					mpTouch_Fx[x.Key] = Resources.Load<GameObject>("Prefabs/FX/" + x.Value["FileName"]);
				}
			}
		}

		mpPFPopup = Resources.Load<CPopup>("Prefabs/Popup/Popup");
		mpPFShopPopup = Resources.Load<CShopPopup>("Prefabs/Popup/ShopPopup");
		mpSettingPopup = Resources.Load<CSettingPopup>("Prefabs/Popup/SettingPopup");
		mpGachaPopup = Resources.Load<CGachaPopup>("Prefabs/Popup/GachaPopup");
		mpNoticePopup = Resources.Load<CNoticePopup>("Prefabs/Popup/NoticePopup");
		mpExitPopup = Resources.Load<CExitPopup>("Prefabs/Popup/ExitPopup");
		mpExchangePopup = Resources.Load<CExchangePopup>("Prefabs/Popup/ExchangePopup");
		mpGetPopup = Resources.Load<CGetPopup>("Prefabs/Popup/GetPopup");
		mpGachaSelectPopup = Resources.Load<GachaSelectPopup>("Prefabs/Popup/GachaSelectPopup");

		mpBoosterItem = Resources.Load<GameObject>("Prefabs/Item/BoosterItem");
		mpPFShop_Character = Resources.Load<CCharacter_info>("Prefabs/Characters/Shop_Character");

		mpshield_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_shield");
		mpshield_end_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_shield_end");
		mpCombo_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_combo");
		mpfeverLevel_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_fever_level");
		mpfeverLevelUp_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_fever_level_up");
		mpBooster_Fx = Resources.Load<GameObject>("Prefabs/FX/fx_driller_booster");

		//Box
		mpGachaBox_01_fx = Resources.Load<GameObject>("Prefabs/FX/fx_GachaBox_01");
		mpGachaBox_02_fx = Resources.Load<GameObject>("Prefabs/FX/fx_GachaBox_02");

		// Score popup prefab; its SetScore writes the gained amount and slides the label down.
		mpPFScore = Resources.Load<CPFScore>("Prefabs/PFScore");

		mpTutorial_fx = Resources.Load<GameObject>("Prefabs/FX/fx_tutorial");
		mpNew_Hero = Resources.Load<GameObject>("Prefabs/UISecne/New_Hero");
	}
}

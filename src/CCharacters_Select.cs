/*
 * Runs the character shop panel. It builds one entry per hero table row into tabbed scroll lists,
 * switches tabs, buys the selected hero with gems or gold, and shows per-tab notice markers.
 * mpSnapScrolling is switched along with the open tab and supplies the selected entry's ID that
 * buying reads. Notice flags live in the player data's TabInfoArray as "1"/"0" strings. They are
 * saved on each change and then mirrored to the bottom bar's notice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    public class CCharacters_Select : MonoBehaviour
    {

	public CMiddleUI mpMiddleUI;
	public CSnapScrolling mpSnapScrolling;
	public Text mpChar_Name;
	public Text mpChar_Value;
	public Button mpChar_BuyBtn;
	public GameObject mpValue;
	public Image mpValueIcon;
	public GameObject mpSelect;
	public int mCurrentTab;
	public CSnapScrolling[] mpTab;
	public Toggle[] mpToggle;
	public ScrollRect mpScrollRect;
	public GameObject mpSelectObj;
	public Sprite[] mpSelectBackArray;
	public Image mpSelectBack;
	public GameObject[] mpNotice;
	public Text mpLevel;
	public Text[] mpTabText;
	public Text mpSelectText;

		public void OnClickbtn_Char_Buy()
		{
			// Nothing happens when the hero is already owned or its ModelingID has no modeling
			// row.
			if(CPlayerDataMgr.GetInst().FindHero(this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID) ||
			   !CTable_LoadMgr.GetInst().mpModelingDic.ContainsKey((int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["ModelingID"]))
			{
			
			}
			else
			{
				CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
				bool mBuy = false;
				// PayType 1 spends gems and PayType 2 spends gold; any other type leaves mBuy
				// false, so nothing is bought. For example, 500 gems and a price of 300 leave 200.
				switch((int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["PayType"])
				{
					case 1:
						if(CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["Price"])
						{
							CPlayerDataMgr.GetInst().mPlayerSaveData.mGem
								= CPlayerDataMgr.GetInst().mPlayerSaveData.mGem - (int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["Price"];
							this.mpMiddleUI.mpMainUI.mpTopUI.SetCash();
							mBuy = true;                            
						}                        
						break;
					case 2:
						if(CPlayerDataMgr.GetInst().mPlayerSaveData.mGold >= (int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["Price"])
						{
							CPlayerDataMgr.GetInst().mPlayerSaveData.mGold
								= CPlayerDataMgr.GetInst().mPlayerSaveData.mGold - (int)CTable_LoadMgr.GetInst().mpHeroDic[this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID]["Price"];
							this.mpMiddleUI.mpMainUI.mpTopUI.SetCoin();
							mBuy = true;
						}
						break;
				}
			

				// The hero is recorded, its entry refreshed and the save written only after the
				// currency was taken.
				if(mBuy)
				{
					CPlayerDataMgr.GetInst().AddHero(this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID);				
					this.mpMiddleUI.mpCharSelect.mpSnapScrolling.SetChar_info(this.mpSnapScrolling.instPans[this.mpSnapScrolling.selectedPanID].mID);
					CPlayerDataMgr.GetInst().Player_Save();
				}
			}
		}

		public void SetLanguage()
		{
			this.mpTabText[0].text = CTable_LoadMgr.GetInst().mpStringDic[4025][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
			this.mpTabText[1].text = CTable_LoadMgr.GetInst().mpStringDic[4026][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
			this.mpTabText[2].text = CTable_LoadMgr.GetInst().mpStringDic[4027][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
			this.mpTabText[3].text = CTable_LoadMgr.GetInst().mpStringDic[4028][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
			this.mpSelectText.text = CTable_LoadMgr.GetInst().mpStringDic[4029][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
		}
		/// <summary>
		/// Writes the tab's flag and saves, then rechecks the bottom bar notice so it reflects all
		/// tabs.
		/// </summary>
		public void SetNotice(bool mIsOn , int tIndex)
		{
			if(mIsOn)
			{
				mpNotice[tIndex].SetActive(true);
				CPlayerDataMgr.GetInst().TabInfoArray[tIndex] = "1";
			}
			else
			{

				CPlayerDataMgr.GetInst().TabInfoArray[tIndex] = "0";
				mpNotice[tIndex].SetActive(false);
			}
			CPlayerDataMgr.GetInst().TabInfo_Save();
			this.mpMiddleUI.mpMainUI.mpBottom.Characters_Notice();
		}

        public void OnClickbtn_Tab(int tIndex)
        {
		// Clicking the open tab does nothing. The old tab is closed through mCurrentTab before it
		// is updated, and the new tab's mTempSelectNum is reset to -1.
		if(this.mCurrentTab != tIndex)
		{
			this.SetNotice(false, tIndex);
			this.mpChar_Name.text = string.Empty;
			this.mpChar_Value.text = string.Empty;
			
			mpScrollRect.content =  this.mpTab[tIndex].GetComponent<RectTransform>();
			mpTab[this.mCurrentTab].Close();
			mpSelectBack.sprite = mpSelectBackArray[tIndex];
			mpTab[tIndex].Open();
			mpTab[tIndex].mTempSelectNum = -1;
			mpSnapScrolling = mpTab[tIndex];
			
			mCurrentTab = tIndex;
		}
        }

    public void Create()
    {
	    // Each hero row becomes an entry under the tab whose index is its Type column, so Type
	    // must fall within mpTab's range.
	    foreach (var character in CTable_LoadMgr.GetInst().mpHeroDic)
	    {
		    CCharacter_info mCharObj = Instantiate(CPfMgr.GetInst().mpPFShop_Character);		    
		    mCharObj.mID = character.Key; 
		
		    if(CTable_LoadMgr.GetInst().mpHeroDic.ContainsKey(mCharObj.mID) && CTable_LoadMgr.GetInst().mpImgAssetDic.ContainsKey((int)CTable_LoadMgr.GetInst().mpHeroDic[mCharObj.mID]["ImgAssetID"]))
		    {
			    // The sprite is loaded from Resources under Character/ using the image row's
			    // FileName; with no image row the prefab sprite stays.
			    mCharObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/" + CTable_LoadMgr.GetInst().mpImgAssetDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[mCharObj.mID]["ImgAssetID"]]["FileName"]);
		    }
		   
		    mCharObj.transform.SetParent(this.mpTab[(int)character.Value["Type"]].transform);
		    mCharObj.transform.localRotation = Quaternion.identity;
		    mCharObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		    mCharObj.transform.localScale = new Vector3(1f, 1f, 1f);

		    if (CPlayerDataMgr.GetInst().FindHero(mCharObj.mID)) //보유
		    {
			    mCharObj.GetComponent<Image>().material = null;
		    }
		    else
		    {
			    // Unowned heroes of type 3 are drawn solid black, while other unowned heroes keep
			    // the prefab material.
			    if((int)character.Value["Type"] == 3)
			    {
				    mCharObj.GetComponent<Image>().material = null;
				    mCharObj.GetComponent<Image>().color = new Color(0, 0, 0, 255);
			    }
		    }
		    SetLanguage();
	    }

	    // Tabs are created only after all entries are parented, then closed until TabOpen or a tab
	    // click opens one.
	    for (int i = 0; i < mpTab.Length; ++i)
	    {
		    this.mpTab[i].Create();
		    this.mpTab[i].Close();
	    }
    }

    public void TabOpen()
	{
		// The tab follows the selected hero's Type. For example, Type 2 opens mpTab[2], clears its
		// notice and turns its toggle on, while all other tabs close.
		int mType = (int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["Type"];
		int mID = (int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["ID"];
		this.mpScrollRect.content = this.mpTab[mType].GetComponent<RectTransform>();

		for (int i = 0; i < this.mpTab.Length; ++i)
		{
			if(i == mType)
			{
				mpTab[i].Open();
				SetNotice(false, i);
				mpToggle[i].isOn= true;
			}
			else
			{
				mpToggle[i].isOn= false;				
				mpTab[i].Close();
			}			
		}
		mCurrentTab = mType;
		mpSnapScrolling = mpTab[mType];
		// Change receives the row's ID column, while SetChar_info receives the saved selection
		// number.
		mpTab[mType].Change(mID);
		mpTab[mType].SetChar_info(CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum);
	}
    }

/*
 * Shop popup that fills its count and price labels from the store table in Create and routes
 * purchases. Gold buys pass a gem check and then open an exchange popup, and gem buys go to the
 * in-app purchase handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CShopPopup : CMold
{
	public CPopup mpPopup;

	public Animator mpAnimator;

	public Text mpShop_Text;

	public Text mpGacha_Text;

	public Text mpPree_Text;

	public Text mpAdsClean_Text;

	public Text[] mpCount;

	public Text[] mpPrice;

	private int Result;

	public GameObject mpReStoreBtn;

	public Text mpTitle;

	public void Create()
	{
		// Hands every Text under the popup to LanguageHelper before the labels are filled.
		List<Text> get_text = UnityProxy.FindComponents<Text>(gameObject);
		LanguageHelper.AddonTMPUGUI(get_text);
		foreach (KeyValuePair<int, Dictionary<string, object>> item in CTable_LoadMgr.GetInst().mpStoreDic)
		{
			if ((int)item.Value["ShopType"] == 0)
			{
				// The label slot is the table key minus IT_SHOP_TAB1, so ShopType 0 keys must fall
				// between that value and it plus the array length; a count of 1500 shows as
				// "1,500".
				mpCount[item.Key - CEnums.DB_ITEM_TYPE.IT_SHOP_TAB1].text = ((int)item.Value["Count"]).ToString("#,##0");
				if ((int)item.Value["PayType"] == 0)
				{
					// The table may hold Price as an int or a float; a whole price, even one
					// stored as a float such as 5.0, shows from its parsed value: 0.99 shows
					// "$ 0.99", 5 shows "$ 5".
					if (int.TryParse(item.Value["Price"].ToString(), out Result))
					{
						mpPrice[item.Key - CEnums.DB_ITEM_TYPE.IT_SHOP_TAB1].text = "$ " + Result.ToString("0.##");
					}
					else
					{
						mpPrice[item.Key - CEnums.DB_ITEM_TYPE.IT_SHOP_TAB1].text = "$ " + ((float)item.Value["Price"]).ToString("0.##");
					}
				}
				else
				{
					// Prices not paid in dollars are whole numbers with thousands separators.
					mpPrice[item.Key - CEnums.DB_ITEM_TYPE.IT_SHOP_TAB1].text = ((int)item.Value["Price"]).ToString("#,##0");
				}
			}
		}
	}

	public override void Close()
	{
		mpPopup.Popup_Close();
		base.Close();
	}

	public void SetLanguage()
	{
		mpTitle.text = (string)CTable_LoadMgr.GetInst().mpStringDic[4003][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
	}

	public void Buy_Gold(int tID)
	{
		// Compares the player's gems with the price. With enough gems the exchange popup opens in
		// type 0 with the purchase set; otherwise it opens in type 1 with no item set.
		if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpStoreDic[tID]["Price"])
		{
			mpPopup.mpExchangePopup.SetType(0);
			mpPopup.mpExchangePopup.BuyGold(tID);
			mpPopup.mpExchangePopup.Open();
		}
		else
		{
			mpPopup.mpExchangePopup.SetType(1);
			mpPopup.mpExchangePopup.Open();
		}
	}

	public void Buy_Gem(int tID)
	{
		mpPopup.mpMainUI.mpIAP.BuyCash(tID);
	}

	public void Ani_Open()
	{
		mpAnimator.SetTrigger("show");
	}

	public void Ani_Close()
	{
		CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
		mpAnimator.SetTrigger("hide");
	}

	public override void Open()
	{
		// The restore button is hidden on each open.
		mpReStoreBtn.SetActive(false);
		base.Open();
		Ani_Open();
	}

	public void OnClickbtn_ReStore()
	{
		mpPopup.mpMainUI.mpMainScene.mpIAP.RestorePurchase();
	}
}

/*
 * Confirmation popup for opening a box. SetType stores type 0 for the gem box (table row 2001) or
 * type 1 for the gold box (row 2002), enables OK only when the box's PriceChk passes, and builds
 * the text from the price and a localized notice string. Clicking OK checks the balance against
 * the table price again before buying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CNoticePopup : CMold
{
    public CPopup mpPopup;
    public Text mpText;
    public Text mpCancelText;
    public Text mpOkText;
    public Button mpOK;
    private int mType;
    public void OnClickbtn_ok()
    {
        // The balance is checked again here, so a purchase cannot go through without enough
        // currency. Only a successful purchase closes this popup.
        switch (mType)
        {
            case 0:
                if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpBoxDic[2001]["Price"])
                {
                    mpPopup.mpMainUI.mpMainScene.box.GemBox();
                    Close();
                }
                break;
            case 1:
                if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGold >= (int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"])
                {
                    mpPopup.mpMainUI.mpMainScene.box.GoldBox();
                    Close();
                }
                break;
        }
        // The bottom boxes are refreshed on every click, including when nothing was bought or the
        // type is neither 0 nor 1.
        mpPopup.mpMainUI.mpBottom.Box_Init();
    }
    public void OnClickbtn_Cancel()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        // While the gacha select popup is open, only this popup closes and the shared container
        // stays visible.
        if (!mpPopup.mpGachaSelectPopup.gameObject.activeInHierarchy)
        {
            mpPopup.Popup_Close();
        }
        base.Close();
    }
    public void Create()
    {
        
    }
    public void SetType(int tType)
    {
        mType = tType;
       
        if (mpPopup.mpMainUI.mpMainScene.box.PriceChk(tType))
        {
            mpOK.interactable = true;
        }
        else
        {
            mpOK.interactable = false;
        }
        switch (tType)
        {
            case 0:
                // The "#,###" format adds group separators: 1500 becomes "1,500", and a price of 0
                // becomes an empty string. The notice text is looked up by the table's string ID,
                // then by the saved LanguageType.
                mpText.text = ((int)CTable_LoadMgr.GetInst().mpBoxDic[2001]["Price"]).ToString("#,###") + " " + CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpBoxDic[2001]["NoticeStringID"]][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
                break;
            case 1:
                mpText.text = ((int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"]).ToString("#,###") + " " + CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["NoticeStringID"]][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType];
                break;
        }
    }
    public override void Open()
    {
        // Texts are localized on every Open, before the popup is shown.
        List<Text> texts = UnityProxy.FindComponents<Text>(this.gameObject);
        LanguageHelper.AddonTMPUGUI(texts);
        base.Open();
    }
    public override void Close()
    {
        base.Close();
    }
}

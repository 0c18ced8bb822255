/*
 * Drives a popup that offers a gem box and a gold box. Open fills the title and both prices from
 * the loaded tables, then opens the base window and fires the "show" trigger. Cancel only plays a
 * click and fires "hide". Close shuts the owning popup before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GachaSelectPopup : CMold
{
    public CPopup mpPopup;

    public Text mpTitle;

    public Text mpGemValue;

    public Text mpGoldValue;
    
    public Animator mpAnimator;

    public override void Open()
    {
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpTitle.text = CTable_LoadMgr.GetInst().mpStringDic[4039][(CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType)].ToString();
        mpGemValue.text = CTable_LoadMgr.GetInst().mpBoxDic[2001]["Price"].ToString();
        mpGoldValue.text = CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"].ToString();
        base.Open();
        mpAnimator.SetTrigger("show");
    }

    //window close
    public override void Close()
    {
        mpPopup.Popup_Close();
        base.Close();
    }

    public void Cancel()
    {
        
        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpAnimator.SetTrigger("hide");
    }

    public void OnClickbtn_GaCha(int tType)
    {
        // Type 0 goes to the gem box and 1 to the gold box; any other value does nothing.
        switch (tType)
        {
            case 0: mpPopup.mpMainUI.mpBottom.OnClickbtn_GemBox(); break;
            case 1: mpPopup.mpMainUI.mpBottom.OnClickbtn_GoldBox(); break;
        }
    }
}

/*
 * When opened, this popup localizes its texts and shows string-table entry 4037 in the player's
 * language before the base Open runs. Cancel and its button handler both close it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CGetPopup : CMold
{
    public CMainUI mpMainUI = null;
    public Text mpText = null;
    public Text mpOkText = null;

    public override void Open()
    {
        List<Text> texts = gameObject.FindComponents<Text>();
        LanguageHelper.AddonTMPUGUI(texts);

        mpText.text = CTable_LoadMgr.GetInst().mpStringDic[4037][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
        base.Open();
    }

    public void Cancel()
    {
        Close();
    }

    public void OnClickbtn_Cancel()
    {
        Cancel();
    }
}

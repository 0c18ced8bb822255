/*
 * Popup that trades gems for gold. SetType must be called before Open, because Open picks the
 * buttons and message text from the stored type. BuyGold stores the store entry id, and the Ok
 * button then calls Buy. Buy closes the popup only when the purchase goes through.
 */
using UnityEngine;
using UnityEngine.UI;
public class CExchangePopup : CMold
{
    public CPopup mpPopup;

    public Text mpText;
    public Text mpCancelText;
    public Text mpOkText;

    public GameObject mpCancelBtn;
    public GameObject mpOkBtn;
    public GameObject mpOk2Btn;

    int mID;
    int mType;

    public void SetType(int _Type)
    {
        mType = _Type;
    }

    public void OnClickbtn_Ok2()
    {
        Close();
    }

    public override void Open()
    {
        // Any type other than 0 or 1 leaves the buttons and text as they were.
        switch (mType)
        {
            case 0:
                mpCancelBtn.SetActive(true);
                mpOkBtn.SetActive(true);
                mpOk2Btn.SetActive(false);
                mpText.text = CTable_LoadMgr.GetInst().mpStringDic[4031][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
                break;
            case 1:
                mpCancelBtn.SetActive(false);
                mpOkBtn.SetActive(false);
                mpOk2Btn.SetActive(true);
                mpText.text = CTable_LoadMgr.GetInst().mpStringDic[4038][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
                break;
        }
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

    /// <summary>
    /// Only records the store id; the trade happens later in Buy.
    /// </summary>
    public void BuyGold(int tID)
    {
        mID = tID;
    }

    public void OnClickbtn_Ok()
    {
        Buy();
    }

    public void Buy()
    {
        // E.g. 100 gems, price 30 and count 500 leave 70 gems and add 500 gold; with too few gems
        // nothing changes and the popup stays open.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpStoreDic[mID]["Price"])
        {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mGold += (int)CTable_LoadMgr.GetInst().mpStoreDic[mID]["Count"];
            CPlayerDataMgr.GetInst().mPlayerSaveData.mGem -= (int)CTable_LoadMgr.GetInst().mpStoreDic[mID]["Price"];

            mpPopup.mpMainUI.mpTopUI.SetCash();
            mpPopup.mpMainUI.mpTopUI.SetCoin();
            // Saves locally first, then sends the same save data to the cloud as JSON.
            CPlayerDataMgr.GetInst().Player_Save();
            CloudSave.Instance.SaveToCloud(JsonUtility.ToJson(CPlayerDataMgr.GetInst().mPlayerSaveData));
            Close();
        }
    }
}

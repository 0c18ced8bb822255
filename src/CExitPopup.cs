/*
 * Quit confirmation popup with fixed Chinese text; Exit quits the application, Cancel closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CExitPopup : CMold
{
    public CMainUI mpMainUI;

    public Text mpText;
    public Text mpCancelText;
    public Text mpOkText;

    public override void Open()
    {
        mpText.text = "确定退出游戏吗？";
        mpCancelText.text = "取消";
        mpOkText.text = "确定";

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
    public void OnClickbtn_Exit()
    {
        Application.Quit();
    }
}

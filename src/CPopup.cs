/*
 * Hosts several popup panels and pauses the game through CMainUI's in-game object while one is
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CPopup : MonoBehaviour
{
    public CMainUI mpMainUI;
    public List<CMold> mpPopupArray;
    public CGachaPopup mpGachaPopup;
    public CNoticePopup mpNoticePopup;
    public CShopPopup mpShopPopup;
    public CSettingPopup mpSettingPopup;
    public CExchangePopup mpExchangePopup;
    public GachaSelectPopup mpGachaSelectPopup;
    public GameObject[] mpBackGround;

    /// <summary>
    /// Localizes every Text under this object and resets the chosen panel's scale to one; tIndex
    /// must be a valid index into mpPopupArray.
    /// </summary>
    public void Init(int tIndex)
    {
        List<Text> array = UnityProxy.FindComponents<Text>(gameObject);
        LanguageHelper.AddonTMPUGUI(array);
        mpPopupArray[tIndex].transform.localScale = new Vector3(1, 1, 1);
    }

    public void Popup_Open(int tIndex)
    {
        Init(tIndex);

        mpMainUI.mpInGame.mIsGamePause = true;
        gameObject.SetActive(true);
        mpPopupArray[tIndex].Open();
    }

    /// <summary>
    /// Hides the popup but leaves the pause flag set, unlike Popup_Close.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the pause and hides the first two background objects, so mpBackGround needs at least
    /// two entries.
    /// </summary>
    public void Popup_Close()
    {
        mpMainUI.mpInGame.mIsGamePause = false;
        mpBackGround[0].SetActive(false);
        mpBackGround[1].SetActive(false);
        gameObject.SetActive(false);
    }
}

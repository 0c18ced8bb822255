/*
 * Runs the main UI canvas. Create localizes texts, sizes the top bar from the screen's aspect
 * ratio and creates the child panels. Popup_Create builds the popup container once, instantiates
 * each popup prefab and links it back to the container. It registers five popups in mpPopupArray,
 * then reparents them under the container with their transforms reset. StartShare starts a
 * coroutine that hides action buttons, shows the logo, captures the screen at end of frame,
 * restores the buttons, writes a PNG and opens the NativeShare sheet.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CMainUI : MonoBehaviour
{
    public CMainScene mpMainScene;
    public CInGame mpInGame;
    public CTopUI mpTopUI;
    public CMiddleUI mpMiddleUI;
    public CBottomUI mpBottom;
    public CGameEndUI mpGameEndUI;
    public GameObject mpSetting;
    public CTest mpTest;
    public Text mpCoinText;
    public CPopup mpPopup;
    public GameObject mpAdmobBackGround;
    public CExitPopup mpExitPopup;
    public CGetPopup mpGetPopup;
    public CPFGameTitle mpGameTitle;
    public Animator mpBonusStage;
    public GameObject obBonusStage;
    public unityIAP mpIAP;
    public Text mpTestDebug;
    public GameObject mpIAPBackGround;
    public GameObject mpLogo;
    public void SetCamera(Camera tpCamera)
    {
        GetComponent<Canvas>().worldCamera = tpCamera;
    }
    public void Create()
    {
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        LanguageHelper.AddonTMPUGUI(texts);
        // Both layouts use the same bottom offset, and only the top offset differs. A 1080x2400
        // screen gives a ratio of 0.45, which is below 0.5, so the top offset becomes -40. A
        // 1080x1920 screen gives 0.5625, so it uses 9.1.
        Vector2 min = new Vector2(0, 3.8f);
        Vector2 max = new Vector2(0, 9.1f);
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio < 0.5f)
        {
            mpTopUI.GetComponent<RectTransform>().offsetMin = min;
            mpTopUI.GetComponent<RectTransform>().offsetMax = new Vector2(0, -40);
        }
        else
        {
            mpTopUI.GetComponent<RectTransform>().offsetMin = min;
            mpTopUI.GetComponent<RectTransform>().offsetMax = max;
        }
        // mpInGame has to be assigned before Create is called, as CMainScene does.
        mpTest.mpInGame = mpInGame;
        mpTopUI.Create();
        mpMiddleUI.Create();
        mpGameTitle.gameObject.SetActive(false);
    }
    public void Popup_Create()
    {
        // If the container already exists, the whole method does nothing, so repeated calls do not
        // duplicate popups.
        if (mpPopup == null)
        {
            mpPopup = Instantiate(CPfMgr.GetInst().mpPFPopup);
            // The container is closed right after it is created so it starts hidden.
            mpPopup.Close();
            mpPopup.transform.SetParent(transform);
            mpPopup.transform.localScale = new Vector3(1, 1, 1);
            mpPopup.transform.localRotation = Quaternion.identity;
            mpPopup.transform.localPosition = new Vector3(0, 0, 0);
            // Zero offsets put the container's edges exactly on its anchors inside this canvas.
            mpPopup.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            mpPopup.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            mpPopup.mpMainUI = this;
            mpPopup.mpPopupArray = new List<CMold>();

            CShopPopup tpSopPopup = Instantiate(CPfMgr.GetInst().mpPFShopPopup);
            tpSopPopup.mpPopup = mpPopup;
            tpSopPopup.Create();
            tpSopPopup.SetLanguage();


            CSettingPopup tSetting = Instantiate(CPfMgr.GetInst().mpSettingPopup);
            tSetting.mpPopup = mpPopup;

            // The gacha popup is created directly under the container and sized to it with zero
            // offsets. The shop, setting and notice popups start at the root and are moved by the
            // loop below.
            CGachaPopup tpGacha = Instantiate(CPfMgr.GetInst().mpGachaPopup, mpPopup.transform);
            tpGacha.Create();
            tpGacha.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            tpGacha.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            tpGacha.mpPopup = mpPopup;
            // The new-hero panel is created as a child of the gacha popup and then hidden through
            // new_Hero_Close.
            tpGacha.mpNew_Hero = Instantiate(CPfMgr.GetInst().mpNew_Hero, tpGacha.transform);
            tpGacha.new_Hero_Close();

            CNoticePopup tpNoticePopup = Instantiate(CPfMgr.GetInst().mpNoticePopup);
            tpNoticePopup.Create();
            tpNoticePopup.mpPopup = mpPopup;

            // The exchange popup stays under this canvas. It is not added to mpPopupArray, so the
            // loop never moves it.
            CExchangePopup tpExchangePopup = Instantiate(CPfMgr.GetInst().mpExchangePopup, transform);
            tpExchangePopup.mpPopup = mpPopup;
            tpExchangePopup.Close();

            // This popup is first parented to the canvas. Because it is added to mpPopupArray, the
            // loop later moves it under the container.
            GachaSelectPopup tGachaSelectPopup = Instantiate(CPfMgr.GetInst().mpGachaSelectPopup, transform);
            tGachaSelectPopup.mpPopup = mpPopup;
            tGachaSelectPopup.Close();

            tSetting.SetLanguage();
            tSetting.SetSound();
            tSetting.SetVibration();
            tpGacha.SetLanguage();

            mpPopup.mpGachaPopup = tpGacha;
            mpPopup.mpNoticePopup = tpNoticePopup;
            mpPopup.mpSettingPopup = tSetting;
            mpPopup.mpShopPopup = tpSopPopup;
            mpPopup.mpExchangePopup = tpExchangePopup;
            mpPopup.mpGachaSelectPopup = tGachaSelectPopup;
            mpPopup.mpPopupArray.Add(tpSopPopup);
            mpPopup.mpPopupArray.Add(tSetting);
            mpPopup.mpPopupArray.Add(tpGacha);
            mpPopup.mpPopupArray.Add(tpNoticePopup);
            mpPopup.mpPopupArray.Add(tGachaSelectPopup);

            // The exit and get popups stay under the canvas. The exit popup is moved to the last
            // sibling so uGUI draws it above the other children.
            mpExitPopup = Instantiate(CPfMgr.GetInst().mpExitPopup, transform);
            mpExitPopup.mpMainUI = this;
            mpExitPopup.Close();
            mpGetPopup = Instantiate(CPfMgr.GetInst().mpGetPopup, transform);
            mpGetPopup.mpMainUI = this;
            mpGetPopup.Close();
            mpExitPopup.transform.SetAsLastSibling();
            // The loop reparents in list order and resets scale, rotation and position, because
            // prefabs created at the root keep their own transforms.
            for (int i = 0; i < mpPopup.mpPopupArray.Count; i++)
            {
                mpPopup.mpPopupArray[i].transform.SetParent(mpPopup.transform);
                mpPopup.mpPopupArray[i].transform.localScale = new Vector3(1, 1, 1);
                mpPopup.mpPopupArray[i].transform.localRotation = Quaternion.identity;
                mpPopup.mpPopupArray[i].transform.localPosition = new Vector3(0, 0, 0);
            }
            // After the loop, the gacha select popup is moved to sibling index 1 under the
            // container.
            tGachaSelectPopup.transform.SetSiblingIndex(1);
        }
    }
    public void OnClickbtn_Booster()
    {
        // The ball's start flag is cleared and the booster item flag is set before Booster is
        // called.
        mpInGame.mpBall.mIsStart = false;
        mpInGame.misItemActive.mBooster = true;
        mpInGame.mpBall.Booster();
    }
    /// <summary>
    /// Holds the current share coroutine so that a new call stops an earlier capture before
    /// starting its own.
    /// </summary>
    IEnumerator co_Share;
    public void StartShare(GameObject _Btn)
    {
        if (co_Share == null)
        {
            co_Share = TakeSSAndShare(_Btn);
        }
        else
        {
            StopCoroutine(co_Share);
            co_Share = null;
            co_Share = TakeSSAndShare(_Btn);
        }
        StartCoroutine(co_Share);
    }
    private IEnumerator TakeSSAndShare(GameObject _Btn)
    {
        // Records whether the gold ad button was visible, so restoring it afterwards does not show
        // a button that was hidden.
        bool tIsGoldAdActive = true;
        // Which buttons get hidden depends on the view: the gacha popup, the bonus stage end
        // screen, or the normal end screen.
        if (mpPopup.mpGachaPopup.gameObject.activeInHierarchy)
        {
            mpPopup.mpGachaPopup.mpOkBtn.gameObject.SetActive(false);
            mpPopup.mpGachaPopup.mpSelectBtn.gameObject.SetActive(false);
        }
        else
        {
            if (mpInGame.mIsBonusStage)
            {
                mpGameEndUI.mpBonusNextbtn.gameObject.SetActive(false);
                mpGameEndUI.mpGacha.SetActive(false);
            }
            else
            {

                if (!mpGameEndUI.mpGoldAdBtn.gameObject.activeInHierarchy)
                {
                    tIsGoldAdActive = false;
                }
                mpGameEndUI.mpGoldAdBtn.gameObject.SetActive(false);
                mpGameEndUI.mpReTrybtn.gameObject.SetActive(false);
                mpGameEndUI.mpGacha.SetActive(false);
            }
        }
        _Btn.gameObject.SetActive(false);
        mpLogo.SetActive(true);
        // Waiting until the end of the frame lets ReadPixels read a frame rendered with the
        // buttons hidden and the logo shown.
        yield return new WaitForEndOfFrame();
        // This is a full-screen RGB24 texture without mipmaps. ReadPixels copies the frame into it
        // and Apply uploads the result.
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();
        _Btn.gameObject.SetActive(true);
        mpLogo.SetActive(false);
        // mpGacha is not turned back on directly here. Its visibility is left to Gacha_Chk.
        mpGameEndUI.Gacha_Chk();

        if (mpPopup.mpGachaPopup.gameObject.activeInHierarchy)
        {
            mpPopup.mpGachaPopup.mpOkBtn.gameObject.SetActive(true);
            // The select button comes back only when mIsHero is set.
            mpPopup.mpGachaPopup.mpSelectBtn.gameObject.SetActive(mpPopup.mpGachaPopup.mIsHero);
        }
        else
        {
            if (mpInGame.mIsBonusStage)
            {
                mpGameEndUI.mpBonusNextbtn.gameObject.SetActive(true);
            }
            else
            {
                mpGameEndUI.mpReTrybtn.gameObject.SetActive(true);
                mpGameEndUI.mpGoldAdBtn.gameObject.SetActive(tIsGoldAdActive);
            }
        }

        // The file has a fixed name in the temporary cache folder, so each share overwrites the
        // previous image.
        string filePath = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // The texture is destroyed once it has been encoded, so each share does not keep a
        // full-screen texture alive.
        Destroy(ss);

        new NativeShare().SetText("#StackSmash ").AddFile(filePath).Share();
    }
}

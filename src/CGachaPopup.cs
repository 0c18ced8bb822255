/*
 * Runs the reveal of a gacha box prize. Open picks the box sprite from Type and starts a timed
 * chain through Unity Invoke. Ani_Open calls Fx_Open one second later, and Fx_Open shows one of
 * two effect objects. Fx_Open then calls Item_Open after 3.0 s for Type 0 or 1.8 s otherwise, and
 * Item_Open swaps the box for the prize icon and buttons. Create must fill both effect fields
 * before Init or this chain runs, and SetItem must set mID and mIsHero after Init, because Init
 * clears mIsHero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CGachaPopup : CMold
{
    public CPopup mpPopup;
    public Animator mpAnimator;
    public Text mpGacha_Text;
    public Image mpIcon;
    public Text mpText;
    public GameObject mpGacha_Fx2;
    public GameObject mpGacha_Fx1;
    public GameObject mpBox;
    public Image mpBoxImg;
    public Button mpOkBtn;
    public Button mpSelectBtn;
    public GameObject Small_Light;
    public GameObject mpNew_Hero;
    public GameObject mpBtn_Shared;


    /// <summary>
    /// Chooses the variant. A value of 0 uses mpGacha_Fx1, the 3.0 s delay and icon_randombox_01;
    /// any other value uses mpGacha_Fx2, the 1.8 s delay and icon_randombox.
    /// </summary>
    public int Type;

    /// <summary>
    /// When true, Item_Open also shows the new-hero label and the select button.
    /// </summary>
    public bool mIsHero;
    /// <summary>
    /// Table key of the prize, set by SetItem; SelectHero passes it to Char_Change.
    /// </summary>
    int mID;


    /// <summary>
    /// Sets only the label text, which new_Hero_Open shows later; values other than 0 and 1 keep
    /// the previous text. It also sets mIsHero, so an Init called afterwards clears that flag
    /// again.
    /// </summary>
    public void New_Hero(int _Type)
    {
        mIsHero = true;

        switch (_Type)
        {
            case 0:
                mpNew_Hero.GetComponent<Text>().text = "新角色!";
                break;
            case 1:
                mpNew_Hero.GetComponent<Text>().text = "等级提升!!!";
                break;
        }
    }
    public void new_Hero_Open()
    {
        mpNew_Hero.SetActive(true);
    }

    public void new_Hero_Close()
    {
        mpNew_Hero.SetActive(false);
    }

    /// <summary>
    /// Instantiates each effect prefab only when its field is empty, parents it at the local origin
    /// under this popup and hides it, so repeated calls reuse the same objects.
    /// </summary>
    public void Create()
    {
        if (mpGacha_Fx2 == null)
        {
            mpGacha_Fx2 = Instantiate(CPfMgr.GetInst().mpGachaBox_02_fx);
            mpGacha_Fx2.transform.SetParent(transform);
            mpGacha_Fx2.transform.localPosition = new Vector3(0, 0, 0);
            mpGacha_Fx2.SetActive(false);
        }
        else
        {
            mpGacha_Fx2.SetActive(false);
        }

        if (mpGacha_Fx1 == null)
        {
            mpGacha_Fx1 = Instantiate(CPfMgr.GetInst().mpGachaBox_01_fx);
            mpGacha_Fx1.transform.SetParent(transform);
            mpGacha_Fx1.transform.localPosition = new Vector3(0, 0, 0);
            mpGacha_Fx1.SetActive(false);
        }
        else
        {
            mpGacha_Fx1.SetActive(false);
        }
    }

    public void Light_Open()
    {
        Small_Light.SetActive(true);

    }

    public void Light_Close()
    {
        Small_Light.SetActive(false);

    }


    public void SetLanguage()
    {

    }

    /// <summary>
    /// Resets to the closed-box state with buttons, icon, labels and light hidden and the box
    /// shown.
    /// </summary>
    public void Init()
    {
        mpOkBtn.gameObject.SetActive(false);
        mpSelectBtn.gameObject.SetActive(false);
        mpBox.SetActive(true);
        mpIcon.gameObject.SetActive(false);
        mpBtn_Shared.gameObject.SetActive(false);
        mIsHero = false;

        new_Hero_Close();
        Light_Close();

        if (Type == 0)
        {
            mpGacha_Fx1.SetActive(false);
        }
        else
        {
            mpGacha_Fx2.SetActive(false);
        }

    }

    public override void Close()
    {

        // The gold total may have changed, so the end screen's gacha prompt is evaluated again.
        if (mpPopup.mpMainUI.mpGameEndUI.gameObject.activeInHierarchy)
            mpPopup.mpMainUI.mpGameEndUI.Gacha_Chk();

        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        // While the hero select popup is still open, only background 1 is hidden, so that popup
        // stays on screen.
        if (!mpPopup.mpGachaSelectPopup.gameObject.activeInHierarchy)
            mpPopup.Popup_Close();
        else
            mpPopup.mpBackGround[1].SetActive(false);
        
        Init();
        base.Close();
    }

    public void SelectHero()
    {

        // Char_Change runs only when the prize differs from the saved selected character.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum != mID)
        {
            mpPopup.mpMainUI.mpInGame.mpBall.Char_Change(mID);

        }
        if (mpPopup.mpGachaSelectPopup.gameObject.activeInHierarchy)
            mpPopup.mpGachaSelectPopup.gameObject.SetActive(false);

        CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
        mpPopup.Popup_Close();
        Init();
        // When picked from the end screen, the hero choice also restarts the stage through
        // OnClickbtn_ReTry.
        if (mpPopup.mpMainUI.mpGameEndUI.gameObject.activeInHierarchy)
            mpPopup.mpMainUI.mpGameEndUI.OnClickbtn_ReTry();

        base.Close();

    }

    public void SetItem(bool tIsHero, int tID)
    {
        mIsHero = tIsHero;
        mID = tID;
         
        if (tIsHero)
        {
            // The hero row's ImgAssetID gives a file name loaded from Resources "Character/", and
            // its StringID gives the name in the saved language.
            mpIcon.sprite = Resources.Load<Sprite>("Character/" + CTable_LoadMgr.GetInst().mpImgAssetDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["ImgAssetID"]]["FileName"]);
            mpText.text = CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[tID]["StringID"]][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString();
        }
        else
        {
            // Items load from "UI/Icon/" and append the table Count, so Count 3 gives "name x 3".
            mpIcon.sprite = Resources.Load<Sprite>("UI/Icon/" + CTable_LoadMgr.GetInst().mpImgAssetDic[(int)CTable_LoadMgr.GetInst().mpItemDic[tID]["ImgAssetID"]]["FileName"]);
            mpText.text = CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpItemDic[tID]["StringID"]][CPlayerDataMgr.GetInst().mPlayerSaveData.LanguageType].ToString() + " x " + CTable_LoadMgr.GetInst().mpItemDic[tID]["Count"];
        }

        // Resizes the icon to the pixel size of the loaded sprite.
        mpIcon.SetNativeSize();
    }

    public void Fx_Open()
    {

        if (Type == 0)
        {
            mpGacha_Fx1.SetActive(true);
            // Invoke takes the method name as a string, so renaming Item_Open breaks this call
            // without a compile error. Counting from Open, Type 0 reveals after 4.0 s (1 + 3.0)
            // and other types after 2.8 s.
            Invoke("Item_Open", 3.0f);
        }
        else
        {
            mpGacha_Fx2.SetActive(true);
            Invoke("Item_Open", 1.8f);
        }

    }

    public void Item_Open()
    {
        // Refreshes the top bar counters, since the prize may have changed them.
        mpPopup.mpMainUI.mpTopUI.SetShield();
        mpPopup.mpMainUI.mpTopUI.SetCash();
        mpPopup.mpMainUI.mpTopUI.SetCoin();
        mpBox.SetActive(false);
        mpBtn_Shared.gameObject.SetActive(false);
        mpIcon.gameObject.SetActive(true);
        mpOkBtn.gameObject.SetActive(true);
        Light_Open();
        if (mIsHero)
        {
            new_Hero_Open();
            mpSelectBtn.gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Hides the effect first, so Fx_Open switches it on again one second later.
    /// </summary>
    public void Ani_Open()
    {
        if (Type == 0)
        {
            mpGacha_Fx1.SetActive(false);
        }
        else
        {
            mpGacha_Fx2.SetActive(false);
        }
        Invoke("Fx_Open", 1.0f);
    }

    public void Ani_Close()
    {


    }

    public void OnClickbtn_Shared()
    {
        mpPopup.mpMainUI.StartShare(mpBtn_Shared);
    }

    public override void Open()
    {
        if (Type == 0)
        {
            // The box sprite is picked before base.Open, and the timed reveal starts after it.
            mpBoxImg.sprite = Resources.Load<Sprite>("UI/Icon/icon_randombox_01");
        }
        else
        {
            mpBoxImg.sprite = Resources.Load<Sprite>("UI/Icon/icon_randombox");
        }
        base.Open();
        Ani_Open();
    }
}

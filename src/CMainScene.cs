/*
 * Builds and wires the main scene. Start localizes every Text under this object, then calls
 * Create. Create first initializes the player data, table and prefab manager singletons, because
 * the later Instantiate calls read prefabs from CPfMgr. It then creates the in-game object, effect
 * audio bundle, box and main UI only when their references are empty, and connects them to each
 * other. Last, it applies the saved mute setting and hooks up the in-app purchase and cloud save
 * singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMainScene : MonoBehaviour
{
    public CInGame mpInGame;
    public CMainUI mpMainUI;
    public CAudioBundle mpBGMBundle;
    public CAudioBundle mpEffectBundle;
    public CCooltime mpCooltime;
    public CGBox box;
    public GameObject mpSky;
    public CCamera mpCamera;
    public CUnityAds mpUnityAds;
    public CFirebase_Login mpFirebase_Login;
    public CloudSave mpCloudSave;
    public unityIAP mpIAP;
    public PaperPlaneTools.RateBoxPrefabScript mpRateBoxPrefab;
    private void Awake()
    {
    }
    void Start()
    {
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        LanguageHelper.AddonTMPUGUI(texts);
        Create();
    }

    public void PlayGamesLogin()
    {
     
    }
    public void Create()
    {
        CPlayerDataMgr.GetInst().Create();
        CTable_LoadMgr.GetInst().Create();

        CPfMgr.GetInst().Create();
        // A reference already set in the inspector skips this block, and with it DataLoad and
        // BonusMapDataLoad, so those loads run only for an instance created here.
        if (mpInGame == null)
        {
            mpInGame = Instantiate(CPfMgr.GetInst().mpInGame);
            mpInGame.mpCamera = mpCamera;
            mpInGame.mpSky = mpSky;
            mpInGame.DataLoad();
            mpInGame.BonusMapDataLoad();
        }
        if (mpEffectBundle == null)
        {
            CEffectMgr.GetInst().Create();
            mpEffectBundle = Instantiate(CPfMgr.GetInst().mpEffectBundle);
            CEffectMgr.GetInst().SetAudioBundle(mpEffectBundle);
            CEffectMgr.GetInst().Build();
        }
        if (box == null)
        {
            box = Instantiate(CPfMgr.GetInst().mpGBox);
            box.mpMainScene = this;
            box.Create();
        }
        if (mpMainUI == null)
        {
            mpMainUI = Instantiate(CPfMgr.GetInst().PFMainUI);
            mpMainUI.mpMainScene = this;
            // This needs mpInGame and its camera to exist already, either from the block above or
            // from the inspector.
            mpMainUI.SetCamera(mpInGame.mpCamera.GetComponent<Camera>());
            mpMainUI.mpInGame = mpInGame;
            mpMainUI.Create();
        }
        // Popup_Create runs even when the main UI came from the inspector, and it guards itself
        // against running twice.
        mpMainUI.Popup_Create();
        // The main UI link has to be in place before mpInGame.Create runs.
        mpInGame.mpMainUI = mpMainUI;
        mpInGame.Create();
        // The saved mute flag is applied only after CEffectMgr has been created and built above.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAudio_Mute)
        {
            CEffectMgr.GetInst().DoSoundOff();
        }
        else
        {
            CEffectMgr.GetInst().DoSoundOn();
        }
        mpIAP = unityIAP.instance;
        mpMainUI.mpBottom.Create();
        mpMainUI.mpIAP = mpIAP;
        mpCloudSave = CloudSave.Instance;
        CloudSave.Instance.mpMainScene = this;
        // The purchase singleton gets its main UI reference before InitIAP is called.
        mpIAP.mpMainUI = mpMainUI;
        mpIAP.InitIAP();
       
    }

}

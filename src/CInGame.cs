/*
 * Runs one round of a game in which a vertical stack of ring objects, built from CSV stage tables,
 * is spun around its Y axis by horizontal drags while a ball descends through it. Create resets
 * effects, combo, score and items, then calls Init. Init returns the previous rings to their
 * per-type pools and builds a normal or bonus layout, so DataLoad or BonusMapDataLoad must have
 * filled the matching table first. Update turns drag input into a spin angle with inertia every
 * frame. Combo, fever level, score and gold feed into the player save data kept by the
 * CPlayerDataMgr singleton, whose mComboCount is the combo counter that FeverChk reads.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Many members read CPlayerDataMgr and CTable_LoadMgr singletons directly, so their data must be
/// loaded before Create or Init runs.
/// </summary>
public class CInGame : MonoBehaviour {
    public CTest mpTest;
    public bool mIsMapTest;
    public int mLevel;
    [HideInInspector]
    public int mCircleCnt;
    public GameObject mpCircleListObj;
    /// <summary>
    /// Rings of the current layout from top to bottom: ring i sits at local y = -i under
    /// mpCircleListObj, and its list index equals its mIndex.
    /// </summary>
    public List<CCircle> mpCircleList;
    public CCamera mpCamera;
    Vector2 mTouchDownPos;
    public float mSpeed;
    public CBall mpBall;
    public CEnemy mPFEnemy;
    public int mFeverBlockCnt;
    public List<CEnemy> mpEnemyList;
    /// <summary>
    /// One pool per prefab in CPfMgr.mpPFCircleObj, indexed by ring type. mCurrentCnt counts how
    /// many pooled rings the current layout has taken, and entries past that count are free for
    /// reuse.
    /// </summary>
    List<CCirclePull> mpCirclePullList;
    public List<GameObject> mpItemList;
    public Transform mpEnemyPos;
    public Transform mpItemPos;
    public CMainUI mpMainUI;
    public bool mIsCrash;
    public CEnemyBody[] mPFEnemyArray;
    public List<Dictionary<string, object>> data;
    public List<Dictionary<string, object>> Pattern_data;
    List<Dictionary<string, object>> data1;
    /// <summary>
    /// Filled by DataLoad through CSVReader.Read3. RenderLoad looks it up by stage number, and each
    /// value holds one row per ring from top to bottom.
    /// </summary>
    public Dictionary<int, List<Dictionary<string, object>>> data2; //펫턴 데이터 Key = indext, Count = 난이도

    /// <summary>
    /// Set by Destroy_Circle to the index of the ring just destroyed. FeverTime counts the rings to
    /// turn starting just below it.
    /// </summary>
    public int mCurrentIndex;
    /// <summary>
    /// Ranges from 0 to 3, because FeverChk stops raising it at 3. FeverInit derives mFever_count
    /// from it.
    /// </summary>
    public int mFever_Level;
    public int mFever_count;
    public bool mIsGameStart;
    public bool mIsGamePause;
    public ItemActive misItemActive;
    [HideInInspector]
    public long mScore;
    [HideInInspector]
    public long mPrev_Score;
    [HideInInspector]
    public float mGold_Score;
    [HideInInspector]
    public int mBestCombo;
    [HideInInspector]
    public bool mIsContinue;
    public int mTotalCombo;
    [HideInInspector]
    public bool mIsTest;
    [HideInInspector]
    public bool mIsBonusStage;
    [HideInInspector]
    public int mBonusGold;
    public CFX mpblock_explosion;
    public GameObject mpSky;
    public List<CFX> mpBlock_explosionPullList;
    public Transform mpFx_Pull;
    public GameObject fx_tutorial;

    [HideInInspector]
    private readonly int mMaxStage = 501;
    public int mCombo = 1;
    private bool bPaused = false;
    private Single mBGM_Time_Chk = 0.5f;
    private Single mBGM_Current_Time;

    private float tHeight;
    /// <summary>
    /// Scratch value holding a ring angle in units of 10.8 degrees. The render loops share it
    /// across iterations.
    /// </summary>
    private int temp;
    private List<Dictionary<string, object>> mBonusMapData;
    private Dictionary<int, List<Dictionary<string, object>>> mBonusMapData2;

    void Awake() {
        UnityProxy.DumpTree(gameObject);
        var texts = UnityProxy.FindComponents<Text>(gameObject);
        LanguageHelper.AddonTMPUGUI(texts);
        // Init clears speedHistory, so it has to exist before the first Create or Init call.
        speedHistory = new List<float>();
    }

    /// <summary>
    /// mBestCombo is not reset here, so a best combo carries over between runs until something else
    /// changes it.
    /// </summary>
    public void Score_Init() {

        mScore = 0;
        mPrev_Score = 0;
        mGold_Score = 0;
        mTotalCombo = 0;
    }

    public void Score_calculate(bool mIsFinal) {

        // The cast to int drops the fractional gold, so 12.9 is shown as 12.
        mpMainUI.mpGameEndUI.SetGoldText((int)mGold_Score);
    }

    /// <summary>
    /// Adds three inactive explosion copies to the pool under mpFx_Pull. The tutorial effect is
    /// created only when none exists yet.
    /// </summary>
    public void Fx_Create() {
        if (mpBlock_explosionPullList == null) {
            mpBlock_explosionPullList = new List<CFX>();
        }
        for (int i = 0; i < 3; i++) {
            var nClone = Instantiate(mpblock_explosion, mpFx_Pull);
            nClone.mpParent = mpFx_Pull;
            nClone.gameObject.SetActive(false);
            mpBlock_explosionPullList.Add(nClone);
        }
        if (fx_tutorial == null) {
            fx_tutorial = Instantiate(CPfMgr.GetInst().mpTutorial_fx, transform);
            fx_tutorial.transform.localPosition = new Vector3(0, 0.23f, fx_tutorial.transform.localPosition.z);
            fx_tutorial.SetActive(true);
        }
    }

    /// <summary>
    /// Reuses the first inactive effect in the pool. If every entry is active, it clones entry 0
    /// and appends the clone, so the pool grows as needed and must never be empty.
    /// </summary>
    public void Fx_Active(List<CFX> _FxList, Transform _transform, Vector3 _Pos) {

        bool mIsFind = false;
        for (int i = 0; i < _FxList.Count; ++i) {
            if (!_FxList[i].gameObject.activeInHierarchy) {
                _FxList[i].transform.SetParent(_transform);
                _FxList[i].gameObject.SetActive(true);
                _FxList[i].transform.position = _Pos;
                mIsFind = true;
                break;
            }
        }

        if (!mIsFind) {
            // The clone is created under the first entry's mpParent and then moved to the
            // requested parent, just as a reused entry is.
            var nClone = Instantiate(_FxList[0], _FxList[0].mpParent);
            _FxList.Add(nClone);
            nClone.transform.SetParent(_transform);
            nClone.transform.position = _Pos;
            nClone.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the fever label for the current level, or closes every label at level 0 or on a bonus
    /// stage. mpBall can still be null on the first call, from ComBo_Init during Create.
    /// </summary>
    public void FeverInit() {
        if (mpBall != null) {
            if (mFever_Level == 0 || mIsBonusStage) {
                for (int i = 0; i < mpBall.mpFever_font.Count; ++i) {
                    mpBall.mpFever_font[i].Close();
                }
            }
            else {
                mpBall.mpFever_font[mFever_Level - 1].gameObject.SetActive(true);
            }
        }
        // This is the combo count FeverChk waits for: level 0 needs 3 combos, level 2 needs 5.
        mFever_count = mFever_Level + 3;
        mpMainUI.mpTopUI.SetFeverLv_text();
    }

    /// <summary>
    /// Acts only when the shared combo count exactly equals mFever_count and fever is not already
    /// running. A count that passes the target without hitting it exactly triggers nothing.
    /// </summary>
    public void FeverChk(bool tIsBooster) {

        // 가야될 콤보 수가 아니거

        if (CPlayerDataMgr.GetInst().mComboCount != mFever_count || mpBall.mIsFeverTime) {
            return;
        }
        else {
            CPlayerDataMgr.GetInst().mComboCount = 0;

            // The level stops at 3. At that cap the combo still resets and fever still starts, but
            // no label is swapped.
            if (mFever_Level < 3) {
                if (mFever_Level != 0) {
                    mpBall.mpFever_font[mFever_Level - 1].Close();
                }
                mFever_Level++;
            }
            mpMainUI.mpTopUI.FeverLv_fxOn();
            // FeverInit runs after the increment, so the new label is shown and mFever_count and
            // FeverTime both use the raised level.
            FeverInit();

            // With a booster, the level still goes up, but the ball is not stopped and the rings
            // are not pre-rotated.
            if (!tIsBooster) {
                mpBall.mIsStart = false;
                mpBall.mIsFeverTime = true;
                FeverTime();
            }
            mpMainUI.mpTopUI.SetComboBar();
        }
    }

    /// <summary>
    /// Dropping the pool and list references makes Init build new ones. block_explosion_Init must
    /// run after Fx_Create so the explosion pool exists, and Init needs stage data already loaded.
    /// </summary>
    public void Create() {
        mpCirclePullList = null;
        mpCircleList = null;
        mpEnemyList = null;
        misItemActive = null;
        mpItemList = null;
        if (mpblock_explosion == null) {
            mpblock_explosion = Instantiate(CPfMgr.GetInst().Explosion);
            mpblock_explosion.gameObject.SetActive(false);
        }
        Fx_Create();
        ComBo_Init();
        Score_Init();
        Item_Init();
        Init();
        Sky_Init();
        block_explosion_Init();
        mpMainUI.mpTopUI.SetBest();
        mpTest = mpMainUI.mpTest;
    }

    /// <summary>
    /// Reuses the existing ItemActive and only clears its booster and shield flags.
    /// </summary>
    public void Item_Init() {
        if (misItemActive == null) {
            misItemActive = new ItemActive();
        }
        else {
            misItemActive.mBooster = false;
            misItemActive.mShield = false;
        }
        mIsContinue = false;
    }

    /// <summary>
    /// Calls FeverInit with level 0, which sets mFever_count back to 3.
    /// </summary>
    public void ComBo_Init() {
        mCombo = 0;
        CPlayerDataMgr.GetInst().mComboCount = 0;
        mFever_Level = 0;
        FeverInit();
        mpMainUI.mpTopUI.SetComboBar();
    }
    
    /// <summary>
    /// Restores a saved mid-stage run: scores, fever level, combo counter, combo and shield. Init
    /// calls this right after RenderLoad and runs FeverInit afterwards, so the restored fever level
    /// takes effect.
    /// </summary>
    public void StageTempDataLoad() {
        // 임시 저장 데이터 있으면 가져옴
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsClearData) {
            if (mpMainUI.mpGameTitle != null) {
                mpMainUI.mpGameTitle.CloseTrigger();
            }
            mIsGameStart = true;
            mpBall.mCurrentBlockType = 1;

            mPrev_Score = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Prev_Score;
            mGold_Score = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Gold_Score;
            mScore = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Score;

            mFever_Level = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Fever_Level;
            CPlayerDataMgr.GetInst().mComboCount = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.ComboCount;
            mCombo = CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Combo;
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsShield) {
                mpBall.Shield();
            }
            if (mCombo > 0) {
                mpMainUI.mpTopUI.mpPFCombo.Open();
                mpMainUI.mpTopUI.mpPFCombo.mpComboText.text = mCombo.ToString();
            }
            else {
                mpMainUI.mpTopUI.mpPFCombo.Close();
            }
            mpMainUI.mpTopUI.SetComboBar();
            // With the "#,###" format, a score of 0 gives empty text, and 1234567 gives
            // "1,234,567" using the current culture's group separator.
            mpMainUI.mpTopUI.mpScore.text = mpMainUI.mpInGame.mScore.ToString("#,###");
            mpMainUI.mpTopUI.Score_On();
        }
    }

    /// <summary>
    /// Resets per-round state and rebuilds the layout from pooled rings. The layout must produce at
    /// least one ring, because the camera then targets mpCircleList[0].
    /// </summary>
    public void Init() {
        // 시작시 해야할 일들
        // 맵 랜더링
        // 캐릭터 위치
        // 보드판 위치
        mIsGamePause = false;
        mpMainUI.mpTopUI.Score_Off();
        mCurrentIndex = 0;
        currentAngle = 0.0f;
        currentAngleSpeed = 0;
        speedHistory.Clear();
        mpMainUI.mpTopUI.StageBarInit();
        mpCircleListObj.transform.localRotation = Quaternion.identity;
        mpCamera.Init();
        if (mpCircleList == null) {
            mpCircleList = new List<CCircle>();
        }
        else {
            // Deactivates the previous layout's rings before the list is replaced. Setting every
            // pool's mCurrentCnt to 0 below then lets RenderLoad hand them out again from index 0.
            CircleAllOff();
            CircleListClear();
        }
        if (mpCirclePullList == null) {
            mpCirclePullList = new List<CCirclePull>();
            // One pool per ring prefab, so a ring type can index mpCirclePullList directly.
            for (int i = 0; i < CPfMgr.GetInst().mpPFCircleObj.Length; ++i) {
                var nClone = new CCirclePull();
                nClone.mpCircleList = new List<CCircle>();
                mpCirclePullList.Add(nClone);
            }
        }
        else {
            for (int i = 0; i < CPfMgr.GetInst().mpPFCircleObj.Length; ++i) {
                mpCirclePullList[i].mCurrentCnt = 0;
            }
        }



        if (mpEnemyList == null) {
            mpEnemyList = new List<CEnemy>();
        }
        else {
            EnemyAllOff();
        }

        if (mpItemList == null) {
            mpItemList = new List<GameObject>();
        }
        else {
            ItemAllOff();
        }

        CreateChar();
        // A bonus layout plays when the stage before the current one equals mNextEvent_Stage. For
        // example, with mNextEvent_Stage 10, stage 11 plays a bonus layout from mBonusMapData2,
        // which BonusMapDataLoad must have filled.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage - 1 == CPlayerDataMgr.GetInst().mPlayerSaveData.mStageClearEventData.mNextEvent_Stage) {
            mIsBonusStage = true;
            mBonusGold = 0;
            mpMainUI.mpGameEndUI.mpBonusGem.text = mpMainUI.mpInGame.mBonusGold.ToString();
            BonusRenderLoad();
            mpMainUI.mpTopUI.BonusStageUI();
            mpMainUI.obBonusStage.SetActive(true);
            mpMainUI.mpBonusStage.gameObject.SetActive(true);

        }
        else {
            mpMainUI.mpBonusStage.gameObject.SetActive(false);
            mpMainUI.obBonusStage.SetActive(false);
            mIsBonusStage = false;
            mpMainUI.mpTopUI.BonusStageUI();
            RenderLoad();
            // Saved mid-stage data is restored only for normal stages, after the rings exist.
            StageTempDataLoad();
        }
        FeverInit();
        mpCamera.target = mpCircleList[0].transform;
        mpMainUI.mpTopUI.SetStageInfo();
        mpMainUI.mpTopUI.SetCoin();
        mpMainUI.mpTopUI.SetCash();
        mpMainUI.mpTopUI.SetShield();
    }

    /// <summary>
    /// Creates the ball under this object once and reuses it afterwards. Both paths leave the ball
    /// inactive after calling Create.
    /// </summary>
    public void CreateChar() {

        if (mpBall != null) {
            mpBall.gameObject.SetActive(false);
            mpBall.Create();
        }
        else {
            mpBall = Instantiate(CPfMgr.GetInst().mpPFChar, transform);
            mpBall.SetInGame(this);
            mpBall.gameObject.SetActive(false);
            mpBall.Create();
        }
        mpMainUI.mpTest.Create();
    }
      
    /// <summary>
    /// False starts a fresh run: it shields the ball, resets the score and opens the in-game UI.
    /// True only closes the start UI at the bottom if it is still showing.
    /// </summary>
    public void GameStart(bool misStart) {
        if (!misStart) {
            mpMainUI.mpBottom.GameStart_Close_UI();
            mpBall.Shield();
            mIsGameStart = true;
            mpMainUI.mpInGame.Score_Init();
            mpMainUI.mpMiddleUI.mpClose.gameObject.SetActive(false);
            // Unlike the "#,###" format used elsewhere, a plain ToString shows the reset score as
            // "0".
            mpMainUI.mpTopUI.mpScore.text = mpMainUI.mpInGame.mScore.ToString();
            mpMainUI.mpTopUI.Score_On();
            mpMainUI.mpBottom.Btn_Open(5);
            mpMainUI.mpBottom.mpGemBox.interactable = true;
            mpMainUI.mpBottom.mpGoldBox.interactable = true;
        }
        else {
            if (mpMainUI.mpBottom.gameObject.activeInHierarchy) {
                mpMainUI.mpBottom.GameStart_Close_UI();

            }
        }
    }


    /// <summary>
    /// Replaces the list object, so any code still holding the old reference keeps an empty list.
    /// </summary>
    public void CircleListClear() {
        // 붙일때 주의
        mpCircleList.Clear();
        mpCircleList = null;
        mpCircleList = new List<CCircle>();
    }

    /// <summary>
    /// Spin velocity in degrees per second. Update decays it toward zero and adds it to
    /// currentAngle.
    /// </summary>
    public Single currentAngleSpeed = 0; // 현재 각도의 값
    public Single currentAngle = 0.0f; // 현재 각도의 값

    /// <summary>
    /// The last four or fewer per-frame drag angles. Releasing the drag sums them into a fling
    /// speed.
    /// </summary>
    public List<float> speedHistory;
    private Vector2 startPosition;
    public float maxRotateSpeed; // 회전 속도의 최대치
    public float rotateSpeed; // 회전을 제어하 는 변수

    public float minSwipeDistX;
    public float minSwipeDistY;

    /// <summary>
    /// The local rotateSpeed is the horizontal drag in pixels since the last frame, capped at
    /// maxRotateSpeed. It is divided by screen width and scaled by the rotateSpeed field. For
    /// example, width 1080, a 54 px drag to the right and a field of 300 give value 0.05 and
    /// rotationAngle -15, so dragging right turns the stack by a negative angle.
    /// </summary>
    public void MouseInput2()
    {
        var rotateSpeed = Mathf.Clamp((new Vector3(Input.mousePosition.x, 0) - new Vector3(startPosition.x, 0)).magnitude, 0, maxRotateSpeed); // 회전하는 값의 크기
        float widthx = Screen.width;
        var value = rotateSpeed / widthx; // 스크린 가로 해상도에 따른 회전율
        var rotationAngle = -Mathf.Sign(Input.mousePosition.x - startPosition.x) * value * this.rotateSpeed; // 회전하는 방향에 따른 각도 변경

        if (!mpBall.mIsFeverTime && !mpBall.mIsEvent)
        {
            // Any frame with the pointer over a UI-layer object is skipped entirely, including a
            // release, so releasing over UI produces no fling.
            if (IsPointerOverUIObject(Input.mousePosition))
                return;
            if (Input.GetMouseButtonDown(0))
            {
                speedHistory.Clear();
                currentAngleSpeed = 0;
                startPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                currentAngleSpeed = 0;

                // value is a fraction of screen width here, while the release check below compares
                // the clamped pixel distance with the same minSwipeDistX.
                if (value > minSwipeDistX)
                    speedHistory.Add(rotationAngle);
                else
                    speedHistory.Add(0);

                if (speedHistory.Count > 4)
                    speedHistory.RemoveAt(0);

                // While the button is held, the stack follows the finger directly, and
                // startPosition moves every frame so each delta is per frame.
                currentAngle += rotationAngle;

                startPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0) && rotateSpeed > minSwipeDistX)
            {
                float totalSpeed = 0;
                for (int i = 0; i < speedHistory.Count; ++i)
                    totalSpeed += speedHistory[i];

                // For example, a history of -15, -15, -10 and 0 sums to -40, giving a fling speed
                // of -240 degrees per second.
                currentAngleSpeed = 6 * totalSpeed;
                startPosition = Input.mousePosition;
            }
        }
        else
        {
            // During fever or an event the stack cannot be dragged. Holding the button only
            // cancels any remaining spin and tracks the pointer.
            if (mpBall.mIsFeverTime)
            {
                if (Input.GetMouseButton(0))
                {
                    speedHistory.Clear();
                    currentAngleSpeed = 0;
                    startPosition = Input.mousePosition;
                }
            }
            else
            {
                if (mpBall.mIsEvent && Input.GetMouseButton(0))
                {
                    speedHistory.Clear();
                    currentAngleSpeed = 0;
                    startPosition = Input.mousePosition;
                }
            }
        }
    }

    /// <summary>
    /// Raycasts every EventSystem raycaster at the given position and reports a hit when any result
    /// is on the ELayer.UI layer. It needs an active EventSystem in the scene.
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 touchPos) {
        //Create a PointerEventData with its position set to the touch.
        PointerEventData eventPosition = new UnityEngine.EventSystems.PointerEventData(EventSystem.current);
        eventPosition.position = touchPos;

        //Raycast using the Graphics Raycaster and mouse click position
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventPosition, results);

        for (int i = 0; i < results.Count; ++i) {
            if (results[i].gameObject.layer == (int)ELayer.UI) {
                return true;
            }
        }
        return false;
    }


//Update is called once per frame
    void Update() {
        if (!mIsGamePause) {
            MouseInput2();
            // Lerp with t = 5 * deltaTime keeps about 92 percent of the speed per frame at 60 fps,
            // so -240 becomes about -220 after one frame.
            currentAngleSpeed = Mathf.Lerp(currentAngleSpeed, 0, 5 * Time.deltaTime);
            currentAngle += currentAngleSpeed * Time.deltaTime;
            mpCircleListObj.transform.localRotation = Quaternion.Euler(new Vector3(0, currentAngle, 0));
        }

        // The Escape key toggles the exit popup even while mIsGamePause is set.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (mpMainUI.mpExitPopup.gameObject.activeInHierarchy) {
                mpMainUI.mpExitPopup.Cancel();
            }
            else {
                CEffectMgr.GetInst().Play((int)CEffectMgr.enSound_Effect.SE_UI);
                mpMainUI.mpExitPopup.Open();
            }
        }
    }

    /// <summary>
    /// Returns true for any nonzero value, including NaN, since NaN == 0 is false.
    /// </summary>
    public bool Chk(float Ttemp) {

        if (Ttemp == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Must run before Init picks a bonus stage, because BonusRenderLoad reads mBonusMapData2.
    /// </summary>
    public void BonusMapDataLoad(){
        mBonusMapData = CSVReader.Read("Data/Stage/bonus0");
        mBonusMapData2 = CSVReader.Read3(mBonusMapData);
    }

    /// <summary>
    /// A map test loads the table named by mLevel. Otherwise each file covers a hundred stages:
    /// stages 1 to 100 read level0, stage 250 gives (249)/100 = 2 and reads level2, and stage 501
    /// and above read level100 with mLevel set to 100.
    /// </summary>
    public void DataLoad() {

        if (mIsMapTest) {
            data1 = CSVReader.Read("Data/level" + mLevel.ToString());
        }
        else {
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage >= mMaxStage) {
                data1 = CSVReader.Read("Data/Stage/level100");
                mLevel = 100;
            }
            else {
                int level = (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage - 1) / 100;
                data1 = CSVReader.Read("Data/Stage/level" + level);
                mLevel = level;
            }
        }
        data2 = CSVReader.Read3(data1);
    }

    public bool StageChk(int tIndex) {

        // Reports whether the loaded table has a layout for the given stage key.
        if (data2.ContainsKey(tIndex)) {
            return true;
        }
        else {
            return false;
        }
    }

    private int mtemp_CurrentStage = 0;

    /// <summary>
    /// Builds the stage layout one ring per table row, placing each ring one unit below the last
    /// and turning it by its angle times 10.8 degrees. It finishes with material setup and
    /// PointActive calls.
    /// </summary>
    public void RenderLoad() {
        float y = 0;

        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage >= mMaxStage) {
            // Random.Range with int bounds excludes the upper bound, so this picks 1 to 100.
            mtemp_CurrentStage = UnityEngine.Random.Range(1, 101);
        }
        else {
            mtemp_CurrentStage = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage;
        }
        //도넛형 원판 기본형

        for (int i = 0; i < data2[mtemp_CurrentStage].Count; ++i) {
            int mType = 0;
            // The last row always uses type 0. Other rows use BlockType, or a random type 1 to 6
            // when BlockType is 0.
            if (i != data2[mtemp_CurrentStage].Count - 1) {
                mType = (int)data2[mtemp_CurrentStage][i]["BlockType"] == 0 ? UnityEngine.Random.Range(1, 7) : (int)data2[mtemp_CurrentStage][i]["BlockType"];
            }

            // A free pooled ring of this type is reused. A new one is instantiated and added to
            // the pool only when all of that type are taken.
            if (mpCirclePullList[mType].mpCircleList.Count <= mpCirclePullList[mType].mCurrentCnt) {
                var nClone = Instantiate(CPfMgr.GetInst().mpPFCircleObj[mType], mpCircleListObj.transform);
                nClone.mpInGame = this;
                nClone.Create();
                nClone.mType = mType;
                nClone.mTypeIndex = mpCirclePullList[mType].mCurrentCnt;
                mpCirclePullList[mType].mpCircleList.Add(nClone);
                mpCircleList.Add(mpCirclePullList[mType].mpCircleList[mpCirclePullList[mType].mCurrentCnt]);
                mpCirclePullList[mType].mCurrentCnt++;
            }
            else {
                mpCircleList.Add(mpCirclePullList[mType].mpCircleList[mpCirclePullList[mType].mCurrentCnt]);
                mpCirclePullList[mType].mCurrentCnt++;
            }

            // Index i is the ring just appended, which holds only because Init empties
            // mpCircleList before this loop.
            mpCircleList[i].mIndex = i;
            mpCircleList[i].transform.localPosition = new Vector3(0, y, 0);

            if (i == 0) {
                if ((int)data2[mtemp_CurrentStage][i]["Random"] == 0) {
                    temp = (int)data2[mtemp_CurrentStage][i]["Fix"];
                }
                else {
                    // Random angles come from LeftAngle up to, but not including, RightAngle.
                    temp = UnityEngine.Random.Range((int)data2[mtemp_CurrentStage][i]["LeftAngle"], (int)data2[mtemp_CurrentStage][i]["RightAngle"]);
                }
                mpCircleList[i].mAngel = temp;
                mpCircleList[i].mDisable_Piece[0].gameObject.layer = 16;
                mpCircleList[i].mEnable_Piece[0].gameObject.layer = 10;
                mpCircleList[i].transform.rotation = Quaternion.Euler(0, temp * 10.8f, 0);
            }
            else {
                if (i == data2[mtemp_CurrentStage].Count - 1) {
                    mpCircleList[i].mDisable_Piece[0].gameObject.layer = 15;
                    mpCircleList[i].transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else {
                    if ((int)data2[mtemp_CurrentStage][i]["Random"] == 0) {
                        temp = (int)data2[mtemp_CurrentStage][i]["Fix"];
                    }
                    else {
                        temp = UnityEngine.Random.Range((int)data2[mtemp_CurrentStage][i]["LeftAngle"], (int)data2[mtemp_CurrentStage][i]["RightAngle"]);
                    }
                    mpCircleList[i].mEnable_Piece[0].gameObject.layer = 10;
                    // Types 4 to 6 map to 1 to 3 for the offset. For example, a previous ring of
                    // type 5 (mapped to 2) at angle 7, a current type 1, and a row value of 3 give
                    // temp1 = 1 and an angle of 7 - 1 + 3 = 9, or 97.2 degrees.
                    var index1 = mpCircleList[i - 1].mType <= 3 ? mpCircleList[i - 1].mType : mpCircleList[i - 1].mType - 3;
                    var index2 = mpCircleList[i].mType <= 3 ? mpCircleList[i].mType : mpCircleList[i].mType - 3;
                    var temp1 = index1 - index2;
                    // Each middle ring's angle builds on the previous ring's stored mAngel, so the
                    // row value is relative, not absolute.
                    temp = (mpCircleList[i - 1].mAngel - temp1) + temp;
                    mpCircleList[i].mAngel = temp;
                    mpCircleList[i].mDisable_Piece[0].gameObject.layer = 9;
                    mpCircleList[i].transform.rotation = Quaternion.Euler(0, temp * 10.8f, 0);
                }
            }
            y -= 1;
            CircleOn(i);
        }
        // On a stage the player has asked for help on at least twice, one random ring from index
        // 10 to 19 gets an item. This needs at least 20 rings.
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mStage == CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage && CPlayerDataMgr.GetInst().mPlayerSaveData.mpHelp.mCount >= 2) {
            mpCircleList[UnityEngine.Random.Range(10, 20)].CreateItem();
        }
        Block_Init();
        BlockChk();
    }

    /// <summary>
    /// Follows the same placement rules as RenderLoad, but uses a random bonus layout, sets
    /// different layers on piece 0 and adds no help item.
    /// </summary>
    public void BonusRenderLoad() {
        float y = 0;
        // This local shadows the field. It picks a key from 1 to Count - 1, since the upper bound
        // is excluded.
        int mtemp_CurrentStage = UnityEngine.Random.Range(1, mBonusMapData2.Count);
        //도넛형 원판 기본형

        for (int i = 0; i < mBonusMapData2[mtemp_CurrentStage].Count; ++i) {
            int mType = 0;
            if (i != mBonusMapData2[mtemp_CurrentStage].Count - 1) {
                mType = (int)mBonusMapData2[mtemp_CurrentStage][i]["BlockType"] == 0 ? UnityEngine.Random.Range(1, 7) : (int)mBonusMapData2[mtemp_CurrentStage][i]["BlockType"];
            }

            if (mpCirclePullList[mType].mpCircleList.Count <= mpCirclePullList[mType].mCurrentCnt) {
                var nClone = Instantiate(CPfMgr.GetInst().mpPFCircleObj[mType], mpCircleListObj.transform);
                nClone.mpInGame = this;
                nClone.Create();
                nClone.mType = mType;
                nClone.mTypeIndex = mpCirclePullList[mType].mCurrentCnt;
                mpCirclePullList[mType].mpCircleList.Add(nClone);
                mpCircleList.Add(mpCirclePullList[mType].mpCircleList[mpCirclePullList[mType].mCurrentCnt]);
                mpCirclePullList[mType].mCurrentCnt++;
            }
            else {
                mpCircleList.Add(mpCirclePullList[mType].mpCircleList[mpCirclePullList[mType].mCurrentCnt]);
                mpCirclePullList[mType].mCurrentCnt++;
            }

            mpCircleList[i].mIndex = i;
            mpCircleList[i].transform.localPosition = new Vector3(0, y, 0);

            if (i == 0) {
                if ((int)mBonusMapData2[mtemp_CurrentStage][i]["Random"] == 0) {
                    temp = (int)mBonusMapData2[mtemp_CurrentStage][i]["Fix"];
                }
                else {
                    temp = UnityEngine.Random.Range((int)mBonusMapData2[mtemp_CurrentStage][i]["LeftAngle"], (int)mBonusMapData2[mtemp_CurrentStage][i]["RightAngle"]);
                }
                mpCircleList[i].mAngel = temp;
                mpCircleList[i].mDisable_Piece[0].gameObject.layer = 16;
                mpCircleList[i].mEnable_Piece[0].gameObject.layer = 21;
                mpCircleList[i].transform.rotation = Quaternion.Euler(0, temp * 10.8f, 0);
            }
            else {
                if (i == mBonusMapData2[mtemp_CurrentStage].Count - 1) {
                    mpCircleList[i].mDisable_Piece[0].gameObject.layer = 22;
                    mpCircleList[i].transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else {
                    if ((int)mBonusMapData2[mtemp_CurrentStage][i]["Random"] == 0) {
                        temp = (int)mBonusMapData2[mtemp_CurrentStage][i]["Fix"];
                    }
                    else {
                        temp = UnityEngine.Random.Range((int)mBonusMapData2[mtemp_CurrentStage][i]["LeftAngle"], (int)mBonusMapData2[mtemp_CurrentStage][i]["RightAngle"]);
                    }
                    mpCircleList[i].mEnable_Piece[0].gameObject.layer = 21;
                    var index1 = mpCircleList[i - 1].mType <= 3 ? mpCircleList[i - 1].mType : mpCircleList[i - 1].mType - 3;
                    var index2 = mpCircleList[i].mType <= 3 ? mpCircleList[i].mType : mpCircleList[i].mType - 3;
                    var temp1 = index1 - index2;
                    temp = (mpCircleList[i - 1].mAngel - temp1) + temp;
                    mpCircleList[i].mAngel = temp;
                    mpCircleList[i].mDisable_Piece[0].gameObject.layer = 20;
                    mpCircleList[i].transform.rotation = Quaternion.Euler(0, temp * 10.8f, 0);
                }
            }
            y -= 1;
            CircleOn(i);
        }
        Block_Init();
        BlockChk();
    }

    /// <summary>
    /// Gives every explosion mesh the disabled-block material of the selected hero's BI value.
    /// Values below 10 get a leading zero, so 7 loads disable_07 and 12 loads disable_12.
    /// </summary>
    public void block_explosion_Init() {
        for (int i = 0; i < mpBlock_explosionPullList.Count; i++) {
            var temp = mpBlock_explosionPullList[i].GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int j = 0; j < temp.Length; j++) {
                if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"] < 10) {
                    temp[j].material = Resources.Load<Material>("Prefabs/Block/disable_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                }
                else {
                    temp[j].material = Resources.Load<Material>("Prefabs/Block/disable_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                }
            }
        }
    }
    /// <summary>
    /// Picks the sky material from the selected hero's BGI value, with the same leading-zero rule
    /// for values below 10.
    /// </summary>
    public void Sky_Init() {
        if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BGI"] < 10) {
            mpSky.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Prefabs/Sky/sky_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BGI"]);
        }
        else {
            mpSky.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Prefabs/Sky/sky_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BGI"]);

        }
    }

    /// <summary>
    /// Assigns the selected hero's enable and disable block materials to every piece of every ring,
    /// loading the material again for each comparison and assignment.
    /// </summary>
    public void Block_Init() {

        for (int i = 0; i < mpCircleList.Count; ++i) {
            for (int j = 0; j < mpCircleList[i].mEnable_Piece.Length; ++j) {
                if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"] < 10) {
                    if (mpCircleList[(i)].mEnable_Piece[j].mpMeshRenderer.material != Resources.Load<Material>("Prefabs/Block/enable_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"])) {
                        mpCircleList[(i)].mEnable_Piece[j].mpMeshRenderer.material = Resources.Load<Material>("Prefabs/Block/enable_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                    }
                }
                else {
                    if (mpCircleList[(i)].mEnable_Piece[j].mpMeshRenderer.material != Resources.Load<Material>("Prefabs/Block/enable_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"])) {
                        mpCircleList[(i)].mEnable_Piece[j].mpMeshRenderer.material = Resources.Load<Material>("Prefabs/Block/enable_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                    }
                }
            }
            for (int j = 0; j < mpCircleList[i].mDisable_Piece.Length; ++j) {
                if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"] < 10) {
                    if (mpCircleList[(i)].mDisable_Piece[j].GetComponent<MeshRenderer>().material != Resources.Load<Material>("Prefabs/Block/disable_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"])) {
                        mpCircleList[(i)].mDisable_Piece[j].GetComponent<MeshRenderer>().material = Resources.Load<Material>("Prefabs/Block/disable_0" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                    }
                }
                else {
                    if (mpCircleList[(i)].mDisable_Piece[j].GetComponent<MeshRenderer>().material != Resources.Load<Material>("Prefabs/Block/disable_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"])) {
                        mpCircleList[(i)].mDisable_Piece[j].GetComponent<MeshRenderer>().material = Resources.Load<Material>("Prefabs/Block/disable_" + CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["BI"]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls PointActive on every ring except the first one.
    /// </summary>
    public void BlockChk() {
        for (int i = 0; i < mpCircleList.Count; ++i) {
            if (mpCircleList.Count - 1 > i) {
                mpCircleList[i + 1].PointActive();
            }
        }
    }

    /// <summary>
    /// Resets each enemy, hides it and moves it back under mpEnemyPos so it can be used again.
    /// </summary>
    public void EnemyAllOff() {
        for (int i = 0; i < mpEnemyList.Count; ++i) {
            mpEnemyList[i].Init();
            mpEnemyList[i].gameObject.SetActive(false);
            mpEnemyList[i].transform.SetParent(mpEnemyPos);
        }
    }

    public void EnemyOn(int tIndex) {
        mpEnemyList[tIndex].gameObject.SetActive(true);
    }

    public void ItemAllOff() {
        for (int i = 0; i < mpItemList.Count; ++i) {
            mpItemList[i].gameObject.SetActive(false);
            mpItemList[i].transform.SetParent(mpItemPos);
        }
    }

    /// <summary>
    /// Also activates the item's first child, which ItemAllOff leaves as it is.
    /// </summary>
    public void ItemOn(int tIndex) {
        mpItemList[tIndex].gameObject.SetActive(true);
        mpItemList[tIndex].transform.GetChild(0).gameObject.SetActive(true);
    }

    public void CircleAllOff() {
        for (int i = 0; i < mpCircleList.Count; ++i) {
            CircleOff(i);
        }
    }

    /// <summary>
    /// Turns the mFever_Level + 2 rings below the current one toward fixed Y angles over 0.4
    /// seconds. For example, at level 1 and index 5, rings 6 to 8 turn.
    /// </summary>
    public void FeverTime() {
        mFeverBlockCnt = mFever_Level + 2;

        // Near the bottom, only rings up to index 28 turn. For example, at index 27 and level 3,
        // 27 + 5 = 32 is at least 30, so only ring 28 turns.
        if ((mCurrentIndex + mFeverBlockCnt) >= 30) {

            for (int i = mCurrentIndex + 1; i < 29; ++i) {
                // Types 1 and 4, 2 and 5, and 3 and 6 share target angles. DORotate tweens to an
                // absolute rotation, not an offset.
                switch (mpCircleList[i].mType) {
                    case 1:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 6, 0), 0.4f);
                        break;
                    case 2:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 12, 0), 0.4f);
                        break;
                    case 3:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 17.3f, 0), 0.4f);
                        break;
                    case 4:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 6, 0), 0.4f);
                        break;
                    case 5:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 12, 0), 0.4f);
                        break;
                    case 6:
                        mpCircleList[i].transform.DORotate(new Vector3(0, 17.3f, 0), 0.4f);
                        break;
                }
            }

        }
        else {
            for (int i = 1; i < mFeverBlockCnt + 1; ++i) {
                switch (mpCircleList[mCurrentIndex + i].mType) {
                    case 1:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 6, 0), 0.4f);
                        break;
                    case 2:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 12, 0), 0.4f);
                        break;
                    case 3:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 17.3f, 0), 0.4f);
                        break;
                    case 4:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 6, 0), 0.4f);
                        break;
                    case 5:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 12, 0), 0.4f);
                        break;
                    case 6:
                        mpCircleList[mCurrentIndex + i].transform.DORotate(new Vector3(0, 17.3f, 0), 0.4f);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps mIsActive in step with the GameObject's active state. Destroy_chk relies on mIsActive.
    /// </summary>
    public void CircleOn(int tIndex) {
        mpCircleList[tIndex].mIsActive = true;
        mpCircleList[tIndex].gameObject.SetActive(true);
    }

    public void CircleOff(int tIndex) {
        mpCircleList[tIndex].mIsActive = false;
        mpCircleList[tIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the camera to the next ring, or to this object after the last ring. It records the
    /// index, hides this ring and the one above it if still active, then refreshes the stage bar.
    /// </summary>
    public void Destroy_Circle(int tIndex) {
        if (mpCircleList.Count - 1 > tIndex) {
            mpCamera.target = mpCircleList[tIndex + 1].transform;
        }
        else {
            mpCamera.target = this.transform;
        }
        CEffectMgr.GetInst().Play(0);
        // Decrements the pool counter of this ring's type. Init resets every counter to 0 anyway.
        mpCirclePullList[mpCircleList[tIndex].mType].mCurrentCnt--;
        mCurrentIndex = tIndex;
        CircleOff(tIndex);
        Destroy_chk(tIndex - 1);
        mpMainUI.mpTopUI.SetStageBar();
    }

    public void Destroy_chk(int tIndex) {

        if (tIndex >= 0) {
            if (mpCircleList[tIndex].mIsActive) {
                CircleOff(tIndex);
            }
        }
    }

    /// <summary>
    /// Both branches advance the current and max stage. They differ only in whether DataLoad
    /// reloads the table. For example, clearing stage 100 with no key 101 loaded triggers a reload,
    /// and DataLoad computes (101 - 1) / 100 = 1 and reads level1.
    /// </summary>
    public void StageClear() {
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1 > mMaxStage) {
            // Beyond mMaxStage, the table is reloaded only when key 100 is missing, which switches
            // DataLoad to the level100 file.
            if (data2.ContainsKey(100)) {
                CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage++;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mMaxStage++;

            }
            else {
                CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage++;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mMaxStage++;

                DataLoad();

            }
        }
        else {
            if (data2.ContainsKey(CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + 1)) {
                CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage++;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mMaxStage++;
            }
            else {
                CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage++;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mMaxStage++;
                DataLoad();

            }
        }
        // Progress is saved right away after every stage clear.
        CPlayerDataMgr.GetInst().Player_Save();
    }

    public float GetGoldChk() {
        // Integer division steps the bonus every ten stages: stage 47 gives 2 + 4 * 0.1 = 2.4, and
        // stage 9 gives 2.0.
        return 2 + ((CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage / 10) * 0.1f); // 피버타임중이 아닐때
    }

    /// <summary>
    /// A perfect hit scores stage * 2 + stage * (combo + 1), and a normal hit scores stage + stage
    /// * (combo + 1). For example, a perfect hit at stage 12 with combo 3 scores 24 + 48 = 72,
    /// which becomes 288 at fever level 2. A perfect hit also doubles the gold.
    /// </summary>
    public void SetScore(bool tIsPerfect) {
        long temp = 0;
        float temp1 = 0;

        if (tIsPerfect) {
            temp = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage * 2 + (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage * (mCombo + 1));
            temp1 = GetGoldChk() * 2;
        }
        else {
            temp = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage + (CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage * (mCombo + 1));
            temp1 = GetGoldChk();
        }

        if (mFever_Level > 0) {
            temp *= FeverLevelScore(mFever_Level);
            mScore += temp;
        }
        else {
            mScore += temp;
        }
        mGold_Score += temp1;
        // The floating score popup gets the value cast to int, while mScore stays a long.
        mpMainUI.mpMiddleUI.InstScore((int)temp);
        mpMainUI.mpTopUI.mpScore.text = mScore.ToString("#,###");
    }

    /// <summary>
    /// Returns 2 to the power tLv for tLv of 1 or more, so level 3 gives 8. Any tLv of 1 or less
    /// returns 2.
    /// </summary>
    public int FeverLevelScore(int tLv) {
        int temp = 2;

        for (int i = 1; i < tLv; ++i) {
            temp = temp * 2;
        }
        return temp;

    }

    /// <summary>
    /// The best combo is updated regardless of the result. The return value is true only when the
    /// score is strictly higher than the stored best, so an equal score does not count.
    /// </summary>
    public bool SetBestScore() {

        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mBestCombo < mBestCombo) {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mBestCombo = mBestCombo;
            mpMainUI.mpTopUI.SetBest();
        }
        //현재 점수가 최고 점수보다 높을 경우
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mBestScore < mScore) {
            CPlayerDataMgr.GetInst().mPlayerSaveData.mBestScore = mScore;
            mpMainUI.mpTopUI.SetBest();
            ReportScore(mScore);
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// 스코어 보고하기
    /// </summary>
    /// <param name="_Score">스코어</param>
    public void ReportScore(long _Score) {
    }

    /// <summary>
    /// bPaused is separate from mIsGamePause, so the application pausing does not by itself stop
    /// the rotation in Update.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
            bPaused = true;
        }
        else {
            if (bPaused) {
                bPaused = false;
            }
        }
    }

    private void OnApplicationQuit() {
    }
}

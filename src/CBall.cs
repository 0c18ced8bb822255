/*
 * Drives a bouncing player character. Each physics step FixedUpdate spins the model and moves it
 * vertically, unless mIsEvent freezes it. Char_Move chooses a per-state integrator that places the
 * ball at _posY plus a projectile-arc height computed from _jumpTime. Collisions and triggers are
 * dispatched by the other object's layer number. They call the Start* methods to restart the arc
 * and change mState, update combo, score and fever on the owning CInGame, and end, clear or
 * continue the run. SetInGame must run before Create, because Create calls Init and CreateJump,
 * which read mpInGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Every lookup into the character dictionary and the hero tables is keyed by the selected
/// character number in the player save data, so that number must already exist in those tables.
/// </summary>
public class CBall : MonoBehaviour
{
    /// <summary>
    /// Assigned only through SetInGame; nearly every method dereferences it.
    /// </summary>
    CInGame             mpInGame;
    private Rigidbody   mpRigidbody;
    private CapsuleCollider mpCapsuleCollider;

    /// <summary>
    /// Caches one instantiated model per character number, filled lazily by Char_Init; switching
    /// characters hides the old model instead of destroying it, so it is reused when selected
    /// again.
    /// </summary>
    public Dictionary<int, CCharacter_info>         mpDic_Character_info;
    /// <summary>
    /// Parent of the character model; Char_rotator spins it and the Scale coroutine squashes it.
    /// </summary>
    public Transform                                mChar_Rotation;
    /// <summary>
    /// Handle of the last started Scale coroutine, kept so StartJump can stop it before starting a
    /// new one and two coroutines never fight over the scale.
    /// </summary>
    private Coroutine                               co_JumpAni;
    /// <summary>
    /// Read by Combo: 1 means an earlier pass is already counted, so the next pass raises the
    /// combo; StartCrushJump and the death and test-clear paths put it back to 0.
    /// </summary>
    public int                                      mCurrentBlockType;

    public GameObject                               mpShield;
    public GameObject                               mpShield_End;
    public GameObject                               mpChar_Fx;

    public GameObject                               mpPF_Fx_mesh_touch;
    public GameObject                               mpBooster_Fx;

    /// <summary>
    /// While true, a layer 10 hit starts a fever jump, StartJump turns a landing into SUPERJUMP,
    /// and Combo returns early.
    /// </summary>
    public bool                                     mIsFeverTime;
    /// <summary>
    /// Becomes true on a layer 10 crush or a layer 21 hit; while it is true, a layer 9 landing
    /// schedules the First_Jump death check and a layer 20 hit kills the ball.
    /// </summary>
    public bool                                     mIsStart;
    private bool                                    mDieChk;
    /// <summary>
    /// Makes the stage-clear and bonus-end blocks run once between calls to Init.
    /// </summary>
    private bool                                    mIsClear;

    /// <summary>
    /// Per-second rates used by Scale: ScaleXZ widens X and Z while ScaleY flattens Y, and the
    /// reverse on the way back.
    /// </summary>
    public float                                    ScaleXZ = 2.0f;
    public float                                    ScaleY = 6.0f;
    /// <summary>
    /// Multiplier on Time.deltaTime for every arc integrator and for the booster timer, so raising
    /// it speeds up both.
    /// </summary>
    public float                                    _speed = 1.0f;
    #region Jump

    #region member
    /// <summary>
    /// Cached in CreateJump; the integrators and Start* methods read it, so CreateJump must have
    /// run first, which Init does through Char_Init.
    /// </summary>
    private Transform                               _transform;
    private bool                                    _isJumping;
    private bool                                    _isFeverJumping;
    private bool                                    _isCrushJumping;
    /// <summary>
    /// Launch height of the current arc; each Start* method sets it to the current y and zeroes
    /// _jumpTime, so every bounce starts from the contact point.
    /// </summary>
    public float                                    _posY;
    public float                                    _gravity;
    /// <summary>
    /// Initial upward speed for JUMP; Char_Init sets it, and _CrushJumpPower to the same value,
    /// from the hero table's JumpPower plus the level bonus.
    /// </summary>
    public float                                    _jumpPower;
    public float                                    _CrushJumpPower;
    public float                                    _FeverJumpPower;
    public float                                    _BoosterPower;
    /// <summary>
    /// Multiplier applied to _jumpPower by SuperJump_Event; read from the hero table's SuperJump
    /// column in Char_Init.
    /// </summary>
    public float                                    _SuperJump;
    /// <summary>
    /// Time elapsed along the current arc, advanced by the integrator of the active state.
    /// </summary>
    public float                                    _jumpTime;
    #endregion

    /// <summary>
    /// Climbs 0.1 units every 0.03 s until the ball is 3 units above its start. Starting at y = -2,
    /// for example, the target is 1, reached after about 30 steps, roughly 0.9 s. During the climb
    /// mState is IDLE (Booster set it), so Char_Move does not fight this motion. At the end it
    /// consumes one booster item, zeroes the booster timer, clears boosterChk and hands control to
    /// Booster_Event by entering BOOSTER.
    /// </summary>
    IEnumerator Booster_Start()
    {
        Fever_OnMaterial();
        mpBooster_Fx.SetActive(true);
        Vector3 temp = transform.localPosition;
        float mpos_y = 3.0f + temp.y;
        while (true)
        {
            temp = transform.localPosition;
            if (temp.y >= mpos_y)
                break;
            // Local x and z are forced to 0 on every step of the climb.
            transform.localPosition = new Vector3(0, transform.localPosition.y + 0.1f, 0);
            yield return new WaitForSeconds(0.03f);
        }
        // Only the in-memory count is decremented; the save data is not written here.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mItemData.mBooster--;
        mCurrnetBoosterTime = 0;
        boosterChk = false;
        mState = STATE.BOOSTER;
        yield return null;
    }
    /// <summary>
    /// Booster duration in _speed-scaled seconds, measured by Booster_Event.
    /// </summary>
    private float mBoosterTime = 1.5f;
    /// <summary>
    /// While true, FixedUpdate skips both rotation and movement, so the ball hangs in place;
    /// DestroyShield sets it for 0.5 s.
    /// </summary>
    public bool                                     mIsEvent;

    /// <summary>
    /// Create fills this list with one hidden, ball-parented instance per font prefab from CPfMgr.
    /// </summary>
    public List<CFX>                                mpFever_font;
    #region propertyMethod //게터 세터 설정

    public STATE GetSTATE()
    {
        return mState;
    }

    /// <summary>
    /// Acts only when CInGame's booster flag is set and the ball is active in the hierarchy. It
    /// ends fever, snaps the ball to its start height through CreateJump, parks the state at IDLE
    /// so no integrator runs during the climb, and starts Booster_Start. It then clears the flag so
    /// a later call cannot start a second climb. Without the flag it just falls back to JUMP.
    /// </summary>
    public void Booster() {
        if (mpInGame.misItemActive.mBooster)
        {
            if (gameObject.activeInHierarchy)
            {
                mIsFeverTime = false;
                mpChar_Fx.SetActive(false);
                mIsStart = false;
                CreateJump();
                STATEInit();
                StartCoroutine(Booster_Start());
                mpInGame.misItemActive.mBooster = false;
            }
        }else
        {
            mState = STATE.JUMP;
        }

    }
    /// <summary>
    /// Resets per-run flags, creates the character effect once, and rebuilds the model through
    /// Char_Init. It then places the ball at local y = 3 - mCurrentIndex (index 5 gives -2), zeroes
    /// rigidbody velocity and restores the normal material. Char_Init must come before
    /// Fever_OffMaterial, because the material methods index the character dictionary, which
    /// Char_Init fills. The state ends as JUMP.
    /// </summary>
    public void Init()
    {
        mIsFeverTime = false;
        mIsComboChk = false;
        mIsClear = false;
        mIsEvent = false;
        if (mpChar_Fx == null)
        {
            mpChar_Fx = Instantiate(CPfMgr.GetInst().mpPFChar_Fx[0], this.transform);
            mpChar_Fx.transform.localPosition = new Vector3(0, 1.8f, 0);
        }
        gameObject.SetActive(true);
        Char_Init();
        mIsStart = false;
        this.mChar_Rotation.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        this.mChar_Rotation.rotation = Quaternion.identity;
        mpRigidbody.velocity = new Vector3(0, 0, 0);
        this.transform.localPosition = new Vector3(0, (3 - mpInGame.mCurrentIndex), 0);
        Fever_OffMaterial();
        STATEInit();
        mState = STATE.JUMP;
        this.mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Arms the shield only outside a continue and when the player owns at least one; the count is
    /// decremented in First_Jump when the shield is used up, not here.
    /// </summary>
    public void Shield() {
        if(!mpInGame.mIsContinue && CPlayerDataMgr.GetInst().mPlayerSaveData.mItemData.mShield > 0 )
        {
            mpShield.SetActive(true);
            mpInGame.misItemActive.mShield = true;
            CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsShield = true;
        }
    }
    /// <summary>
    /// The first time a character number is seen, this instantiates its prefab, treats the first
    /// child as the body, records that body's local rotation and scale as its baseline, and parents
    /// it under mChar_Rotation. Every call resets the model and body to those baselines, resets the
    /// arc through CreateJump, and reloads the jump values from the hero table.
    /// </summary>
    public void Char_Init() {
        this.mChar_Rotation.rotation = Quaternion.identity;

        if (!mpDic_Character_info.ContainsKey(CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum))
        {
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum] = Instantiate(CPfMgr.GetInst().mpCharatcters[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]);
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).gameObject;
            // The body baseline position is fixed at zero rather than read from the prefab, unlike
            // the rotation and scale.
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalPosition = new Vector3(0, 0, 0);
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalScale = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody.transform.localScale;
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalRotation = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody.transform.localRotation;
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.SetParent(mChar_Rotation);
        }
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].gameObject.SetActive(true);
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Model offset of -0.5 on Y relative to the rotation pivot.
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.localRotation = Quaternion.identity;
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody.transform.localPosition = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalPosition;
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody.transform.localRotation = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalRotation;
        mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mpBody.transform.localScale = mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLocalScale;
        CreateJump();
        int tInt;
        // The table value is boxed, and unboxing needs its exact type. TryParse on its text picks
        // the int cast for whole numbers and the float cast otherwise. A value stored as some
        // other type, such as double, would throw InvalidCastException in the else branch.
        if (int.TryParse(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpPower"].ToString(), out tInt) == true)
        {
            _CrushJumpPower = JumpCalculation((int)(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpPower"]));
            _jumpPower = JumpCalculation((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpPower"]);
        }else
        {
            _CrushJumpPower = JumpCalculation((float)(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpPower"]));
            _jumpPower = JumpCalculation((float)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpPower"]);
        }
        if (int.TryParse(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["SuperJump"].ToString(), out tInt) == true)
        {
            _SuperJump = (int)(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["SuperJump"]);
        }
        else
        {
            _SuperJump = (float)(CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["SuperJump"]);
        }
        // Prefab spawned on layer 16 hits as a touch effect.
        mpPF_Fx_mesh_touch = CPfMgr.GetInst().mpPFChar_Fx[1];
    }
    /// <summary>
    /// Adds 0.1 per hero level to the table value: level 3 with JumpPower 10 gives 10.3.
    /// </summary>
    public float JumpCalculation(float tJump)
    {
        return CPlayerDataMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].mLevel * 0.1f + tJump;
    }
    /// <summary>
    /// Does nothing if the index is already selected. Otherwise it hides the current model (it
    /// stays cached), stores the new index, rebuilds the character and the sky, block and explosion
    /// setups in CInGame, then saves.
    /// </summary>
    public void Char_Change(int tIndex)
    {
        if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum != tIndex)
        {
            this.mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].gameObject.SetActive(false);
            CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum = tIndex;
            Char_Init();
            mpInGame.Sky_Init();
            mpInGame.Block_Init();
            mpInGame.block_explosion_Init();
            CPlayerDataMgr.GetInst().Player_Save();
        }
    }
    /// <summary>
    /// The hero table's JumpType chooses the spin axis: 30 and above spins on X, 20 and above on Z,
    /// 10 and above on Y, and anything lower does not spin. BOOSTER always spins at the fixed
    /// factor 6.
    /// </summary>
    public void Char_rotator()
    {
        if (mChar_Rotation == null)
        {
            return;
        }
        if (mState == STATE.BOOSTER)
        {
            
            if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 30)
            {
                mChar_Rotation.transform.Rotate(new Vector3(-400.0f * Time.deltaTime * 6.0f, 0, 0));
            }
            else if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 20)
            {
                mChar_Rotation.transform.Rotate(new Vector3(0, 0, -400.0f * Time.deltaTime * 6.0f));
            }
            else if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 10)
            {
                mChar_Rotation.transform.Rotate(new Vector3(0, -400.0f * Time.deltaTime * 6.0f, 0));
            }
            return;
        }
        // Outside booster, spin speed scales with the combo, capped at 6. Combo 0 does not spin;
        // combo 2 with a 0.02 s step turns 400 x 0.02 x 2 = 16 degrees per step.
        float tRotate = mpInGame.mCombo;
        if(tRotate > 6.0f)
        {
            tRotate = 6.0f;
        }
        if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 30)
        {
            mChar_Rotation.transform.Rotate(new Vector3(-400.0f * Time.deltaTime * tRotate, 0, 0));
        }
        else if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 20)
        {
            mChar_Rotation.transform.Rotate(new Vector3(0, 0, -400.0f * Time.deltaTime * tRotate));
        }
        else if ((int)CTable_LoadMgr.GetInst().mpHeroDic[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum]["JumpType"] >= 10)
        {
            mChar_Rotation.transform.Rotate(new Vector3(0, -400.0f * Time.deltaTime * tRotate, 0));
        }
    }
    /// <summary>
    /// Squash-and-stretch loop run once per bounce. Each frame it widens X and Z and flattens Y
    /// until X reaches 1.2, then reverses until X is back to 1.0. With the default rates, starting
    /// from 1, the squash phase lasts about 0.1 s and drops Y to about 0.4. StartJump may restart
    /// it mid-animation, in which case it continues from the current scale.
    /// </summary>
    private IEnumerator Scale()
    {
        bool tIsShrink = false;
        while (true)
        {
            if (!tIsShrink)
            {
                mChar_Rotation.localScale = new Vector3(mChar_Rotation.localScale.x + (Time.deltaTime * ScaleXZ), (mChar_Rotation.localScale.y - (Time.deltaTime * ScaleY)), mChar_Rotation.localScale.z + (Time.deltaTime * ScaleXZ));
                if (mChar_Rotation.localScale.x >= 1.2f)
                {
                    tIsShrink = true;
                }
            }
            else
            {
                mChar_Rotation.localScale = new Vector3(mChar_Rotation.localScale.x - (Time.deltaTime * ScaleXZ), mChar_Rotation.localScale.y + (Time.deltaTime * ScaleY), mChar_Rotation.localScale.x - (Time.deltaTime * ScaleXZ));
                if (mChar_Rotation.localScale.x <= 1.0f)
                {
                    break;
                }
            }
            yield return null;
        }
        // Snaps to exactly 1, removing the overshoot from the last frame step.
        mChar_Rotation.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    #endregion

    #endregion

    #region UnityMethod //유니티 기본 메소드 . 업데이트 레이캐스트
    /// <summary>
    /// Movement is driven from the physics step; inside FixedUpdate, Unity's Time.deltaTime returns
    /// the fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (mIsEvent == false)
        {
            Char_rotator();
            Char_Move();
        }
        
    }
    /// <summary>
    /// IDLE and any unlisted state run no integrator, so this code leaves the ball's position
    /// unchanged.
    /// </summary>
    public void Char_Move()
    {
        switch (mState)
        {
            case STATE.IDLE:
            default:
                break;
            case STATE.JUMP:
                Jump_Event();
                break;
            case STATE.CRUSH:
                CrushJump_Event();
                break;
            case STATE.FEVER:
                FeverJump_Event();
                break;
            case STATE.SUPERJUMP:
                SuperJump_Event();
                break;
            case STATE.BOOSTER:
                Booster_Event();
                break;
            case STATE.BONUSJUMP:
                BonusJump_Event();
                break;
        }
    }
    #endregion

    #region ClickEvent // 버튼클릭 등 인게임 함수
    /// <summary>
    /// Caches components; Init uses the rigidbody to zero velocity.
    /// </summary>
    private void Awake()
    {
        this.mpRigidbody = GetComponent<Rigidbody>();
        this.mpCapsuleCollider = GetComponent<CapsuleCollider>();
    }
    /// <summary>
    /// Must be called before Create.
    /// </summary>
    public void SetInGame(CInGame tpInGame)
    {
        mpInGame = tpInGame;
    }
    #endregion

    #region SceneLoadMethod //생성 메소드
    /// <summary>
    /// Lazily builds the character dictionary and the shield, shield-end and booster effects, each
    /// parented to the ball at its origin and hidden. On repeat calls it only hides the existing
    /// shield-end and booster effects. It then calls Init.
    /// </summary>
    public void Create()
    {
        if (mpDic_Character_info == null)
        {
            mpDic_Character_info = new Dictionary<int, CCharacter_info>();
        }
        if (mpShield == null)
        {
            mpShield = Instantiate(CPfMgr.GetInst().mpshield_Fx);
            mpShield.transform.SetParent(this.transform);
            mpShield.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mpShield.SetActive(false);
        }
        if (mpShield_End == null)
        {
            mpShield_End = Instantiate(CPfMgr.GetInst().mpshield_end_Fx);
            mpShield_End.transform.SetParent(this.transform);
            mpShield_End.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mpShield_End.SetActive(false);
        }else
        {
            mpShield_End.SetActive(false);
        }
        if (mpBooster_Fx == null)
        {
            mpBooster_Fx = Instantiate(CPfMgr.GetInst().mpBooster_Fx);
            mpBooster_Fx.transform.SetParent(this.transform);
            mpBooster_Fx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mpBooster_Fx.SetActive(false);
        }else
        {
            mpBooster_Fx.SetActive(false);
        }
        // The fever font instances are rebuilt only while the list is empty, so repeat calls do
        // not duplicate them.
        if (mpFever_font.Count == 0 )
        {
            mpFever_font = new List<CFX>();
            for (int i = 0; i < CPfMgr.GetInst().mpFont.Length; i++)
            {
                CFX tShield = Instantiate(CPfMgr.GetInst().mpFont[i],this.transform);
                tShield.mpParent = this.transform;
                tShield.gameObject.SetActive(false);
                mpFever_font.Add(tShield);
            }
            
        }
        Init();
    }

    #endregion

    #region InGame Method
    /// <summary>
    /// IDLE stops Char_Move from applying any arc.
    /// </summary>
    public void STATEInit()
    {
        this.mState = STATE.IDLE;
    }

    /// <summary>
    /// Timeline: after 0.1 s the ball is frozen; 0.2 s later sound 4 plays and the shield is
    /// swapped for its end effect; 0.3 s after that the effect is hidden and the ball resumes, 0.5
    /// s of freeze in total.
    /// </summary>
    public IEnumerator DestroyShield()
    {
        yield return new WaitForSeconds(0.1f);
        mIsEvent = true;
        yield return new WaitForSeconds(0.2f);
        CEffectMgr.GetInst().Play(4);
        mpShield.SetActive(false);
        mpShield_End.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        mpShield_End.SetActive(false);
        mIsEvent = false;
    }

    /// <summary>
    /// Runs 0.03 s after a layer 9 landing during a started run, and only if the state is still
    /// JUMP. An armed shield absorbs the hit: one shield is consumed, the ball switches to
    /// SUPERJUMP and the shield break plays. Without a shield the ball dies: it spawns the death
    /// effect, hides the ball, wipes and saves the stored clear info, then offers a continue if
    /// none has been used yet, or skips straight to the no-clear screen.
    /// </summary>
    public void First_Jump() {
        if (mIsStart && mState == STATE.JUMP)
        {
            if (mpInGame.misItemActive.mShield)
            {
                mState = STATE.SUPERJUMP;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mItemData.mShield -= 1;
                mpInGame.mpMainUI.mpTopUI.SetShield();
                mpInGame.misItemActive.mShield = false;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsShield = false;
                StartCoroutine(DestroyShield());
            }
            else
            {
                CEffectMgr.GetInst().Play(3);
                // Spawned with no parent, so setting localPosition places it in world space.
                GameObject mpChar_die_fX = Instantiate(CPfMgr.GetInst().mpChar_die_Fx);
                mpChar_die_fX.transform.localPosition = this.gameObject.transform.localPosition;

                gameObject.SetActive(false);
                mCurrentBlockType = 0;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsClearData = false;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.ClearStage = 0;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Combo = 0;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.ComboCount = 0;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Fever_Level = 0;
                CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Score = 0;
                CPlayerDataMgr.GetInst().Player_Save();
                if (!mpInGame.mIsContinue)
                {
                    mpInGame.mpMainUI.mpGameEndUI.Init();
                    mpInGame.mpMainUI.mpGameEndUI.Open();
                    mpInGame.mpMainUI.mpGameEndUI.Start_Continue_Event();
                }
                else
                {
                    mpInGame.mpMainUI.mpGameEndUI.OnClickbtn_Skip();
                    mpInGame.mpMainUI.mpTest.noClear_Open();
                }

            }
        }
    }

    /// <summary>
    /// Invoke finds the method by its name string, so renaming First_Jump breaks this call without
    /// a compile error.
    /// </summary>
    public void First_JumpChk() {
        Invoke("First_Jump", 0.03f);
    }

    /// <summary>
    /// Only upgrades JUMP to CRUSH; any other state is left unchanged.
    /// </summary>
    public void First_Crush()
    {
        if (mState == STATE.JUMP)
        {
            mState = STATE.CRUSH;
        }
    }

    public void First_CrushChk()
    {
        Invoke("First_Crush", 0.02f);
    }

    /// <summary>
    /// Ends fever. Clearing mIsStart means later layer 9 landings are not lethal until another
    /// layer 10 or 21 hit restarts the run.
    /// </summary>
    public void SuperJump_()
    {
        if (mState != STATE.SUPERJUMP)
        {
            mState = STATE.SUPERJUMP;
        }
        mIsStart = false;
        mIsFeverTime = false;
        mpChar_Fx.SetActive(false);
        mpInGame.mpMainUI.mpTopUI.SetComboBar();
        mpInGame.mpMainUI.mpTopUI.FeverLvUp_fxOff();

    }

    /// <summary>
    /// Delays SuperJump_ by 0.1 s, again by method name.
    /// </summary>
    public void SuperJumpChk()
    {
        Invoke("SuperJump_", 0.1f);
    }


    /// <summary>
    /// Reacts according to the layer number of the object hit; layer 11 does nothing here, because
    /// OnTriggerEnter handles it.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.layer)
        {
            case 11:
                break;
            // Outside booster, the ball bounces, and once the run has started the delayed
            // First_Jump check is also scheduled. StartJump runs right after scheduling, so by the
            // time the check fires the state is normally JUMP again.
            case 9:
                if (mState != STATE.BOOSTER)
                {
                    if (!mIsStart)
                    {
                        StartJump();
                    }
                    else
                    {
                        First_JumpChk();
                        StartJump();
                    }
                }
                else
                {
                    // Booster_Event puts the timer back to 0 when the booster time runs out, so 0
                    // here means the booster is over and a normal bounce resumes. Otherwise the
                    // ball keeps boosting from this point, scores and breaks the piece.
                    if (mCurrnetBoosterTime == 0)
                    {
                        mState = STATE.JUMP;
                        StartJump();
                    }
                    else
                    {
                        StartBooster();
                        mpInGame.SetScore(true);
                        collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                    }
                }


                break;
            case 10:
                {
                    // Passes CInGame's own mIsGameStart flag to GameStart on every layer 10 hit.
                    mpInGame.GameStart(mpInGame.mIsGameStart);
                    if (mState != STATE.BOOSTER)
                    {
                        mDieChk = false;
                        collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                        if (mIsFeverTime)
                        {
                            StartFeverJump();
                        }
                        else
                        {
                            mIsStart = true;
                            First_CrushChk();
                            StartCrushJump();
                        }
                    }
                    else
                    {
                        if (mCurrnetBoosterTime == 0)
                        {
                            StartCrushJump();
                            // Applied after StartCrushJump because that method restores the normal
                            // material outside fever; reversing the order would lose the booster
                            // look.
                            Fever_OnMaterial();
                        }
                        else
                        {
                            StartBooster();
                            mpInGame.SetScore(true);
                            collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                        }
                    }
                    break;
                }
            case 14:
                StartJump();


                break;
            // Stage end. In test mode the first hit clears the stage, and every hit hides the ball
            // and resets combo, fever and items. In normal play the first hit copies scores, fever
            // level, combo and stage into the saved clear info, shows the clear UI, stops the run
            // and resets items. Both paths bounce and spawn a firework on the last circle.
            case 15:
                if (mpInGame.mIsTest)
                {
                    if (!mIsClear)
                    {
                        mIsClear = true;
                        mpInGame.StageClear();
                        mpInGame.mpMainUI.mpTest.Clear_Open();

                    }
                    GameObject mpChar_die_fX = Instantiate(CPfMgr.GetInst().mpChar_die_Fx);
                    mpChar_die_fX.transform.localPosition = this.gameObject.transform.localPosition;

                    gameObject.SetActive(false);
                    mpInGame.SetBestScore();
                    mpInGame.mpMainUI.mpGameEndUI.TestMode();
                    mpInGame.mCombo = 0;
                    CPlayerDataMgr.GetInst().mComboCount = 0;
                    mCurrentBlockType = 0;
                    mpInGame.mFever_Level = 0;
                    mpInGame.FeverInit();

                    mpInGame.mpMainUI.mpTopUI.SetComboBar();
                    mpChar_Fx.SetActive(false);
                    mpInGame.Item_Init();
                }
                else
                {
                    if (!mIsClear)
                    {
                        CEffectMgr.GetInst().Play(5);
                        mIsClear = true;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Prev_Score = mpInGame.mPrev_Score;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Gold_Score = mpInGame.mGold_Score;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Score = mpInGame.mScore;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Fever_Level = mpInGame.mFever_Level;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.ComboCount = CPlayerDataMgr.GetInst().mComboCount;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.Combo = mpInGame.mCombo;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.ClearStage = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage;
                        CPlayerDataMgr.GetInst().mPlayerSaveData.mpClearInfo.mIsClearData = true;
                        mpInGame.StageClear();
                        mpInGame.mpMainUI.mpTest.Clear_Open();



                        mIsStart = false;
                        mState = STATE.JUMP;
                        mpInGame.mpMainUI.mpGameEndUI.Init();
                        mpInGame.mpMainUI.mpTopUI.TopItemGroup_Off();
                        StartCoroutine(mpInGame.mpMainUI.mpTopUI.Clear_On());

                        mpInGame.Item_Init();
                    }
                }
                // StartJump only starts the Scale coroutine when the ball is active, so calling it
                // after the ball was hidden above does not try to start a coroutine on an inactive
                // object.
                StartJump();
                // Indexes the last circle, so mpCircleList must not be empty here.
                GameObject mpFirework_main = Instantiate(CPfMgr.GetInst().mpPFCircle_Fx[1],
                    mpInGame.mpCircleList[mpInGame.mpCircleList.Count - 1].transform);
                mpFirework_main.transform.localPosition = new Vector3(0, 2.5f);

                break;
            case 16:
                {
                    // The touch effect is parented to the piece's parent and stored on the piece's
                    // mpCircle.
                    if (mState != STATE.BOOSTER)
                    {
                        StartJump();
                        GameObject tFx_Mesh_Touch = Instantiate(mpPF_Fx_mesh_touch, collision.gameObject.transform.parent);
                        tFx_Mesh_Touch.transform.rotation = Quaternion.identity;
                        tFx_Mesh_Touch.SetActive(true);
                        collision.transform.GetComponent<CCircle_Piece>().mpCircle.mpTouch_Fx = tFx_Mesh_Touch;
                    }
                    else
                    {

                        StartBooster();
                        mpInGame.SetScore(true);
                        collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                    }
                }
                break;
            // Booster pickup. boosterChk stops StartJump from forcing JUMP during the climb, and
            // setting CInGame's booster flag first is what lets Booster actually start.
            case 18:
                collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                mpInGame.FeverChk(true);
                mIsStart = false;
                boosterChk = true;
                mpInGame.misItemActive.mBooster = true;
                Booster();
                break;
            case 20:
                // Before the run starts this layer only bounces the ball. After that it kills the
                // ball with the same end-screen flow as First_Jump, but without resetting the
                // saved clear info.
                if (mIsStart)
                {
                    CEffectMgr.GetInst().Play(3);
                    GameObject mpChar_die_fX = Instantiate(CPfMgr.GetInst().mpChar_die_Fx);
                    mpChar_die_fX.transform.localPosition = this.gameObject.transform.localPosition;
                    gameObject.SetActive(false);
                    mpChar_Fx.SetActive(false);
                    if (!mpInGame.mIsContinue)
                    {
                        mpInGame.mpMainUI.mpGameEndUI.Init();
                        mpInGame.mpMainUI.mpGameEndUI.Open();
                        mpInGame.mpMainUI.mpGameEndUI.Start_Continue_Event();
                    }
                    else
                    {
                        mpInGame.mpMainUI.mpGameEndUI.OnClickbtn_Skip();
                        mpInGame.mpMainUI.mpTest.noClear_Open();
                    }
                }
                else
                {
                    StartJump();
                }
                break;

            // Each bonus piece starts the run if needed, adds 10 bonus gold and starts a bonus
            // jump.
            case 21:
                if (mIsStart == false)
                {
                    mIsStart = true;
                }
                mpInGame.GameStart(mpInGame.mIsGameStart);

                collision.transform.GetComponent<CCircle_Piece>().Destroy_Event();
                mpInGame.mBonusGold += 10;
                mpInGame.mpMainUI.mpTopUI.SetBonusStageGold();
                StartBonusJump();

                break;
            case 22:
                // Runs once: it moves the next event stage 10 stages further, shows the clear
                // animation, ends the bonus, and saves.
                if (!mIsClear)
                {
                    mIsClear = true;
                    mIsStart = false;
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mStageClearEventData.mNextEvent_Stage += 10;
                    StartCoroutine(mpInGame.mpMainUI.mpTopUI.Clear_On());
                    mpInGame.mpMainUI.mpGameEndUI.BonusEnd();
                    CPlayerDataMgr.GetInst().Player_Save();
                }
                    StartJump();

                break;
        }
    }

    /// <summary>
    /// Layer 11: a bomb-tagged object is hidden along with the ball, and retry is offered. Layer
    /// 13: a coin adds 1 and the coin text refreshes. Layer 17: a combo is counted, except in the
    /// bonus stage.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.layer)
        {
            case 11:
                if (other.gameObject.tag.Equals("bomb"))
                {
                    other.gameObject.SetActive(false);
                }
                gameObject.SetActive(false);
                mpInGame.mpMainUI.mpGameEndUI.ReTryBtnOn();
                break;
            case 13:
                other.gameObject.SetActive(false);
                CPlayerDataMgr.GetInst().SetCoin(1);
                mpInGame.mpMainUI.mpCoinText.text = CPlayerDataMgr.GetInst().GetCoin().ToString();
                break;

            case 17:
                if (!mpInGame.mIsBonusStage)// 보너스 스테이지
                {
                    Combo();
                }
                break;
        }
    }
    #endregion

    #region Jump Method
    /// <summary>
    /// Caches the transform, snaps world y to 3 - mCurrentIndex while keeping world x and z, and
    /// restarts the arc from there.
    /// </summary>
    public void CreateJump()
    {
        _transform = transform;
        _isFeverJumping = false;
        _isCrushJumping = false;
        _isJumping = true;
        _posY = (3 - mpInGame.mCurrentIndex);
        transform.position = new Vector3(transform.position.x, _posY, transform.position.z);
        _jumpTime = 0.0f;
    }

    /// <summary>
    /// Restarts the arc from the current height and restarts the squash animation. A landing that
    /// is not a crush, during a started run outside fever, breaks the combo: combo 4 with a best of
    /// 3 makes the best 4, adds 4 to the total and zeroes the combo and fever level. Fever landings
    /// turn into SUPERJUMP; otherwise the state becomes JUMP unless a booster pickup is pending.
    /// </summary>
    public void StartJump()
    {
        mpChar_Fx.SetActive(false);
        _jumpTime = 0.0f;
        _posY = _transform.position.y;
        if (gameObject.activeInHierarchy) 
        {
            if (co_JumpAni == null)
            {
                co_JumpAni = StartCoroutine(Scale());
            }
            else
            {
                StopCoroutine(co_JumpAni);
                co_JumpAni = StartCoroutine(Scale());
            }
        }
        if (mState != STATE.CRUSH)
        {
            if (mIsStart && !mIsFeverTime)
            {
                if (mpInGame.mBestCombo < mpInGame.mCombo)
                {
                    mpInGame.mBestCombo = mpInGame.mCombo;
                }
                mpInGame.mTotalCombo += mpInGame.mCombo;
                mpInGame.mCombo = 0;
                CPlayerDataMgr.GetInst().mComboCount = 0;
                mpInGame.mFever_Level = 0;
                mpInGame.FeverInit();
                mpInGame.mpMainUI.mpTopUI.SetComboBar();
            }

            if (mIsFeverTime)
            {
                mState = STATE.SUPERJUMP;
                SuperJumpChk();
            }
            else if (!boosterChk)
            {
                mState = STATE.JUMP;
            }
        }else
        {
            // Landing from a crush keeps the combo and only returns to JUMP.
            if (!boosterChk)
            {
                mState = STATE.JUMP;
            }
        }
    }

    #endregion

    #region JumpEvent

    /// <summary>
    /// Set by Combo and cleared 0.05 s later on the counting path, or by StartCrushJump; if it is
    /// still set when a crush starts, the crush continues the combo instead of breaking it.
    /// </summary>
    bool mIsComboChk = false;

    public void ComboChkInit()
    {
        mIsComboChk = false;
    }

    /// <summary>
    /// Does nothing in booster or fever. It spawns an effect at the current circle. The first pass
    /// after a reset only arms mCurrentBlockType; later passes count. After a reset, pass 1 leaves
    /// the combo at 0 and pass 2 makes it 1 and opens the combo UI. On the arming path no reset of
    /// mIsComboChk is scheduled, so it stays set until the next StartCrushJump.
    /// </summary>
    public void Combo()
    {
        if (mState == STATE.BOOSTER || mIsFeverTime)
        {
            return;
        }
        mIsComboChk = true;
        GameObject tCombo_Fx = Instantiate(CPfMgr.GetInst().mpPFCircle_Fx[0]);
        tCombo_Fx.transform.position = mpInGame.mpCircleList[mpInGame.mCurrentIndex].transform.position;
        if (mCurrentBlockType == 1)
        {
            mpInGame.mCombo += 1;
            mpInGame.mpMainUI.mpTopUI.Combo_FxOn();
            Invoke("ComboChkInit", 0.05f);
            if (mState != STATE.FEVER)
            {
                // The saved combo count is not raised while in FEVER, though mCombo still is.
                CPlayerDataMgr.GetInst().mComboCount += 1;
                mpInGame.mpMainUI.mpTopUI.SetComboBar();
            }
            if (mpInGame.mCombo > 0)
            {
                if (!mpInGame.mpMainUI.mpTopUI.mpPFCombo.GetOpen())
                {
                    mpInGame.mpMainUI.mpTopUI.mpPFCombo.Init();
                    mpInGame.mpMainUI.mpTopUI.mpPFCombo.Open();
                }
                mpInGame.mpMainUI.mpTopUI.mpPFCombo.SetCnt(mpInGame.mCombo);
            }
            else
            {
                mpInGame.mpMainUI.mpTopUI.mpPFCombo.Close();
            }
        }
        else
        {
            mCurrentBlockType = 1;
        }
    }

    /// <summary>
    /// Uses the Renderer on the model's first child if there is one, otherwise the first
    /// SkinnedMeshRenderer beneath it; the material is loaded from Resources on each call.
    /// </summary>
    public void Fever_OnMaterial()
    {
        if (mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponent<Renderer>() == null)
        {
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>().material =
                (Material)Resources.Load("Materials/_booster");
        }else
        {
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponent<Renderer>().material =
                    (Material)Resources.Load("Materials/_booster");
        }
        return;
    }

    /// <summary>
    /// Restores the default atlas material, with the same renderer lookup as Fever_OnMaterial.
    /// </summary>
    public void Fever_OffMaterial()
    {
        if (mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponent<Renderer>() == null)
        {
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>().material =
                (Material)Resources.Load("Materials/_ModelAltlas");
        }
        else
        {
            mpDic_Character_info[CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum].transform.GetChild(0).GetComponent<Renderer>().material =
                (Material)Resources.Load("Materials/_ModelAltlas");
        }
        return;
    }

    public void StartBonusJump()
    {
        _jumpTime = 0.0f;
        _posY = _transform.position.y;
        mState = STATE.BONUSJUMP;
        return;
    }
    /// <summary>
    /// Sound 1 is started only if it is not already playing, so rapid fever hits do not restart it.
    /// </summary>
    public void StartFeverJump()
    {       
        Fever_OnMaterial();
        mpInGame.mpMainUI.mpTopUI.FeverLvUp_fxOn();
        if (!CEffectMgr.GetInst().IsPlaying(1))
        {
            CEffectMgr.GetInst().Play(1);
        }
        if (!mpChar_Fx.activeInHierarchy)
        {
            mpChar_Fx.SetActive(true);
        }
        mpInGame.SetScore(true);
        _jumpTime = 0.0f;
        _posY = _transform.position.y;
        mState = STATE.FEVER;
        return;
    }
    /// <summary>
    /// Outside fever, a crush with no recent combo pass breaks the combo: it is recorded, the combo
    /// and fever are reset, the UI closes and the score is set with false. With a recent pass the
    /// score is set with true. Either way the normal material returns. In fever the score is always
    /// set with true and fever ends in SUPERJUMP; otherwise the state becomes CRUSH.
    /// </summary>
    public void StartCrushJump()
    {
        if (!mIsFeverTime)
        {
            if (!mIsComboChk)
            {
                if (mpInGame.mBestCombo < mpInGame.mCombo)
                {
                    mpInGame.mBestCombo = mpInGame.mCombo;
                }
                mpInGame.mTotalCombo += mpInGame.mCombo;
                mpInGame.mCombo = 0;
                CPlayerDataMgr.GetInst().mComboCount = 0;
                mCurrentBlockType = 0;
                mpInGame.mFever_Level = 0;
                mpInGame.mpMainUI.mpTopUI.mpPFCombo.Close();
                mpInGame.FeverInit();
                mpInGame.mpMainUI.mpTopUI.SetComboBar();
                mpInGame.SetScore(false);
            }
            else
            {
                mpInGame.SetScore(true);
            }
            Fever_OffMaterial();
        }
        else
        {
            mpInGame.SetScore(true);
        }
        mIsComboChk = false;
        _jumpTime = 0.0f;
        _posY = _transform.position.y;

        if (mIsFeverTime)
        {
            mpChar_Fx.SetActive(false);
            mIsFeverTime = false;
            mState = STATE.SUPERJUMP;
            SuperJumpChk();
        }
        else
        {
            mState = STATE.CRUSH;
        }
        mpInGame.FeverChk(false);
        return;
    }

    /// <summary>
    /// Restarts the arc from the contact point while keeping the BOOSTER state.
    /// </summary>
    public void StartBooster()
    {
        _jumpTime = 0.0f;
        _posY = _transform.position.y;
    }

    /// <summary>
    /// Height above _posY is -g*t*t/2 + v*t. With gravity 20 and power 10 the peak is 2.5 at t =
    /// 0.5, and the ball is back at _posY at t = 1.0; below that it keeps falling until a collision
    /// restarts the arc.
    /// </summary>
    public void Jump_Event()
    {
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * _jumpPower);
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }
    /// <summary>
    /// The launch speed is multiplied by _SuperJump: power 10 with SuperJump 2 gives speed 20,
    /// which peaks at 10 units when t = 1, four times the normal height.
    /// </summary>
    public void SuperJump_Event()
    {
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * (_jumpPower* _SuperJump ));
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }

    public void FeverJump_Event()
    {
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * _FeverJumpPower);
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }
    public void CrushJump_Event()
    {
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * _CrushJumpPower);
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }
    /// <summary>
    /// The launch speed is a fixed -3, so the bonus arc moves downward from the start.
    /// </summary>
    public void BonusJump_Event()
    {
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * -3.0f);
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }
    /// <summary>
    /// The timer grows while the booster effect is visible and below mBoosterTime, 1.5 s at _speed
    /// 1. It then hides the effect and stays at 0 on every later step, and collisions read that 0
    /// as the end of the booster. The arc uses _BoosterPower meanwhile.
    /// </summary>
    public void Booster_Event()
    {
        if (mCurrnetBoosterTime < mBoosterTime && mpBooster_Fx.activeSelf)
        {
            mCurrnetBoosterTime += Time.deltaTime * _speed;
        }else
        {
            mpBooster_Fx.SetActive(false);
            mCurrnetBoosterTime = 0;
        }
        float tHeight = _jumpTime * _jumpTime * (-_gravity) / 2.0f + (_jumpTime * _BoosterPower);
        _transform.position = new Vector3(_transform.position.x, tHeight + _posY, _transform.position.z);
        _jumpTime += Time.deltaTime * _speed;
    }

    #endregion

    /// <summary>
    /// Protected; it changes only through the methods of this class.
    /// </summary>
    protected STATE         mState; // 캐릭터 상태

    public enum STATE
    {
        IDLE = 0, // 정지 상태
        JUMP, //튕기는 상태
        CRUSH, // 아래로 떨어지는 상태
        FEVER, // 피버 스테이지중 제자리 도약하는 상태
        SUPERJUMP, // 피버스테이지 끝나고 초고속 튕기는 상태
        BOOSTER, // 부스터 상태
        BONUSJUMP,
    }
    /// <summary>
    /// True from a booster pickup until Booster_Start finishes its climb; while set, StartJump does
    /// not force the state back to JUMP.
    /// </summary>
    private bool boosterChk = false;
    /// <summary>
    /// Booster time elapsed, advanced by Booster_Event; 0 also means no booster is active.
    /// </summary>
    private float mCurrnetBoosterTime = 0.0f;
}

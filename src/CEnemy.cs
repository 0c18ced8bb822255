/*
 * Drives one enemy on a circle. After Init, Update grows the body's scale by 0.05 per frame until
 * it reaches 1 and then marks the enemy active. Create picks a model by type and sets the body's
 * local position scaled by 10. While the enemy is active, each frame Jump counts down the jump
 * cooldown and Move turns the object about y and raises or lowers the body. The body is then
 * turned to face the circle's centre on a level plane.
 */
using UnityEngine;
using DG.Tweening;

public class CEnemy : MonoBehaviour
{
    public CInGame mpInGame;
    public bool mIsActive;
    public bool mIsMove;
    public bool mIsJump;
    public float mMoveSpeed;
    public float mJumpHeight;
    public float mJumpSpeed;
    float mAngle;
    float deRad;
    float sinValue;
    float cosValue;
    float z;
    float x;
    public float mJumpCool;
    float mCurrentJumpCool;
    float mInitY;
    bool mIsJumpIng;
    public CEnemyBody mpGobj;
    Vector3 mPos;
    Vector3 mInitPos;
    int mEnemyImgType;

    public Transform mpCircle;

    public GameObject[] mpEnemyArray;

    // 이동
    private void Update()
    {
        if(mIsActive)
        {
            // 점프
            Jump();
            Move();

            // Uses the body's own height in the target so the facing direction stays horizontal.
            Vector3 dir = new Vector3(mpCircle.position.x, mpGobj.transform.position.y, mpCircle.position.z) - mpGobj.transform.position;
            mpGobj.transform.right = dir.normalized;
        }
        else
        {
            Ani_open();
        }
    }

    public void Ani_open()
    {
        // The growth is per frame, not per second; from Init's 0.5 it takes about ten frames to
        // reach 1.
        if (mpGobj.transform.localScale.x < 1)
        {
            mpGobj.transform.localScale = new Vector3(
            mpGobj.transform.localScale.x + 0.05f,
            mpGobj.transform.localScale.y + 0.05f,
            mpGobj.transform.localScale.z + 0.05f);
        }
        else
        {
            mIsActive = true;
            mpGobj.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void Init()
    {
        // Resets to half scale and inactive so the grow-in plays again, and hides the current
        // model.
        mpGobj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        mIsActive = false;
        mIsMove = false;
        mIsJump = false;
        mpGobj.mpEnemyObj.gameObject.SetActive(false);
    }

    // 애너미 생성
    public void Create(Vector3 tVec3, int tType)
    {
        // 0: 없음, 1: 가만히, 2: 움직이는, 3: 점프만, 4: 이동+점프
        switch (tType)
        {
            case 2: 
                // Types 2 and 4 use model 1, type 3 model 2, type 5 model 3, and any other type
                // model 0.
                mpGobj.mpEnemyObj = mpEnemyArray[1];
                mpGobj.mpEnemy = this;
                mPos = new Vector3(tVec3.x, tVec3.y + (mpGobj.transform.localScale.y * 0.1f), tVec3.z);
                break;
            case 3:
                mpGobj.mpEnemyObj = mpEnemyArray[2];
                mpGobj.mpEnemy = this;
                mPos = tVec3;
                break;
            case 4:
                mpGobj.mpEnemyObj = mpEnemyArray[1];
                mpGobj.mpEnemy = this;
                mPos = new Vector3(tVec3.x, tVec3.y + (mpGobj.transform.localScale.y * 0.1f), tVec3.z);
                break;
            case 5:
                mpGobj.mpEnemyObj = mpEnemyArray[3];
                mpGobj.mpEnemy = this;
                mPos = new Vector3(tVec3.x, tVec3.y + (mpGobj.transform.localScale.y * 0.2f), tVec3.z);
                break;
            default:
                mpGobj.mpEnemyObj = mpEnemyArray[0];
                mpGobj.mpEnemy = this;
                mPos = tVec3;
                break;
        }

        // The offset is added before scaling, e.g. point (0.3, 0, 0), type 2 and body scale 0.5
        // give (0.3, 0.05, 0) * 10 = (3, 0.5, 0).
        mPos = mPos * 10;
        mpGobj.transform.localPosition = mPos;
        // Resting height the body falls back to after a jump.
        mInitY = mPos.y;
        
        // The cooldown starts full, so the first jump comes after mJumpCool seconds.
        mCurrentJumpCool = mJumpCool;

        // Angle in degrees of this object's world x and y from the origin.
        mAngle = GetDegree(Vector3.zero, this.transform.position);

        mpGobj.mpEnemyObj.gameObject.SetActive(true);
    }

    float radius = 0.4f;

    public void Move()
    {
        if(mIsMove)
        {
            float rot = transform.rotation.eulerAngles.y;
            // Turns this object about the y axis by mMoveSpeed degrees per second.
            rot += Time.deltaTime * mMoveSpeed;
            Quaternion changeRotate = Quaternion.Euler(transform.rotation.eulerAngles.x, rot, transform.rotation.eulerAngles.z);
            transform.rotation = changeRotate;
        }

        // 점프
        if (mIsJump)
        {
            if (mIsJumpIng)
            {
                // Rises until mPos.y reaches mJumpHeight, an absolute local height, not one above
                // mInitY.
                if(mPos.y < mJumpHeight)
                {
                    mPos.y += mJumpSpeed * Time.deltaTime;
                }
                else
                {
                    mIsJumpIng = false;
                }
            }
            else
            {
                // Falls back at the same speed and is clamped to the resting height.
                if (mPos.y > mInitY)
                {
                    mPos.y -= mJumpSpeed * Time.deltaTime;
                }
                else
                {
                    mPos.y = mInitY;
                }
            }
            
            mpGobj.transform.localPosition = mPos;
        }
    }

    float GetDegree(Vector3 _from, Vector3 _to)
    {
        // Converts the angle to degrees in [0, 360), e.g. a target at (0, -1) gives -90, which
        // becomes 270.
        float rFloat = Mathf.Atan2(_to.y - _from.y, _to.x - _from.x) * 180.0f / 3.141592f;
        if (rFloat < 0.0f)
        {
            rFloat += 360.0f;
        }

        return rFloat;
    }

    // 점프
    public void Jump()
    {
        if (mIsJump)
        {
            // At zero the current height becomes the resting height, the rise starts and the
            // cooldown restarts.
            if (mCurrentJumpCool <= 0)
            {
                mInitY = mpGobj.transform.localPosition.y;
                mIsJumpIng = true;
                mCurrentJumpCool = mJumpCool;
            }
            else
            {
                mCurrentJumpCool -= Time.deltaTime * 1.0f;
            }
        }
    }
}

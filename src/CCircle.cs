/*
 * Sets up one ring of the level, numbers its points, and places booster items and enemies on it
 * from pools held by the shared CInGame. Create links every disabled and enabled piece back to
 * this circle and sets mExceptionIndex to null. PointActive then gives a fresh empty list, numbers
 * each point and fires its raycast. CreateEnemy picks one of eight pattern rows and spawns enemies
 * at points not yet in that list. Because CreateEnemy reads mExceptionIndex.Count, PointActive
 * must run after Create and before it. CreateItem and CreateEnemy reuse entries of mpInGame's item
 * and enemy lists, adding objects only when a list is too short.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CCircle : MonoBehaviour
{
    public CInGame mpInGame;
    public int mIndex;
    public int mType;
    public int mTypeIndex;
    public int mAngel;
    public bool mIsActive;

    public CCircle_Piece[] mDisable_Piece;
    public CCircle_Piece[] mEnable_Piece;
    /// <summary>
    /// Indices are assigned by PointActive; CreateEnemy reads the point at k-1 for pattern column
    /// key k.
    /// </summary>
    public CPoint[] mPointArray;
    public Transform[] mGoalPointArray;
    /// <summary>
    /// One booster item is placed at each entry.
    /// </summary>
    public Transform[] mComboPoint;
    public GameObject mpPoint;

    //다음 줄에 붙일 포인트 인덱스 저장
    public List<int> mExceptionIndex;
    public Transform mpEnemyPos;
    /// <summary>
    /// Set by CreateEnemy from pattern column "0"; it caps how many enemies one call spawns.
    /// </summary>
    public int mEnemyCnt = 0;

    public GameObject mpTouch_Fx;

    public void Create()
    {
        // 다음에 붙일 Point 인덱스 리스트
        mExceptionIndex = null;
        // Removes the touch effect left from an earlier use before the circle is set up again.
        if(mpTouch_Fx != null)
        {
            Destroy(mpTouch_Fx);
            mpTouch_Fx = null;
        }
        for (int i = 0; i < mDisable_Piece.Length; i++)
        {
            {
                mDisable_Piece[i].mpCircle = this;
                mDisable_Piece[i].Create();
            }
        }
        for (int i = 0; i < mEnable_Piece.Length; i++)
        {
            {
                mEnable_Piece[i].mpCircle = this;
                mEnable_Piece[i].Create();
            }
        }
    }

    public void PointActive()
    {
        // 다음에 붙일 Point 인덱스 리스트
        if (mExceptionIndex == null)
        {
            // Both branches end with a new empty list; the else branch drops the old one.
            mExceptionIndex = new List<int>();
        }
        else
        {
            mExceptionIndex.Clear();
            mExceptionIndex = null;
            mExceptionIndex = new List<int>();
        }

        for (int i = 0; i < mPointArray.Length; i++)
        {
            mPointArray[i].mIndex = i;
            mPointArray[i].mpCircle = this;
            // Each point's index and owner are set before RayCastFire is called on it.
            mPointArray[i].RayCastFire();
        }
    }

    public void CreateItem()
    {
        // Grows the shared pool to one item per combo point, e.g. pool of 1 and 3 combo points
        // makes 2 new items.
        if (mpInGame.mpItemList.Count < mComboPoint.Length)
        {
            for (int i = mpInGame.mpItemList.Count; i < mComboPoint.Length; i++)
            {
                var item = Instantiate(CPfMgr.GetInst().mpBoosterItem);
                item.transform.SetParent(this.transform);
                item.transform.rotation = Quaternion.identity;
                item.transform.localPosition = Vector3.zero;
                mpInGame.mpItemList.Add(item);
            }
        }

        for (int i = 0; i < mComboPoint.Length; i++)
        {
            mpInGame.mpItemList[i].transform.SetParent(transform);
            mpInGame.mpItemList[i].transform.rotation = Quaternion.identity;
            mpInGame.mpItemList[i].transform.localPosition = Vector3.zero;
            // Places the item at the combo point in world space, then keeps only its local x and
            // z.
            mpInGame.mpItemList[i].transform.position = mComboPoint[i].transform.position;
            float x = mpInGame.mpItemList[i].transform.localPosition.x;
            // Local y goes below the circle by the combo point's y scale plus 70% of the item's,
            // e.g. 1 and 0.5 give y = -(1 + 0.35) = -1.35.
            float y = -(mComboPoint[i].transform.localScale.y + mpInGame.mpItemList[i].transform.localScale.y * 0.7f);
            float z = mpInGame.mpItemList[i].transform.localPosition.z;
            Vector3 pos = new Vector3(x, y, z);
            mpInGame.mpItemList[i].transform.localPosition = pos;
            mpInGame.ItemOn(i);
        }

        mEnable_Piece[0].gameObject.layer = 18;
    }

    public void CreateEnemy()
    {
        // Integer Random.Range excludes the upper bound, so the row is 0 to 7 and Pattern_data
        // needs at least eight rows.
        int rndNum = Random.Range(0, 8);
        mEnemyCnt = (int)mpInGame.Pattern_data[rndNum]["0"];

        // 중복체크
        int cnt = 0;
        for (int i = 0; i < mPointArray.Length; i++)
        {
            // Pattern columns are 1-based string keys, so i = 2 reads key "3" and uses point 2.
            int k = (i + 1);
            int j = (int)mpInGame.Pattern_data[rndNum][k.ToString()];

            // Stops once the row's count is reached; a count of 0 spawns nothing.
            if (mEnemyCnt <= cnt)
            {
                break;
            }
            // Value 0 means this point has no enemy.
            if (j != 0)
            {
                bool isCheck = false;
                for (int n = 0; n < mExceptionIndex.Count; n++)
                {
                    if (mExceptionIndex[n] == (k - 1))
                    {
                        isCheck = true;
                        break;
                    }
                }

                if (!isCheck)
                {
                    // The pool gains one new enemy when cnt has reached its size; otherwise entry
                    // cnt is reused and reparented.
                    if (mpInGame.mpEnemyList.Count <= cnt)
                    {
                        var instantiateEnemy = Instantiate(mpInGame.mPFEnemy);
                        instantiateEnemy.mpInGame = mpInGame;
                        instantiateEnemy.transform.SetParent(transform);
                        instantiateEnemy.transform.rotation = new Quaternion(0, 0, 0, 0);
                        instantiateEnemy.transform.localPosition = Vector3.zero;
                        mpInGame.mpEnemyList.Add(instantiateEnemy);
                    }
                    else
                    {
                        mpInGame.mpEnemyList[cnt].transform.SetParent(transform);
                        mpInGame.mpEnemyList[cnt].transform.rotation = new Quaternion(0, 0, 0, 0);
                        mpInGame.mpEnemyList[cnt].transform.localPosition = Vector3.zero;
                    }

                    // Only types 2, 3 and 4 set movement flags here; types 1 and 5 set neither.
                    switch (j)
                    { // 0: 없음, 1: 가만히, 2: 움직이는(회전), 3: 점프만, 4: 이동+점프, 5: 움직이는(수직이동)
                        case 2:
                            mpInGame.mpEnemyList[cnt].mIsMove = true;
                            break;
                        case 3:
                            mpInGame.mpEnemyList[cnt].mIsJump = true;
                            break;
                        case 4:
                            mpInGame.mpEnemyList[cnt].mIsMove = true;
                            mpInGame.mpEnemyList[cnt].mIsJump = true;
                            break;
                    }
                    mpInGame.mpEnemyList[cnt].mpCircle = transform;
                    // Passes the point's local position and the type; CEnemy.Create picks the
                    // model and multiplies the position by 10.
                    mpInGame.mpEnemyList[cnt].Create(mPointArray[k - 1].transform.localPosition, j);
                    mpInGame.EnemyOn(cnt);
                    cnt++;
                    // Records the point so later spawns on this circle skip it.
                    mExceptionIndex.Add(k - 1);
                }
            }
        }
    }
}

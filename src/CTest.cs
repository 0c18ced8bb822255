/*
 * A debug panel that lets a tester edit the ball's speed and jump power, switch the running game's
 * level and stage, and record a rating for a stage with toggles. Ratings are kept in PlayerPrefs
 * as JSON with 1000 stage entries, under a key that is the level number. StageInfoLoad must fill
 * stageInfo before StageSave or Set_Togg read it, and Create does this. Clear_Open and
 * noClear_Open show the toggles with one save button each, and StageSave stores the chosen rating
 * and hides the panel through Clear_Close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CTest : MonoBehaviour
{
    public CInGame mpInGame;

    public InputField mpSpeed;
    public InputField mpJump;
    public StageInfo stageInfo;

    public InputField mpLevel;
    public InputField mpStage;

    public GameObject Togg;
    public Toggle[] mptogg;
    public Button[] mpSave;

    /// <summary>
    /// Defaults that the reset buttons restore; mJump is written to both the normal and the crush
    /// jump power.
    /// </summary>
    private float mSpeed = 1.5f;
    private float mJump = 10.0f;

    StringBuilder sb;

    // 생성
    public void Create()
    {
        // Reads the current ball and game state, so mpInGame and its ball must be set before
        // Create runs.
        mpSpeed.text = mpInGame.mpBall._speed.ToString();
        mpJump.text = mpInGame.mpBall._jumpPower.ToString();
        mpLevel.text = mpInGame.mLevel.ToString();
        mpStage.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage.ToString();
        StageInfoLoad();
    }

    /// <summary>
    /// Refreshes only the level and stage fields; speed, jump and stageInfo are left as they are.
    /// </summary>
    public void reload()
    {
        mpLevel.text = mpInGame.mLevel.ToString();
        mpStage.text = CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage.ToString();
    }

    // 점프력 변경 버튼에 클릭
    public void OnClickbtn_ChangeJump()
    {
        // float.Parse uses the current culture and throws on empty or non-numeric text; the same
        // value goes to both jump powers.
        mpInGame.mpBall._jumpPower = float.Parse(mpJump.text.ToString());
        mpInGame.mpBall._CrushJumpPower = float.Parse(mpJump.text.ToString());
    }

    // 속도 변경 버튼에 클릭
    public void OnClickbtn_ChangeSpeed()
    {
        mpInGame.mpBall._speed = float.Parse(mpSpeed.text.ToString());
    }

    // 속도 초기화 버튼 클릭
    public void OnClickbtn_initSpeed()
    {
        mpInGame.mpBall._speed = mSpeed;
    }

    // 점프력 초기화 버튼 클릭
    public void OnClickbtn_initJump()
    {
        mpInGame.mpBall._jumpPower = mJump;
        mpInGame.mpBall._CrushJumpPower = mJump;
    }

    // 레벨, 스테이지 변경
    public void OnClickbtn_StageChange()
    {
        // Records whether the level and stage were actually applied; the reload further down runs
        // either way.
        bool tIsChanged = false;
        // 맵 테스트 모드 일때
        if(mpInGame.mIsMapTest)
        {
            // 인풋 필드 맵 레벨 리소스 확인
            if (Resources.Load("Data/level" + mpLevel.text) != null)
            {
                // 스테이지 가능 확인
                if (mpInGame.StageChk(int.Parse(mpStage.text)))
                {
                    // In map test mode the level resource is looked up at Data/level<N> and the
                    // stage must also pass StageChk; for example, a level field of "3" checks
                    // Data/level3.
                    mpInGame.mLevel = int.Parse(mpLevel.text);
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage = int.Parse(mpStage.text);
                    tIsChanged = true;
                }
            }
        }
        else
        {
            // 인풋 필드 맵 레벨 리소스 확인
            if (Resources.Load("Data/Stage/level" + mpLevel.text))
            {
                // Outside map test mode the path is Data/Stage/level<N>, and the stage number is
                // applied without any StageChk call.
                mpInGame.mLevel = int.Parse(mpLevel.text);
                CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage = int.Parse(mpStage.text);
                tIsChanged = true;
            }
        }

        // 테스트이기 때문에 현재 있는 스테이지 정보로 새로 로드
        mpInGame.DataLoad();
        // DataLoad and Init run even when nothing changed, using whichever level and stage are
        // current.
        mpInGame.Init();
        // Ratings are stored per level, so reload them in case mLevel changed, and only then set
        // the toggles of a changed stage from them.
        StageInfoLoad();
        if (tIsChanged)
        {
            Set_Togg();
        }
    }

    /// <summary>
    /// The key is mLevel as text, so level 2 uses key "2". On the first load it builds entries with
    /// Stage "1" to "1000" and Score "0" and saves them at once, so later loads take the else
    /// branch.
    /// </summary>
    public void StageInfoLoad()
    {
        // 스테이지 정보가 없으면
        if (PlayerPrefs.HasKey(mpInGame.mLevel.ToString()) == false)
        {
            stageInfo = new StageInfo();
            stageInfo.data = new StageInfo.Data();
            stageInfo.data.stageData = new List<StageInfo.StageData>();
            for (int q  = 0; q < 1000; q++)
            {
                StageInfo.StageData stage = new StageInfo.StageData();
                stage.Stage = (q + 1).ToString();
                stage.Score = (0).ToString();
                stageInfo.data.stageData.Add(stage);
            }
            PlayerPrefs.SetString(mpInGame.mLevel.ToString(), JsonUtility.ToJson(stageInfo));
        }
        else
        {
            stageInfo = JsonUtility.FromJson<StageInfo>(PlayerPrefs.GetString(mpInGame.mLevel.ToString()));
        }
    }

    /// <summary>
    /// The target is mCurrentStage minus 1 on a clear, otherwise mCurrentStage; with stage 5
    /// cleared, entry "4" is updated. If several toggles are on, the last one wins; if none is on,
    /// Score keeps its old value. If no entry matches, the panel still closes and the data is
    /// saved.
    /// </summary>
    public void StageSave(bool tIsClear)
    {
        // 깬 스테이지는 현재 스테이지에서 -1 아직 깨지 못한 스테이지는 -0
        // 1일때 -1 이고 0 일때 -0
        int minus = 0;
        if (tIsClear == true)
        {
            minus = 1;
        }

        // Indexes 0 to 999 directly, so stageData must hold at least 1000 entries.
        for (int q = 0; q < 1000; q++)
        {
            if (int.Parse(stageInfo.data.stageData[q].Stage) == CPlayerDataMgr.GetInst().mPlayerSaveData.mCurrentStage - minus)
            {
                for (int i = 0; i < mptogg.Length; i++)
                {
                    // 토글이 켜져있으면 json 스코어에 입력
                    if (mptogg[i].isOn)
                    {
                        // Score is the toggle's 1-based index as text, so the third toggle stores
                        // "3".
                        stageInfo.data.stageData[q].Score = (i + 1).ToString();
                    }
                }
                break;
            }
        }

        Clear_Close();
        // Rewrites the whole JSON for the current level, not just the changed entry.
        PlayerPrefs.SetString(mpInGame.mLevel.ToString(), JsonUtility.ToJson(stageInfo));

    }

    /// <summary>
    /// Shows the toggle group with only the second save button; noClear_Open shows only the first,
    /// so mpSave needs at least two buttons.
    /// </summary>
    public void Clear_Open()
    {
        Set_Togg();
        Togg.SetActive(true);
        mpSave[0].gameObject.SetActive(false);
        mpSave[1].gameObject.SetActive(true);
    }

    public void noClear_Open()
    {
        Set_Togg();
        Togg.SetActive(true);
        mpSave[0].gameObject.SetActive(true);
        mpSave[1].gameObject.SetActive(false);
    }


    /// <summary>
    /// Hides the toggles and both save buttons.
    /// </summary>
    public void Clear_Close()
    {
        Togg.SetActive(false);
        mpSave[0].gameObject.SetActive(false);
        mpSave[1].gameObject.SetActive(false);

    }

    /// <summary>
    /// Flips mIsTest on each click.
    /// </summary>
    public void TestModeBtn()
    {
        // 테스트 모드 세팅
        if (mpInGame.mIsTest)
        {
            mpInGame.mIsTest = false;
        }
        else
        {
            mpInGame.mIsTest = true;
        }
    }

    /// <summary>
    /// Matches entries by comparing Stage with the raw stage text, so "05" matches nothing and
    /// leaves the toggles unchanged. StageSave matches by parsed number instead. A Score of "0"
    /// turns every toggle off, and "2" turns on only the second toggle.
    /// </summary>
    public void Set_Togg()
    {
        for (int q = 0; q < 1000; q++)
        {
            if (stageInfo.data.stageData[q].Stage.Equals(mpStage.text))
            {
                for (int i = 0; i < mptogg.Length; i++)
                {
                    if (stageInfo.data.stageData[q].Score.Equals((i + 1).ToString()))
                    {
                        mptogg[i].isOn = true; ;
                    }
                    else
                    {
                        mptogg[i].isOn = false; ;
                    }
                }

            }
        }
    }
}

/*
 * Serializable save data that CPlayerDataMgr writes as JSON through JsonUtility, so only public
 * fields of supported types are saved, and each nested class needs its own Serializable mark to be
 * included.
 */
using UnityEngine;

[System.Serializable]
public class  CPlayerSaveData
{
    //방접속에 필요한 정보       
    public string mID;
    //플레이어 캐릭터 번호넘버
    public int mSelectCharNum;
    //유저 스테이지
    public int mCurrentStage;
    public long mGold;
    public int mGem;

    public long mBestScore = 0;
    public long mTotalScore = 0;
    public int mBestCombo = 0;
    public int mMaxStage = 0;
    public bool mIsAudio_Mute;
    public bool mIsVibration = true;
    public int mVisit = 0;  //접속 횟수
    public int mADCount = 0;
    public string mSaveDay;
    public bool mIsRate = false;
    public bool mIsAds;

    public bool mIsFirstGacha;
    public StageClearEventData mStageClearEventData;
    [System.Serializable]
    public class StageClearEventData
    {
        public int mNextEvent_Stage = 0;
    }

    //Localize
    public string LanguageType = "EN";

    //Item
    public ItemData mItemData;
    [System.Serializable]
    public class ItemData
    {
        public int mBooster;
        public int mShield;
    }

    /// <summary>
    /// Owned heroes as comma-separated id-level pairs, e.g. "1-0,7-2", parsed by
    /// CPlayerDataMgr.CreateHeroArray.
    /// </summary>
    public string mHero;

    /// <summary>
    /// Created inline, unlike the other nested objects, which CPlayerDataMgr.Create assigns for new
    /// saves.
    /// </summary>
    public Help mpHelp = new Help();
    [System.Serializable]
    public class Help
    {
        public int mCount = 0;
        public int mStage = 1;
    }
    public ClearInfo mpClearInfo;
    [System.Serializable]
    public class ClearInfo
    {
        public bool mIsClearData;
        public int ClearStage;
        public int Combo;
        public int ComboCount;

        public int Fever_Level;

        public long Score;
        public float Gold_Score;
        public long Prev_Score;
        public bool mIsShield;
    }

    //Item_Cool_Gem
    public AdCoolTime mAdCoolTime;

    [System.Serializable]
    public class AdCoolTime
    {
        /// <summary>
        /// New saves start this at 60.
        /// </summary>
        public int mAd_GemCool;
    }

    public int mProductId;
}

/*
 * Keeps the player's progress in one CPlayerSaveData, loading it from PlayerPrefs as AES-encrypted
 * JSON and writing it back the same way through Player_Save. Create either builds default data or
 * loads the saved copy, then parses the hero string into mpHeroDic and the tab string into
 * TabInfoArray, so Create must run before the hero and tab methods. Heroes live in mHero as
 * comma-separated id-level pairs; AddHero and Hero_LevelUp change that string and the dictionary
 * together so the two stay in step. Tab state has its own PlayerPrefs key, stored as
 * dash-separated values.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPlayerDataMgr 
{
    //싱글톤
    private static CPlayerDataMgr mpInstance;
    public CPlayerSaveData mPlayerSaveData = null;

    public List<Dictionary<string, object>> LanguageData = null;

    public string mUserID = string.Empty;
    /// <summary>
    /// Passphrase handed to AES.Encrypt and AES.Decrypt for the save slot; changing it stops
    /// existing encrypted saves from decrypting.
    /// </summary>
    public readonly string Key = "SAVE_KEY_PLACEHOLDER";

    //FX
    public int mComboCount;

    //sound
    public int mBgmNumber; //BGM Number 번호

    private CPlayerDataMgr()
    {
        mpInstance = null;
    }

    //플레이어 SaveData 생성하고 캐릭터 정보 가져 오낟ㅎㅏ기.
    public void Create()
    {
        // A null result from Player_Load is treated as no save, and the defaults below go into a
        // new object; they persist only once Player_Save is called.
        if (Player_Load() == null) //데이터 초기화
        {
            mPlayerSaveData = new CPlayerSaveData();
            mPlayerSaveData.mCurrentStage = 1;

            mPlayerSaveData.mMaxStage = 1;
            mPlayerSaveData.mSelectCharNum = 1;
            mPlayerSaveData.mBestCombo = 0;
            mPlayerSaveData.mBestScore = 0;

            mPlayerSaveData.mGem = 0;
            mPlayerSaveData.mGold = 0;

            mPlayerSaveData.mItemData = new CPlayerSaveData.ItemData();
            mPlayerSaveData.mItemData.mBooster = 0;
            mPlayerSaveData.mItemData.mShield = 0;

            mPlayerSaveData.mIsAudio_Mute = false;

            // Only English and Korean are mapped; every other system language falls back to EN.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    mPlayerSaveData.LanguageType = "EN";
                    break;
                case SystemLanguage.Korean:
                    mPlayerSaveData.LanguageType = "KOR";
                    break;
                default:
                    mPlayerSaveData.LanguageType = "EN";
                    break;
            }

            // Starts with hero 1 at level 0, in the id-level form that CreateHeroArray parses.
            mPlayerSaveData.mHero = "1-0";
            mPlayerSaveData.mAdCoolTime = new CPlayerSaveData.AdCoolTime();
            mPlayerSaveData.mAdCoolTime.mAd_GemCool = 60;

            mPlayerSaveData.mStageClearEventData = new CPlayerSaveData.StageClearEventData();
            mPlayerSaveData.mStageClearEventData.mNextEvent_Stage = 10;


            mPlayerSaveData.mpClearInfo = new CPlayerSaveData.ClearInfo();
            
        }
        else
        {
            mPlayerSaveData = Player_Load();

            // A first entry that is exactly "1" has no level part, which marks the id-only hero
            // format, and HeroError then gives every entry a level. The default "1-0" fails this
            // test and is left alone.
            if (mPlayerSaveData.mHero.Split(',')[0].Equals("1"))
            {
                HeroError();
            }
        }

        
        // Both parsers run on either path, so mpHeroDic and TabInfoArray are ready once Create
        // returns.
        CreateHeroArray();
        Create_TabInfo();
    }

    /// <summary>
    /// Joins TabInfoArray with dashes and drops the trailing one, so {"1","0","2","0"} becomes
    /// "1-0-2-0", then re-reads the string so the array matches what is stored. Substring needs at
    /// least one entry, and Create_TabInfo always leaves one because Split returns at least one
    /// piece.
    /// </summary>
    public void TabInfo_Save()
    {
        var s = new System.Text.StringBuilder();
        
        for (int i = 0; i < TabInfoArray.Length; i++)
        {
            s.Append(TabInfoArray[i]);
            s.Append("-");
        }

        string t = s.ToString();
        t = t.Substring(0, t.Length - 1);

        PlayerPrefs.SetString("TabInfo", t);
        Create_TabInfo();
    }

    public void Create_TabInfo()
    {
        // An empty or absent key is seeded with four zero tabs, so TabInfoArray then holds four
        // entries.
        if (TabInfo_Load().Equals(string.Empty))
        {
            string new_Info = "0-0-0-0";
            PlayerPrefs.SetString("TabInfo", new_Info);
        }

        TabInfoArray = TabInfo_Load().Split('-');
    }

    public string TabInfo_Load()
    {
        return PlayerPrefs.GetString("TabInfo");
    }

    /// <summary>
    /// Appends a zero level to each comma-separated entry and trims the final comma, e.g. "1,3,5"
    /// becomes "1-0,3-0,5-0".
    /// </summary>
    public void HeroError()
    {
        var s = new System.Text.StringBuilder();

        for (int i = 0; i < mPlayerSaveData.mHero.Split(',').Length; i++)
        {
            s.Append(mPlayerSaveData.mHero.Split(',')[i]);
            s.Append("-");
            s.Append(0);
            s.Append(",");
        }

        string t = s.ToString();
        t = t.Substring(0, t.Length - 1);
        mPlayerSaveData.mHero = t;
    }

    public Dictionary<int, CHero> mpHeroDic; 
    public string[] TabInfoArray;

    /// <summary>
    /// Rebuilds mpHeroDic from scratch. Each entry must be id-level with integer parts, or
    /// int.Parse throws, and a repeated id keeps the later level.
    /// </summary>
    public void CreateHeroArray()
    {
        char[] herodata = { ',' };
        string[] Hero_Array = mPlayerSaveData.mHero.Split(herodata);

        mpHeroDic = new Dictionary<int, CHero>();

        for (int i = 0; i < Hero_Array.Length; i++)
        {
            char[] sep = { '-' };
            string[] x = Hero_Array[i].Split(sep);

            CHero hero = new CHero();
            hero.mID = int.Parse(x[0]);
            hero.mLevel = int.Parse(x[1]);

            mpHeroDic[hero.mID] = hero;
        }
    }

    /// <summary>
    /// Returns true only for a new hero, which is appended at level 0 and re-parsed. An owned hero
    /// below level 5 gains one level, and one at 5 or above is unchanged; both cases return false.
    /// </summary>
    public bool AddHero(int tID)
    {
        if (!FindHero(tID))
        {
            mPlayerSaveData.mHero += ("," + tID + "-0");
            CreateHeroArray();
            return true;
        }
        else
        {
            if (mpHeroDic[tID].mLevel < 5)
            {
                Hero_LevelUp(tID);
            }
            return false;
        }     
    }

    /// <summary>
    /// Raises the level in the dictionary and rewrites mHero from it, so the string follows the
    /// dictionary's enumeration order; throws KeyNotFoundException when tID is not owned.
    /// </summary>
    public void Hero_LevelUp(int tID)
    {
        mpHeroDic[tID].mLevel += 1;

        var s = new System.Text.StringBuilder();

        foreach (KeyValuePair<int, CHero> dic in mpHeroDic)
        {
            s.Append(dic.Key);
            s.Append("-");
            s.Append(dic.Value.mLevel);
            s.Append(",");
        }

        string t = s.ToString();
        t = t.Substring(0, t.Length - 1);
        mPlayerSaveData.mHero = t;
    }

    public bool FindHero(int tID)
    {
        if (mpHeroDic.ContainsKey(tID))
        {
            return true;
        }

        return false;
    }

    public static CPlayerDataMgr GetInst()
    {
        if (mpInstance == null)
        {
            mpInstance = new CPlayerDataMgr();
        }

        return mpInstance;
    }

    /// <summary>
    /// Serializes the whole save to JSON, encrypts it with Key and stores it under "save".
    /// </summary>
    public void Player_Save()
    {
        PlayerPrefs.SetString("save", AES.Encrypt(JsonUtility.ToJson(mPlayerSaveData), Key));
    }

    /// <summary>
    /// Tries the encrypted form first; if decryption or parsing throws, the stored text is parsed
    /// as plain JSON, which also reads saves written without encryption.
    /// </summary>
    public CPlayerSaveData Player_Load()
    {
        try
        {
            return JsonUtility.FromJson<CPlayerSaveData>(AES.Decrypt(PlayerPrefs.GetString("save"), Key));
        }
        catch
        {
            return JsonUtility.FromJson<CPlayerSaveData>(PlayerPrefs.GetString("save"));
        }
    }

    /// <summary>
    /// Adds the signed amount, so a negative tCoin spends gold; the change outlasts the session
    /// only after Player_Save.
    /// </summary>
    public void SetCoin(int tCoin)
    {
        mPlayerSaveData.mGold += tCoin;
    }

    public long GetCoin()
    {
        return mPlayerSaveData.mGold;
    }
}

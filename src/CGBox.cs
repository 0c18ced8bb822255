/*
 * Runs two loot boxes, one paid in gold and one in gems, by building draw pools from the hero and
 * item tables and picking one item by weighted random draw. Create must run before a draw. It
 * first sorts the drawable heroes by rarity into four pools. It then fills GoldBoxItem and
 * GemBoxItem with the item IDs whose checks pass. GoldBox and GemBox weigh each pooled item by its
 * table Rate, pass the winner to GetItem, charge the box price, and save both locally and to the
 * cloud. GetItem either credits shields, gold or gems, or draws a hero through GetNormal, GetRare,
 * GetEpic or GetLegend and then reruns Create.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CGBox : MonoBehaviour
{
    public Dictionary<int, int> mDIcTest = new Dictionary<int, int>();

    public CMainScene mpMainScene = null;

    // 현재 선탣 가능한 아이템
    List<int> GoldBoxItem = new List<int>();
    List<int> GemBoxItem = new List<int>();

    /// <summary>
    /// Hero IDs, stored as strings, that can still be drawn in each rarity (hero table Type 0 to
    /// 3). Create fills them with heroes the player lacks or holds below level 5.
    /// </summary>
    List<string> Normal = new List<string>();
    List<string> Rare = new List<string>();
    List<string> Epic = new List<string>();
    List<string> Legend = new List<string>();
    /// <summary>
    /// Shuffled copies of the rarity pools, made fresh by the Get methods on each hero draw and
    /// read only within that draw.
    /// </summary>
    List<string> NormalList = null;
    List<string> RareList = null;
    List<string> EpicList = null;
    List<string> LegendList = null;
    /// <summary>
    /// Sums of the pooled items' weights, where each weight is Rate times 1000. Each is reset to
    /// zero at the start of every GoldBox or GemBox call.
    /// </summary>
    int mGoldTotalPercent = 0;
    int mGemTotalPercent = 0;
    int mType = 0;

    /// <summary>
    /// Reports whether the player can afford a box. Type 0 compares gems with the price of box row
    /// 2001, the price GemBox charges. Type 1 compares gold with row 2002, the price GoldBox
    /// charges. Any other type returns false.
    /// </summary>
    public bool PriceChk(int tType)
    {
        switch (tType)
        {
            case 0:
                if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGem >= (int)CTable_LoadMgr.GetInst().mpBoxDic[2001]["Price"])
                    return true;
                break;
            case 1:
                if (CPlayerDataMgr.GetInst().mPlayerSaveData.mGold >= (int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"])
                    return true;
                break;
        }

        return false;
    }
    /// <summary>
    /// The order matters: the hero pools are filled first because FirstBoxChk and HeroBoxChk read
    /// their counts while the item pools are built. All six lists are cleared first, so calling
    /// Create again replaces their contents instead of appending.
    /// </summary>
    public void Create()
    {
        GoldBoxItem.Clear();
        GemBoxItem.Clear();

        Normal.Clear();
        Rare.Clear();
        Epic.Clear();
        Legend.Clear();

        // Heroes at level 5 or more are left out. For example, a Type 2 hero at level 4 stays in
        // Epic, but one at level 5 does not. Once every hero of a rarity reaches 5, that pool is
        // empty and its box items drop out. Hero types outside 0 to 3 are ignored.
        foreach (KeyValuePair<int, Dictionary<string, object>> item in CTable_LoadMgr.GetInst().mpHeroDic)
        {
            switch ((int)item.Value["Type"])
            {
                case 0:
                    if (CPlayerDataMgr.GetInst().mpHeroDic.ContainsKey(item.Key))
                    {
                        if (CPlayerDataMgr.GetInst().mpHeroDic[item.Key].mLevel < 5)
                        {
                            Normal.Add(item.Key.ToString());
                        }
                    }
                    else
                    {
                        Normal.Add(item.Key.ToString());
                    }
                    break;
                case 1:
                    if (CPlayerDataMgr.GetInst().mpHeroDic.ContainsKey(item.Key))
                    {
                        if (CPlayerDataMgr.GetInst().mpHeroDic[item.Key].mLevel < 5)
                        {
                            Rare.Add(item.Key.ToString());
                        }
                    }
                    else
                    {
                        Rare.Add(item.Key.ToString());
                    }
                    break;
                case 2:
                    if (CPlayerDataMgr.GetInst().mpHeroDic.ContainsKey(item.Key))
                    {
                        if (CPlayerDataMgr.GetInst().mpHeroDic[item.Key].mLevel < 5)
                        {
                            Epic.Add(item.Key.ToString());
                        }
                    }
                    else
                    {
                        Epic.Add(item.Key.ToString());
                    }
                    break;
                case 3:
                    if (CPlayerDataMgr.GetInst().mpHeroDic.ContainsKey(item.Key))
                    {
                        if (CPlayerDataMgr.GetInst().mpHeroDic[item.Key].mLevel < 5)
                        {
                            Legend.Add(item.Key.ToString());
                        }
                    }
                    else
                    {
                        Legend.Add(item.Key.ToString());
                    }
                    break;
            }
        }

        // 뽑기 리스트 생성
        foreach (KeyValuePair<int, Dictionary<string, object>> item in CTable_LoadMgr.GetInst().mpItemDic)
        {
            // 골드상자 재료
            if ((int)item.Value["Boxtype"] == 1)
            {
                // Before the first gold box is opened, FirstBoxChk admits only the hero items 1022
                // to 1029. After that, HeroBoxChk also lets the currency and shield items in.
                if (CPlayerDataMgr.GetInst().mPlayerSaveData.mIsFirstGacha)
                {
                    if (HeroBoxChk(item.Key))
                        GoldBoxItem.Add(item.Key);
                }
                else
                {
                    if (FirstBoxChk(item.Key))
                        GoldBoxItem.Add(item.Key);
                }
            }
            else if ((int)item.Value["Boxtype"] == 0)
            {
                // The gem box always uses HeroBoxChk. Rows with a Boxtype other than 0 or 1 go
                // into neither pool.
                if (HeroBoxChk(item.Key))
                    GemBoxItem.Add(item.Key);
            }
        }
    }
    /// <summary>
    /// Admits only hero items, paired by rarity: 1022/1023 need Normal to be non-empty, 1024/1025
    /// need Rare, 1026/1027 need Epic, and 1028/1029 need Legend. Every other ID returns false, so
    /// the first gold box can only yield a hero.
    /// </summary>
    public bool FirstBoxChk(int _ID)
    {
        switch (_ID)
        {
            case 1022:
            case 1023:
                if (Normal.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1024:
            case 1025:
                if (Rare.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1026:
            case 1027:
                if (Epic.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1028:
            case 1029:
                if (Legend.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            default:
                return false;

        }
    }
    /// <summary>
    /// Uses the same rarity checks as FirstBoxChk, but unlisted IDs return true. Shields, gold and
    /// gems are therefore always admitted, while a hero item is dropped once its rarity pool is
    /// empty, for instance when all Legend heroes are at level 5.
    /// </summary>
    public bool HeroBoxChk(int _ID)
    {
        switch (_ID)
        {
            case 1022:
            case 1023:
                if (Normal.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1024:
            case 1025:
                if (Rare.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1026:
            case 1027:
                if (Epic.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1028:
            case 1029:
                if (Legend.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            default:
                return true;

        }
    }
    /// <summary>
    /// Setting the first-gacha flag does not affect this draw, because GoldBoxItem was built by an
    /// earlier Create. The wider pool only appears after the next Create.
    /// </summary>
    public void GoldBox()
    {
        if (!CPlayerDataMgr.GetInst().mPlayerSaveData.mIsFirstGacha)
            CPlayerDataMgr.GetInst().mPlayerSaveData.mIsFirstGacha = true;

        mType = 1;
        mGoldTotalPercent = 0;
        CEffectMgr.GetInst().Play(6);
        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.Type = 1;

        List<int> itemResult = new List<int>();

        bool sameChk = false;
        int index1, index2, number;

        // 뽑기 재료 리스트 생성
        for (int i = 0; i < GoldBoxItem.Count; i++)
        {
            // Picks random indexes and retries any duplicate by stepping i back. The loop
            // therefore ends with every pooled item in itemResult exactly once, in random order.
            // Since exactly one item is added on each kept pass, itemResult[i] is always the item
            // just added.
            index1 = UnityEngine.Random.Range(0, GoldBoxItem.Count);

            sameChk = false;

            for (int j = 0; j < itemResult.Count; j++)
            {
                if (itemResult[j] == GoldBoxItem[index1])
                {
                    sameChk = true;
                    break;
                }
            }

            if (sameChk)
            {
                i--;
                continue;
            }
            else
                itemResult.Add(GoldBoxItem[index1]);

            // The TryParse result is only used to choose a branch. A whole-number Rate of 3 is
            // cast as an int and adds 3000, while a fractional Rate of 0.125 takes the float
            // branch and adds 125. The int cast truncates, so fractions finer than 0.001 add
            // nothing.
            if (int.TryParse(CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"].ToString(), out index2))
                mGoldTotalPercent += (int)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
            else
            {
                float percent = (float)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
                mGoldTotalPercent += (int)percent;
            }

            continue;
        }

        // 재료 리스트 중 뽑기
        index2 = Random.Range(1, mGoldTotalPercent + 1);

        // Walks the same order again with a running sum and takes the first item whose sum reaches
        // the roll, which ranges from 1 to the total. With weights 3000 then 125, rolls 1 to 3000
        // pick the first item and 3001 to 3125 pick the second, so each item's chance is its share
        // of the total whatever the order. If the pool is empty, no item is granted.
        number = 0;
        for (int i = 0; i < itemResult.Count; i++)
        {
            if (int.TryParse(CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"].ToString(), out index1))
                number += (int)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
            else
            {
                float percent = (float)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
                number += (int)percent;
            }

            if (index2 <= number)
            {
                GetItem(itemResult[i]);
                break;
            }
        }

        // The price from row 2002, the same row PriceChk type 1 checks, is taken after the draw,
        // so both saves already hold the reward and the deduction.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mGold -= (int)CTable_LoadMgr.GetInst().mpBoxDic[2002]["Price"];
        CPlayerDataMgr.GetInst().Player_Save();
        CloudSave.Instance.SaveToCloud(JsonUtility.ToJson(CPlayerDataMgr.GetInst().mPlayerSaveData));
    }
    /// <summary>
    /// The flow mirrors GoldBox, with rates scaled by 1000 as there, so a float rate like 0.05
    /// still weighs 50.
    /// </summary>
    public void GemBox()
    {
        // Unlike GoldBox, this method neither reads nor sets the first-gacha flag, and it gives
        // the popup type 0 instead of 1.
        mType = 1;
        mGemTotalPercent = 0;
        CEffectMgr.GetInst().Play(7);
        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.Type = 0;

        List<int> itemResult = new List<int>();

        bool sameChk = false;
        int index1, index2, number;

        // 뽑기 재료 리스트 생성
        for (int i = 0; i < GemBoxItem.Count; i++)
        {
            index1 = UnityEngine.Random.Range(0, GemBoxItem.Count);

            sameChk = false;

            for (int j = 0; j < itemResult.Count; j++)
            {
                if (itemResult[j] == GemBoxItem[index1])
                {
                    sameChk = true;
                    break;
                }
            }

            if (sameChk)
            {
                i--;
                continue;
            }
            else
                itemResult.Add(GemBoxItem[index1]);

            if (int.TryParse(CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"].ToString(), out index2))
                mGemTotalPercent += (int)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
            else
            {
                float percent = (float)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
                mGemTotalPercent += (int)percent;
            }

            continue;
        }

        // 재료 리스트 중 뽑기
        index2 = Random.Range(1, mGemTotalPercent + 1);

        number = 0;
        for (int i = 0; i < itemResult.Count; i++)
        {
            if (int.TryParse(CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"].ToString(), out index1))
                number += (int)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
            else
            {
                float percent = (float)CTable_LoadMgr.GetInst().mpItemDic[itemResult[i]]["Rate"] * 1000;
                number += (int)percent;
            }

            if (index2 <= number)
            {
                GetItem(itemResult[i]);
                break;
            }
        }

        // Charges the row 2001 price in gems, the same row PriceChk type 0 checks.
        CPlayerDataMgr.GetInst().mPlayerSaveData.mGem -= (int)CTable_LoadMgr.GetInst().mpBoxDic[2001]["Price"];
        CPlayerDataMgr.GetInst().Player_Save();
        CloudSave.Instance.SaveToCloud(JsonUtility.ToJson(CPlayerDataMgr.GetInst().mPlayerSaveData));
    }
    /// <summary>
    /// IDs 1001 to 1008 add the table Count to shields, 1009 to 1014 add it to gold, and 1015 to
    /// 1021 add it to gems, each then opening popup 2 with a non-hero item display. IDs 1022 to
    /// 1029 draw a hero of the paired rarity. Any other ID does nothing.
    /// </summary>
    public void GetItem(int tID)
    {
        switch (tID)
        {
            case 1001:
            case 1002:
            case 1003:
            case 1004:
            case 1005:
            case 1006:
            case 1007:
            case 1008:
                CPlayerDataMgr.GetInst().mPlayerSaveData.mItemData.mShield += (int)CTable_LoadMgr.GetInst().mpItemDic[tID]["Count"];
                mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
                mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);
                mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(false, tID);
                break;
            case 1009:
            case 1010:
            case 1011:
            case 1012:
            case 1013:
            case 1014:
                CPlayerDataMgr.GetInst().mPlayerSaveData.mGold += (int)CTable_LoadMgr.GetInst().mpItemDic[tID]["Count"];
                mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
                mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);
                mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(false, tID);
                break;
            case 1015:
            case 1016:
            case 1017:
            case 1018:
            case 1019:
            case 1020:
            case 1021:
                CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += (int)CTable_LoadMgr.GetInst().mpItemDic[tID]["Count"];
                mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
                mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);
                mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(false, tID);
                break;
            case 1022:
            case 1023:
                GetNormal();
                // Create is rerun after each hero draw, so the pools are rebuilt from the player's
                // hero data as it stands after AddHero.
                Create();
                break;
            case 1024:
            case 1025:
                GetRare();
                Create();
                break;
            case 1026:
            case 1027:
                GetEpic();
                Create();
                break;
            case 1028:
            case 1029:
                GetLegend();
                Create();
                break;
        }
    }

    /// <summary>
    /// Returns a random permutation of source without changing source. Each pass moves a random
    /// element from a working copy to the result. For example, for ["a","b","c"], rolls of 1, 0, 0
    /// give b, a, c. An empty source gives an empty list.
    /// </summary>
    public List<string> Shuffle(List<string> source)
    {
        List<string> result = new List<string>(source);

        List<string> shuffle = new List<string>();
        int count = 0;
        while (0 < result.Count)
        {
            count = Random.Range(0, result.Count);
            shuffle.Add(result[count]);
            result.Remove(result[count]);
        }

        return shuffle;
    }

    /// <summary>
    /// Picks one Normal hero with equal chance by shuffling and then taking a random index. It
    /// relies on Normal being non-empty, which the box checks ensured when 1022 or 1023 entered the
    /// pool. If AddHero returns true, the character-select tab at the hero's Type index is flagged
    /// and updated. Otherwise, if that hero is the selected character, the in-game ball is
    /// reinitialised. Both paths end with popup 2 showing the hero.
    /// </summary>
    public void GetNormal()
    {
        NormalList = Shuffle(Normal);

        int index = UnityEngine.Random.Range(0, NormalList.Count);
        if (CPlayerDataMgr.GetInst().AddHero(int.Parse(NormalList[index])))
        {
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.SetNotice(true, (int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(NormalList[index])]["Type"]);
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.mpTab[(int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(NormalList[index])]["Type"]].Change_info(int.Parse(NormalList[index]));
            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(0);
        }
        else
        {
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum == int.Parse(NormalList[index]))
            {
                mpMainScene.mpInGame.mpBall.Char_Init();
            }

            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(1);
        }

        mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
        mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);
        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(true, int.Parse(NormalList[index]));
    }

    /// <summary>
    /// Same flow as GetNormal, over the Rare pool, which items 1024 and 1025 require to be
    /// non-empty.
    /// </summary>
    public void GetRare()
    {
        RareList = Shuffle(Rare);

        int index = UnityEngine.Random.Range(0, RareList.Count);
        if (CPlayerDataMgr.GetInst().AddHero(int.Parse(RareList[index])))
        {
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.SetNotice(true, (int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(RareList[index])]["Type"]);
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.mpTab[(int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(RareList[index])]["Type"]].Change_info(int.Parse(RareList[index]));
            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(0);
        }
        else
        {
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum == int.Parse(RareList[index]))
            {
                mpMainScene.mpInGame.mpBall.Char_Init();
            }

            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(1);
        }

        mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
        mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);

        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(true, int.Parse(RareList[index]));
    }
    /// <summary>
    /// Same flow as GetNormal, over the Epic pool, which items 1026 and 1027 require to be
    /// non-empty.
    /// </summary>
    public void GetEpic()
    {
        EpicList = Shuffle(Epic);

        int index = UnityEngine.Random.Range(0, EpicList.Count);
        if (CPlayerDataMgr.GetInst().AddHero(int.Parse(EpicList[index])))
        {
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.SetNotice(true, (int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(EpicList[index])]["Type"]);
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.mpTab[(int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(EpicList[index])]["Type"]].Change_info(int.Parse(EpicList[index]));
            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(0);
        }
        else
        {
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum == int.Parse(EpicList[index]))
            {
                mpMainScene.mpInGame.mpBall.Char_Init();
            }

            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(1);
        }

        mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
        mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);

        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(true, int.Parse(EpicList[index]));
    }
    /// <summary>
    /// Same flow as GetNormal, over the Legend pool, which items 1028 and 1029 require to be
    /// non-empty.
    /// </summary>
    public void GetLegend()
    {
        LegendList = Shuffle(Legend);

        int index = UnityEngine.Random.Range(0, LegendList.Count);
        if (CPlayerDataMgr.GetInst().AddHero(int.Parse(LegendList[index])))
        {
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.SetNotice(true, (int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(LegendList[index])]["Type"]);
            mpMainScene.mpMainUI.mpMiddleUI.mpCharSelect.mpTab[(int)CTable_LoadMgr.GetInst().mpHeroDic[int.Parse(LegendList[index])]["Type"]].Change_info(int.Parse(LegendList[index]));
            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(0);
        }
        else
        {
            if (CPlayerDataMgr.GetInst().mPlayerSaveData.mSelectCharNum == int.Parse(LegendList[index]))
            {
                mpMainScene.mpInGame.mpBall.Char_Init();
            }

            mpMainScene.mpMainUI.mpPopup.mpGachaPopup.New_Hero(1);
        }

        mpMainScene.mpMainUI.mpPopup.Popup_Open(2);
        mpMainScene.mpMainUI.mpPopup.mpBackGround[1].SetActive(true);

        mpMainScene.mpMainUI.mpPopup.mpGachaPopup.SetItem(true, int.Parse(LegendList[index]));
    }
}

/*
 * Loads eight CSV tables into dictionaries and exposes them through one lazily created shared
 * instance. Each table maps an int key to a row, and each row maps a string key to an object
 * value. Callers get the instance with GetInst and must call Create before reading any table
 * field, because every field stays null until then.
 */
using System.Collections.Generic;

// 게임 데이터 로드 관리
public class CTable_LoadMgr
{
    /// <summary>
    /// Shared instance; it stays null until the first GetInst call creates it.
    /// </summary>
    private static CTable_LoadMgr mpInstance;

    public Dictionary<int, Dictionary<string, object>> mpHeroDic;
    public Dictionary<int, Dictionary<string, object>> mpBoxDic;
    public Dictionary<int, Dictionary<string, object>> mpItemDic;
    public Dictionary<int, Dictionary<string, object>> mpImgAssetDic;
    public Dictionary<int, Dictionary<string, object>> mpModelingDic;
    public Dictionary<int, Dictionary<string, object>> mpStoreDic;
    public Dictionary<int, Dictionary<string, object>> mpStringDic;
    public Dictionary<int, Dictionary<string, object>> mpEffectDic;

    // CSV 파일 로드 후 데이터 할당
    public void Create()
    {
        // Each assignment replaces the field's previous reference, so a second Create swaps in new
        // tables instead of merging rows into the old ones.
        mpHeroDic = CSVReader.Dic_Read("Data/Hero/Hero");
        mpBoxDic = CSVReader.Dic_Read("Data/Box/Box");
        mpItemDic = CSVReader.Dic_Read("Data/Item/Item");
        mpImgAssetDic = CSVReader.Dic_Read("Data/ImgAsset/ImgAsset");
        mpModelingDic = CSVReader.Dic_Read("Data/modeling/modeling");
        mpStoreDic = CSVReader.Dic_Read("Data/Store/Store");
        mpStringDic = CSVReader.Dic_Read("Data/String/String");
        mpEffectDic = CSVReader.Dic_Read("Data/Effect/Effect");
    }

    // CTable_LoadMgr 클래스 객체 가져옴
    public static CTable_LoadMgr GetInst()
    {
        // 객체 null 이면 생성
        if (null == mpInstance)
        {
            mpInstance = new CTable_LoadMgr();
        }

        // 객체 반환
        return mpInstance;
    }
}

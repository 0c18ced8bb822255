/*
 * Maps short source phrases to Chinese text through a static table that is filled on first use.
 * GetLanguage normalizes the input and turns each number into a numbered placeholder, so one key
 * serves any value. It then looks the pattern up and puts the numbers back into the translation;
 * unknown phrases come back unchanged. The Addon methods attach a LanguageExtTextUGUI or
 * LanguageExtText component to Text objects, skipping any that already carry one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Simple Language Helper.
/// Format is "Origin language"="Target language"
/// Format for parmeter :"Origin language {0} Origin language"="Target language {0} Target language"
/// </summary>
public class LanguageHelper
{
    /// <summary>
    /// Data cache.
    /// </summary>
    static Dictionary<string, string> dic = new Dictionary<string, string>();
    /// <summary>
    /// Load the built-in language table.
    /// </summary>
    static void LoadLanguage()
    {
        // Keys must be lowercase with single spaces, and their numbers written as {0}, {1},
        // because GetLanguage looks up that normalized form. Dictionary.Add throws on a repeated
        // key, so each key may appear only once.
        dic.Add("new record!", "新记录");        
        dic.Add("level", "恭喜过关");
        dic.Add("free", "免费钻石");
        dic.Add("win a prize", "获得宝箱");
        dic.Add("replay", "重试");        
        dic.Add("{0} combo", "连跳x{0}");
        dic.Add("continue", "复活");
        dic.Add("skip", "点击跳过");
        dic.Add("clear", "");
        dic.Add("next", "下一关");
        dic.Add("{0}% completed", "完成进度:{0}%");
        dic.Add("bonus stage", "狂欢模式");
        dic.Add("select", "使用");
        dic.Add("common", "普通");
        dic.Add("flying chick", "飞鸟");
        dic.Add("mohican lizard", "蜥蜴");
        dic.Add("red bear", "红熊");
        dic.Add("baby penguin", "小企鹅");
        dic.Add("satisfied pig", "肥猪");
        dic.Add("cola bear", "可乐熊");
        dic.Add("rabbit", "兔子");
        dic.Add("reindeer", "驯鹿");
        dic.Add("baby seal", "小海豹");
        dic.Add("shy sheep", "小绵羊");
        dic.Add("rare", "稀有");
        dic.Add("wild boar", "野猪");
        dic.Add("unbreakable bomb", "炸弹");
        dic.Add("rocker chameleon", "变成龙");
        dic.Add("cowardly ghost", "小丑");
        dic.Add("little dragon", "小龙");
        dic.Add("hamburger", "汉堡包");
        dic.Add("486", "电脑");
        dic.Add("old tv", "老电视");
        dic.Add("smashing pumpkin", "碎瓜");
        dic.Add("famous toilet", "马桶");
        dic.Add("epic", "史诗");
        dic.Add("insomnia vampire", "吸血鬼");
        dic.Add("franken", "弗兰肯");
        dic.Add("shy mummy", "木乃伊");
        dic.Add("alliance oak", "橡树");
        dic.Add("purple dino", "紫色恐龙");
        dic.Add("phonetic speaker", "音箱");
        dic.Add("puffer fish", "河豚");
        dic.Add("honey bee", "蜜蜂");
        dic.Add("sickening turtle", "乌龟");
        dic.Add("stupid chicken", "小鸡");
        dic.Add("legend", "传奇");
        dic.Add("chicken part-timer", "计时器");
        dic.Add("home explorer", "管理器");
        dic.Add("hungry fighter", "战士");
        dic.Add("junior class", "房子");
        dic.Add("gained {0} gems!", "获得{0}钻石");
        dic.Add("ok", "确定");        
        dic.Add("setting", "设置");
        dic.Add("vibration", "振动");
        dic.Add("mute", "声音");
        dic.Add("{0} gems will be used.", "是否使用{0}个钻石？");
        dic.Add("{0} golds will be used.", "是否使用{0}个金币？");
        dic.Add("perfect", "完美");
        dic.Add("취소", "取消");
        dic.Add("확인", "确定");
        dic.Add("exit the game?", "确定退出游戏？");
        dic.Add("cancel", "取消");
        dic.Add("gem x {0}", "钻石x{0}");
        dic.Add("shield x {0}", "护盾x{0}");


    }
    /// <summary>
    /// Translate the specified language.
    /// </summary>
    /// <returns>The translate.</returns>
    /// <param name="src">Source.</param>
    public static string GetLanguage(string src)
    {
        string _result;
        // The table is only written by LoadLanguage and never cleared, so after the first call the
        // load is not repeated.
        if (dic.Count == 0)
        {
            //当dic中键值对数量为零，加载语言文件
            LoadLanguage();
        }
        // src must not be null, since Trim is called on it directly. Trimming and lowering let "
        // Replay " match the key "replay".
        _result = src.Trim().ToLower();
        _result = _result.Replace("\n", " ");
        // Newlines become spaces and then each pair of spaces becomes one. For example, "gained\n
        // 5" turns into "gained  5" and then "gained 5".
        _result = _result.Replace("  ", " ");

        //提取文本中所有数字，以{x}替换，待未进入字典查询时再插值
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("\\d+\\.?\\d*");
        // The pattern takes integers and decimals alike, so "2.5" is one value. The list stays
        // null when the text has no number, which later makes the lookup skip string.Format.
        List<string> replacement = null;
        if (reg.IsMatch(_result))
        {
            var matches = reg.Matches(_result);
            if (matches.Count>0)
            {
                replacement = new List<string>();
                for (int i = 0; i < matches.Count; i++)
                {
                    // The list keeps one entry per match, so list index i always lines up with
                    // placeholder {i}.
                    replacement.Add(matches[i].Value);
                }
                // Each match is swapped where it stands, so a short number never cuts into a
                // longer one.
                _result = reg.Replace(_result, "{rep}");
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // ind numbers the placeholders in order of appearance, so the first number becomes
                // {0} and the second {1}.
                int ind = 0;
                int tmp;
                // Each pass copies the text before the next marker, then the numbered placeholder,
                // and cuts the consumed part off. The marker "{rep}" is five characters long,
                // hence tmp + 5.
                while ((tmp=_result.IndexOf("{rep}"))>=0)
                {
                    string tmpsb = _result.Substring(0, tmp);
                    sb.Append(tmpsb).Append("{").Append(ind).Append("}");
                    ind++;
                    if (_result.Length>tmp+5)
                    {
                        _result = _result.Substring(tmp + 5);
                    }
                    else
                    {
                        _result = "";
                    }
                }
                // Text after the last number, such as " gems!", is appended here.
                if (!string.IsNullOrEmpty(_result))
                {
                    sb.Append(_result);
                }
                _result = sb.ToString();
            }
        }
        //翻译
        if (dic.ContainsKey(_result))
        {
            // A found key without numbers is returned exactly as stored.
            _result = dic[_result];
            if (replacement!=null)
            {
                var rep = replacement.ToArray();
                // For "Gained 25 Gems!" the key is "gained {0} gems!", and its translation is
                // formatted with "25". The values keep their original text, so "2.50" stays
                // "2.50".
                _result = string.Format(_result, rep);
            }
        }
        else
        {
            // A miss returns the caller's original string, not the trimmed or lowered form.
            _result = src;
        }

        return _result;
    }
    /// <summary>
    /// 机械添加语言组件
    /// </summary>
    /// <param name="list"></param>
    public static void AddonTMPUGUI(List<Text> list)
    {
        // A null list is ignored. Each entry is checked first, so repeated calls never add a
        // second LanguageExtTextUGUI to the same object.
        if (list==null)
        {
            return;
        }
        foreach (var item in list)
        {
            //查询是否已添加组件
            LanguageExtTextUGUI comp = item.GetComponent<LanguageExtTextUGUI>();
            if (comp!=null)
            {
                continue;
            }
            item.gameObject.AddComponent<LanguageExtTextUGUI>();
        }
    }
    /// <summary>
    /// 机械添加语言组件
    /// </summary>
    /// <param name="text"></param>
    public static void AddonTMPUGUI(Text text)
    {
        if (text==null)
        {
            return;
        }
        // Same rule as the list overload, for a single Text: null is ignored and an existing
        // component is kept.
        var comp = text.GetComponent<LanguageExtTextUGUI>();
        if (comp==null)
        {
            text.gameObject.AddComponent<LanguageExtTextUGUI>();
        }
    }

    /// <summary>
    /// 机械添加语言组件
    /// </summary>
    /// <param name="list"></param>
    public static void AddonTMP(List<Text> list)
    {
        // Same pattern as AddonTMPUGUI, but it looks for and adds LanguageExtText.
        if (list == null)
        {
            return;
        }
        foreach (var item in list)
        {
            //查询是否已添加组件
            LanguageExtText comp = item.GetComponent<LanguageExtText>();
            if (comp != null)
            {
                continue;
            }
            item.gameObject.AddComponent<LanguageExtText>();
        }
    }
    /// <summary>
    /// 机械添加语言组件
    /// </summary>
    /// <param name="text"></param>
    public static void AddonTMP(Text text)
    {
        if (text == null)
        {
            return;
        }
        var comp = text.GetComponent<LanguageExtText>();
        if (comp == null)
        {
            text.gameObject.AddComponent<LanguageExtText>();
        }
    }
}

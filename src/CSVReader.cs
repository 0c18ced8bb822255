using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads a CSV TextAsset from Resources: the first line names the columns, each further line is a
/// row. Cells become int, else float, else string; an empty cell becomes null.
/// </summary>
public class CSVReader
{
    public static List<Dictionary<string, object>> Read(string path)
    {
        var list = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load(path) as TextAsset;
        string[] lines = data.text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] values = lines[i].Split(',');
            var entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
            {
                string value = j < values.Length ? values[j] : "";
                int n;
                float f;
                if (value.Length == 0)
                {
                    entry[header[j]] = null;
                }
                else if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    entry[header[j]] = n;
                }
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    entry[header[j]] = f;
                }
                else
                {
                    entry[header[j]] = value;
                }
            }
            list.Add(entry);
        }
        return list;
    }

    /// <summary>
    /// The same rows keyed by the int in their first column.
    /// </summary>
    public static Dictionary<int, Dictionary<string, object>> Dic_Read(string path)
    {
        var dic = new Dictionary<int, Dictionary<string, object>>();
        foreach (var row in Read(path))
        {
            foreach (var cell in row)
            {
                dic[(int)cell.Value] = row;
                break;
            }
        }
        return dic;
    }

    /// <summary>
    /// Groups rows into lists by the int in their first column (the stage number), keeping file order.
    /// </summary>
    public static Dictionary<int, List<Dictionary<string, object>>> Read3(List<Dictionary<string, object>> rows)
    {
        var dic = new Dictionary<int, List<Dictionary<string, object>>>();
        foreach (var row in rows)
        {
            foreach (var cell in row)
            {
                int key = (int)cell.Value;
                if (!dic.ContainsKey(key))
                {
                    dic[key] = new List<Dictionary<string, object>>();
                }
                dic[key].Add(row);
                break;
            }
        }
        return dic;
    }
}

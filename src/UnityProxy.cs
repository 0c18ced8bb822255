using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class UnityProxy
{
    /// <summary>
    /// Every T in root and below, inactive ones included.
    /// </summary>
    public static List<T> FindComponents<T>(this GameObject root)
    {
        return new List<T>(root.GetComponentsInChildren<T>(true));
    }

    /// <summary>
    /// Logs the tree, one line per object: its name, (off) when inactive (children then left out),
    /// its Y turn, a Text's or an InputField's text, (locked) for a Selectable that is not interactable, a Toggle's state.
    /// </summary>
    public static void DumpTree(GameObject root)
    {
        var sb = new StringBuilder();
        Dump(root.transform, 0, sb);
        Debug.Log(sb.ToString().TrimEnd('\n'));
    }

    static void Dump(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.gameObject.name);
        if (!t.gameObject.activeSelf)
        {
            sb.Append(" (off)\n");
            return;
        }
        float yaw = t.localEulerAngles.y;
        if (Mathf.Abs(yaw) > 0.01f && Mathf.Abs(yaw - 360f) > 0.01f)
        {
            sb.Append(" yaw=").Append(yaw.ToString("0.#"));
        }
        Text text = t.GetComponent<Text>();
        InputField field = t.GetComponent<InputField>();
        if (text != null || field != null)
        {
            sb.Append(" \"").Append((text != null ? text.text : field.text).Replace("\n", "\\n")).Append('"');
        }
        Selectable sel = t.GetComponent<Selectable>();
        if (sel != null && !sel.interactable)
        {
            sb.Append(" (locked)");
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            sb.Append(toggle.isOn ? " [x]" : " [ ]");
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Dump(t.GetChild(i), depth + 1, sb);
        }
    }

    public static void SetGameObjectActive(GameObject root, string path, bool active)
    {
        Transform t = root.transform.Find(path);
        if (t != null)
        {
            t.gameObject.SetActive(active);
        }
    }

    public static void SetGameObjectLocalMoveTo(GameObject root, string path, float x, float y, float z)
    {
        Transform t = path == null ? root.transform : root.transform.Find(path);
        if (t != null)
        {
            t.localPosition = new Vector3(x, y, z);
        }
    }
}

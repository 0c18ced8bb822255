using System;
using System.IO;
using UnityEngine;

public static class AssetBundleExt
{
    /// <summary>
    /// Loads the path, less its file extension, from Resources and hands the asset, or null, on.
    /// </summary>
    public static void LoadAsset<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
        string name = Path.ChangeExtension(path, null);
        onLoaded(Resources.Load<T>(name));
    }
}

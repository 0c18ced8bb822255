using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class AssetBundleExt
{
    class Loader : MonoBehaviour
    {
    }

    static Loader mpLoader;

    /// <summary>
    /// Loads the path, less its file extension, from Resources and hands the asset, or null, on
    /// in a later frame, as a bundle load would.
    /// </summary>
    public static void LoadAsset<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
        if (mpLoader == null)
        {
            mpLoader = new GameObject("AssetBundleExt").AddComponent<Loader>();
            UnityEngine.Object.DontDestroyOnLoad(mpLoader.gameObject);
        }
        mpLoader.StartCoroutine(Load(Path.ChangeExtension(path, null), onLoaded));
    }

    static IEnumerator Load<T>(string name, Action<T> onLoaded) where T : UnityEngine.Object
    {
        yield return null;
        onLoaded(Resources.Load<T>(name));
    }
}

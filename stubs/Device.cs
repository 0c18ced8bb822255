// Stands in for the device plugins: NativeShare, Vibration, the SA.iOS.Foundation iCloud key-value store, PaperPlaneTools' rate box.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
	string mText, mFile;
	public NativeShare SetText(string text) { mText = text; return this; }
	public NativeShare AddFile(string filePath) { mFile = filePath; return this; }
	public void Share() { Debug.Log("Share " + mText + " " + mFile); }
}

public static class Vibration
{
	public static void Vibrate(long ms) { Debug.Log("Vibrate " + ms); }
}

namespace SA.iOS.Foundation
{
	public class ISN_NSKeyValueObject
	{
		string mJson;
		public ISN_NSKeyValueObject(string json) { mJson = json; }
		public T GetObject<T>() { return JsonUtility.FromJson<T>(mJson); }
	}

	public static class ISN_NSUbiquitousKeyValueStore
	{
		static Dictionary<string, string> sStore = new Dictionary<string, string>();
		static ISN_NSUbiquitousKeyValueStore() { EngineHost.Resetting += sStore.Clear; }
		public static ISN_NSKeyValueObject KeyValueStoreObjectForKey(string key) { return sStore.TryGetValue(key, out string v) ? new ISN_NSKeyValueObject(v) : null; }
	}
}

namespace PaperPlaneTools
{
	public class RateBoxPrefabScript : MonoBehaviour { }
}

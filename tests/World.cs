using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A clean engine world with its own PlayerPrefs folder; the scene as the player builds it.
public static class World
{
	/// What the game printed (Debug.Log) since the world was made.
	public static StringWriter Log = new StringWriter();

	public static void Fresh()
	{
		Console.SetOut(Log = new StringWriter());
		EngineHost.Reset();
		UnityEngine.Random.InitState(1);
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.CachePath = Path.Combine(EngineHost.DataPath, "cache");
	}

	/// Builds the scene again on the same PlayerPrefs, as a second start of the player does.
	public static CMainScene Restart()
	{
		string tData = EngineHost.DataPath;
		EngineHost.Reset();
		EngineHost.DataPath = tData;
		EngineHost.CachePath = Path.Combine(tData, "cache");
		Player.Start();
		EngineHost.Run(4);
		return UnityEngine.Object.FindObjectOfType<CMainScene>();
	}

	/// A fresh world whose save is first changed by set, then the scene as the player builds it.
	public static CMainScene StartWith(Action<CPlayerSaveData> set)
	{
		Fresh();
		CPlayerDataMgr.GetInst().Create();
		set(Save);
		CPlayerDataMgr.GetInst().Player_Save();
		return Restart();
	}

	/// The save as stored in PlayerPrefs, read back the game's way.
	public static CPlayerSaveData Stored { get { return CPlayerDataMgr.GetInst().Player_Load(); } }

	public static CMainScene Start()
	{
		Fresh();
		return Restart();
	}

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Player.Command(c);
	}

	public static CInGame Game { get { return UnityEngine.Object.FindObjectOfType<CInGame>(); } }

	/// Runs frames until done() holds or the seconds run out.
	public static bool Until(Func<bool> done, float seconds = 3)
	{
		for (float t = 0; t < seconds && !done(); t += 1 / 60f) EngineHost.Frame();
		return done();
	}

	public static bool Broken(int i) { return !Game.mpCircleList[i].gameObject.activeSelf; }

	public static GameObject Find(string path) { return Player.Find(path); }

	public static T Get<T>(string path) { var g = Player.Find(path); Assert.True(g != null, "no active object at " + path); return g.GetComponent<T>(); }

	public static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

	public static CPlayerSaveData Save { get { return CPlayerDataMgr.GetInst().mPlayerSaveData; } }
}

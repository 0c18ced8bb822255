// The start: builds the scene the engine would load, runs its frames and takes typed commands (DESIGN §6).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	public const string SceneName = "mainScene_zero";

	public static void Main(string[] args)
	{
		EngineHost.DataPath = "userdata";
		EngineHost.CachePath = Path.Combine("userdata", "cache");
		Start();
		// Commands come from the file named by the first argument, else from standard input.
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!Command(line)) break;
		}
	}

	/// Registers the scene builder and loads the scene, as the engine does at launch.
	public static void Start()
	{
		EngineHost.RegisterScene(SceneName, BuildScene);
		UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName);
	}

	static GameObject Root(string name)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	/// Every root starts inactive, gets its fields wired, then all are activated, so Awake sees wired fields.
	public static void BuildScene()
	{
		var cam = Root("Main Camera");
		cam.AddComponent<Camera>();
		var tCamera = cam.AddComponent<CCamera>();
		cam.AddComponent<FishEyeEffect>();
		var sky = Root("Sky");
		sky.AddComponent<MeshRenderer>();
		var main = Root("MainScene").AddComponent<CMainScene>();
		var cool = Root("Cooltime").AddComponent<CCooltime>();
		var ads = Root("UnityAds").AddComponent<CUnityAds>();
		var login = Root("Firebase").AddComponent<CFirebase_Login>();
		var start = Root("StartScene").AddComponent<CStartScene>();
		// These children are created active but stay hidden until StartScene is activated below.
		new GameObject("PFGameTitle").AddComponent<Image>().transform.SetParent(start.transform, false);
		new GameObject("ci").transform.SetParent(start.transform, false);
		var events = Root("EventSystem");
		events.AddComponent<EventSystem>();
		main.mpCamera = tCamera;
		main.mpSky = sky;
		main.mpCooltime = cool;
		main.mpUnityAds = ads;
		main.mpFirebase_Login = login;
		ads.mpMainScene = main;
		start.mpUnityAds = ads;
		foreach (var g in new[] { cam, sky, main.gameObject, cool.gameObject, ads.gameObject, login.gameObject, start.gameObject, events }) g.SetActive(true);
	}

	/// <summary>
	/// Path from the scene root, e.g. StartScene/PFGameTitle.
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// The first active object, in hierarchy order, whose slash path ends with the given path.
	public static GameObject Find(string path)
	{
		foreach (var g in EngineHost.Objects())
		{
			string p = PathOf(g.transform);
			// The slash keeps the match on whole names: Title does not match PFGameTitle.
			if (g.activeInHierarchy && (p == path || p.EndsWith("/" + path))) return g;
		}
		return null;
	}

	static void Mouse(float x, bool held)
	{
		EngineHost.MousePosition = new Vector3(x, Screen.height / 2f, 0);
		EngineHost.MouseHeld = held;
		EngineHost.Frame();
	}

	/// Runs one command line; false on quit. A bad or missing value says why in one line.
	public static bool Command(string line)
	{
		try { return Run(line); }
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// A null parse argument or a missing third word means a value is missing; other
			// exceptions propagate.
			Console.WriteLine("cannot run '" + line.Trim() + "': " + (e is ArgumentNullException || e is IndexOutOfRangeException ? "a value is missing" : e.Message));
			return true;
		}
	}

	static bool Run(string line)
	{
		// Text after # is a comment: "wait 1 # settle" runs "wait 1".
		line = line.Split('#')[0].Trim();
		if (line.Length == 0) return true;
		// At most three words, so type keeps its spaces: "type Name a b" sets "a b".
		var w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1] : null;
		GameObject g = null;
		// Looked up once here; the cases below use g.
		if (new[] { "click", "toggle", "type", "scroll" }.Contains(w[0]) && (arg == null || (g = Find(arg)) == null))
		{
			Console.WriteLine(arg == null ? w[0] + " needs a PATH" : "no active object at " + arg);
			return true;
		}
		switch (w[0])
		{
			case "wait": EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "click":
				var b = g.GetComponent<Button>();
				if (b == null) Console.WriteLine(arg + " is not a button");
				else if (!b.interactable || !b.enabled) Console.WriteLine(arg + " is locked");
				else b.onClick.Invoke();
				break;
			case "toggle":
				var t = g.GetComponent<Toggle>();
				if (t == null) Console.WriteLine(arg + " is not a toggle"); else t.isOn = !t.isOn;
				break;
			case "type":
				var f = g.GetComponent<InputField>();
				if (f == null) Console.WriteLine(arg + " is not an input field"); else f.text = w.Length > 2 ? w[2] : "";
				break;
			case "drag":
			case "swipe":
				// Ten steps from the centre: dx 200 gives 20 per frame. Drag holds five frames and
				// releases in place; swipe releases a step further.
				float dx = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), x = Screen.width / 2f;
				Mouse(x, true);
				for (int i = 0; i < 10; i++) Mouse(x += dx / 10, true);
				if (w[0] == "drag") for (int i = 0; i < 5; i++) Mouse(x, true);
				Mouse(w[0] == "drag" ? x : x + dx / 10, false);
				break;
			case "key":
				// Names are case-sensitive; an unknown one throws ArgumentException, which Command
				// reports.
				EngineHost.KeyDown = Enum.Parse<KeyCode>(arg);
				EngineHost.Frame();
				break;
			case "scroll":
				var trigger = g.GetComponent<EventTrigger>();
				var rect = g.GetComponentInParent<ScrollRect>();
				if (trigger == null || rect == null || rect.content == null) { Console.WriteLine(arg + " is not a scroll view's content"); break; }
				// The third word is the amount, spread over ten frames between BeginDrag and
				// EndDrag.
				float step = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture) / 10;
				trigger.BeginDrag.Invoke();
				for (int i = 0; i < 10; i++) { rect.content.anchoredPosition += new Vector2(step, 0); EngineHost.Frame(); }
				trigger.EndDrag.Invoke();
				break;
			case "show":
				if (arg == null) foreach (var r in EngineHost.Objects().Where(o => o.transform.parent == null)) UnityProxy.DumpTree(r);
				else if ((g = Find(arg)) != null) UnityProxy.DumpTree(g);
				else Console.WriteLine("no active object at " + arg);
				break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		// A command may have requested quit; false ends Main's loop.
		return !EngineHost.QuitRequested;
	}
}

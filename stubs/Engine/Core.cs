// Stand-in for the Unity engine: objects, components, transforms, lifecycle, coroutines, Invoke and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		internal bool mDontDestroy;
		static int sNextId;
		readonly int mId = ++sNextId;
		public string name { get; set; }
		public int GetInstanceID() { return mId; }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
		static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.sDestroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			if (obj is Component c) obj = c.gameObject;
			if (obj is GameObject g) g.transform.root.gameObject.mDontDestroy = true; else if (obj != null) obj.mDontDestroy = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var g in EngineHost.Objects()) { if (!g.activeInHierarchy) continue; foreach (var c in g.mComponents) if (c is T t) return t; }
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		public int layer;
		public string tag = "Untagged";
		public GameObject() : this("New Game Object") { }
		public GameObject(string tName) : this(tName, false) { }
		internal GameObject(string tName, bool tAsset)
		{
			name = tName; mIsAsset = tAsset;
			var t = new Transform(); t.mGameObject = this; mComponents.Add(t);
			if (!tAsset) EngineHost.sRoots.Add(this);
		}
		public Transform transform { get { return (Transform)mComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return !mDestroyed && mActiveSelf && (transform.mParent == null ? !mIsAsset : transform.mParent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed) return;
			bool tWas = activeInHierarchy;
			mActiveSelf = value;
			EngineHost.ActivationChanged(this, tWas);
		}
		internal void ReplaceTransform(Transform t) { t.mGameObject = this; t.CopyTransform(transform); mComponents[0] = t; }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = this;
			mComponents.Add(c);
			Cloner.FillEmpty(c);
			if (activeInHierarchy) EngineHost.Awaken(c);
			return c;
		}
		public T GetComponent<T>() { foreach (var c in mComponents) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type t) { foreach (var c in mComponents) if (t.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool tAll, List<T> l)
		{
			if (!tAll && !g.activeInHierarchy && !(g.mIsAsset && g.mActiveSelf)) return;
			foreach (var c in g.mComponents) if (c is T t) l.Add(t);
			foreach (var ch in g.transform.mChildren) Collect(ch.gameObject, tAll, l);
		}
		public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.mParent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default(T); }
		/// <summary>
		/// A method name that no component defines is skipped silently here, unlike Unity, whose
		/// SendMessage by default logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string tMethod) { foreach (var c in mComponents.ToArray()) if (c is MonoBehaviour m) EngineHost.Call(m, tMethod); }
		/// <summary>
		/// This is a plain string comparison, so a tag that is not defined gives false in this
		/// stub, unlike Unity, which reports an error for a tag missing from its tag list.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }
		public new string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return mGameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public void SendMessage(string tMethod) { mGameObject.SendMessage(tMethod); }
		public bool CompareTag(string t) { return mGameObject.tag == t; }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour m && gameObject != null && gameObject.activeInHierarchy)
				{
					if (value) { if (!m.mAwoken) EngineHost.Awaken(m); else EngineHost.Call(m, "OnEnable"); }
					else EngineHost.Call(m, "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (gameObject == null ? "?" : gameObject.name) + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			EngineHost.sCoroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var m = EngineHost.FindMethod(GetType(), methodName);
			return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineHost.sCoroutines) if (c.mOwner == this && c.mRoot == routine) c.mDone = true; }
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.sCoroutines) if (c.mOwner == this && c.mName == methodName) c.mDone = true; }
		public void StopAllCoroutines() { foreach (var c in EngineHost.sCoroutines) if (c.mOwner == this) c.mDone = true; }
		public void Invoke(string methodName, float time) { EngineHost.sInvokes.Add(new EngineHost.Pending { mOwner = this, mName = methodName, mTime = Time.time + time }); }
		public void CancelInvoke() { EngineHost.sInvokes.RemoveAll(p => p.mOwner == this); }
		public void CancelInvoke(string methodName) { EngineHost.sInvokes.RemoveAll(p => p.mOwner == this && p.mName == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.sInvokes.Any(p => p.mOwner == this && p.mName == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float mSeconds; public WaitForSeconds(float seconds) { mSeconds = seconds; } }
	public class WaitForSecondsRealtime : YieldInstruction { internal float mSeconds; public WaitForSecondsRealtime(float time) { mSeconds = time; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }
	/// <summary>
	/// These are fixed values, so every operation reads as finished at once, unlike Unity, where
	/// isDone and progress change while the load runs.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone = true; public bool allowSceneActivation = true; public float progress = 1f; }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoot;
		internal string mName;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone, mEndOfFrame;
		internal float mWakeTime;
		internal int mWakeFrame;
		internal Coroutine mWaitFor;
		internal Coroutine(MonoBehaviour tOwner, IEnumerator tRoutine) { mOwner = tOwner; mRoot = tRoutine; mStack.Push(tRoutine); mName = tRoutine == null ? null : tRoutine.GetType().Name.Split('>')[0].TrimStart('<'); }
		internal bool Ready(bool tEndOfFrame)
		{
			if (mDone) return false;
			if (mEndOfFrame) return tEndOfFrame;
			if (tEndOfFrame) return false;
			if (mWaitFor != null && !mWaitFor.mDone) return false;
			return Time.frameCount >= mWakeFrame && Time.time + 1e-5f >= mWakeTime;
		}
		internal void Step()
		{
			mEndOfFrame = false; mWaitFor = null; mWakeTime = 0; mWakeFrame = 0;
			while (!mDone)
			{
				if (mOwner.mDestroyed || mStack.Count == 0) { mDone = true; return; }
				var e = mStack.Peek();
				bool tMore;
				try { tMore = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); mDone = true; return; }
				if (!tMore) { mStack.Pop(); if (mStack.Count == 0) mDone = true; continue; }
				switch (e.Current)
				{
					case IEnumerator nested: mStack.Push(nested); continue;
					case WaitForSeconds w: mWakeTime = Time.time + w.mSeconds; return;
					// A realtime wait uses the same game clock as WaitForSeconds. Because this
					// stub never scales time, the two waits behave the same, whereas Unity keeps a
					// realtime wait running when time is scaled or paused.
					case WaitForSecondsRealtime w: mWakeTime = Time.time + w.mSeconds; return;
					case WaitForEndOfFrame _: mEndOfFrame = true; return;
					case Coroutine c: mWaitFor = c; return;
					// A null yield, WaitForFixedUpdate, AsyncOperation and any other value all
					// land here and resume one frame later. Unity instead resumes a
					// WaitForFixedUpdate right after the next physics step.
					default: mWakeFrame = Time.frameCount + 1; return;
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This is the fixed host step of 1/60 s rather than the measured real frame time that
		/// Unity reports.
		/// </summary>
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// The stub stores this value, but its frame loop never reads it, so Time.time and
		/// deltaTime advance by the same step at any timeScale. In Unity, timeScale scales both,
		/// and a value of zero pauses them.
		/// </summary>
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// This returns game time, which advances only when the host runs a frame, unlike Unity's
		/// real clock since startup. For example, after 60 frames it reads 1 second however long
		/// those frames took.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException; Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
	}

	/// Host side of the stand-in: the player and the tests drive the world through it.
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> sRoots = new List<GameObject>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<Pending> sInvokes = new List<Pending>();
		internal static List<(Object, float)> sDestroyQueue = new List<(Object, float)>();
		static List<(Action, int)> sLater = new List<(Action, int)>();
		static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static float sFixedTime;
		static bool sHeldBefore;
		internal class Pending { public MonoBehaviour mOwner; public string mName; public float mTime; }

		public static event Action Resetting;
		public static event Action Ticking;
		public static string DataPath = "userdata";
		public static string CachePath = "userdata/cache";
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;
		public static Vector3 MousePosition;
		public static bool MouseHeld;
		public static KeyCode? KeyDown;
		internal static bool sMouseDown, sMouseUp, sMouseHeld;
		internal static KeyCode? sKey;

		public static void RegisterScene(string tName, Action tBuild) { sScenes[tName] = tBuild; }
		internal static void LoadScene(string tName)
		{
			foreach (var g in sRoots.ToArray()) if (!g.mDontDestroy) DestroyNow(g);
			if (sScenes.TryGetValue(tName, out var b)) b(); else Debug.LogError("Scene '" + tName + "' couldn't be loaded");
		}
		public static void Later(Action a, int frames = 1) { sLater.Add((a, Time.frameCount + Math.Max(1, frames))); }

		public static void Reset()
		{
			if (Resetting != null) Resetting();
			foreach (var g in sRoots) MarkDestroyed(g);
			sRoots.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroyQueue.Clear(); sLater.Clear(); sScenes.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; sFixedTime = 0;
			QuitRequested = false; MouseHeld = false; sHeldBefore = false; KeyDown = null;
			PlayerPrefs.sLoadedFrom = null;
			Physics.sContacts.Clear();
		}

		public static void Run(float seconds) { int n = (int)Math.Round(seconds / FrameTime); for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += FrameTime;
			sMouseHeld = MouseHeld; sMouseDown = MouseHeld && !sHeldBefore; sMouseUp = !MouseHeld && sHeldBefore; sHeldBefore = MouseHeld;
			sKey = KeyDown; KeyDown = null;
			foreach (var m in Behaviours()) if (!m.mStarted) { m.mStarted = true; Call(m, "Start"); }
			while (sFixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				sFixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var m in Behaviours()) if (Live(m)) Call(m, "FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = FrameTime;
			foreach (var m in Behaviours()) if (Live(m)) { if (!m.mStarted) { m.mStarted = true; Call(m, "Start"); } if (Live(m)) Call(m, "Update"); }
			var tDue = sLater.Where(l => l.Item2 <= Time.frameCount).ToList();
			sLater.RemoveAll(l => l.Item2 <= Time.frameCount);
			foreach (var l in tDue) Guard(l.Item1);
			if (Ticking != null) Guard(Ticking);
			RunCoroutines(false);
			foreach (var p in sInvokes.Where(p => p.mTime <= Time.time + 1e-5f).OrderBy(p => p.mTime).ToList())
			{
				sInvokes.Remove(p);
				if (!p.mOwner.mDestroyed) Call(p.mOwner, p.mName);
			}
			foreach (var m in Behaviours()) if (Live(m)) Call(m, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in sDestroyQueue.Where(d => d.Item2 <= Time.time + 1e-5f).ToList()) { sDestroyQueue.Remove(d); DestroyNow(d.Item1); }
			sKey = null;
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		static void RunCoroutines(bool tEndOfFrame)
		{
			foreach (var c in sCoroutines.ToList())
				if (c.Ready(tEndOfFrame)) { if (c.mOwner.mDestroyed) c.mDone = true; else c.Step(); }
			sCoroutines.RemoveAll(c => c.mDone);
		}

		static bool Live(MonoBehaviour m) { return !m.mDestroyed && m.mEnabled && m.gameObject.activeInHierarchy; }

		/// Every object in the scene, in hierarchy order.
		public static List<GameObject> Objects()
		{
			var l = new List<GameObject>();
			foreach (var r in sRoots.ToArray()) Walk(r, l);
			return l;
		}
		static void Walk(GameObject g, List<GameObject> l) { if (g.mDestroyed) return; l.Add(g); foreach (var c in g.transform.mChildren.ToArray()) Walk(c.gameObject, l); }

		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var g in Objects()) if (g.activeInHierarchy) foreach (var c in g.mComponents) if (c is MonoBehaviour m && m.mEnabled) l.Add(m);
			return l;
		}

		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string tName)
		{
			if (sMethods.TryGetValue((t, tName), out var m)) return m;
			for (var x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == tName && i.GetParameters().Length == 0);
			return sMethods[(t, tName)] = m;
		}
		internal static void Call(MonoBehaviour b, string tName, params object[] args)
		{
			MethodInfo m;
			if (args.Length == 0) m = FindMethod(b.GetType(), tName);
			else m = b.GetType().GetMethod(tName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null)
				?? b.GetType().GetMethod(tName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { args[0].GetType().BaseType }, null);
			if (m == null) return;
			try
			{
				var r = m.Invoke(b, args);
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) b.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour m && !m.mAwoken)
			{
				m.mAwoken = true;
				Call(m, "Awake");
				if (m.mEnabled && !m.mDestroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject g, bool tWasActive)
		{
			bool tNow = g.activeInHierarchy;
			if (tNow == tWasActive) return;
			var l = new List<GameObject>();
			Walk(g, l);
			if (tNow)
			{
				foreach (var o in l)
				{
					if (!o.activeInHierarchy) continue;
					foreach (var c in o.mComponents.ToArray())
						if (c is MonoBehaviour m) { if (!m.mAwoken) Awaken(m); else if (m.mEnabled) Call(m, "OnEnable"); }
				}
			}
			else
			{
				foreach (var o in l)
				{
					if (!o.mActiveSelf && o != g) continue;
					foreach (var c in o.mComponents.ToArray())
						if (c is MonoBehaviour m && m.mAwoken)
						{
							if (m.mEnabled) Call(m, "OnDisable");
							foreach (var co in sCoroutines) if (co.mOwner == m) co.mDone = true;
						}
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.mDestroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) { g.mActiveSelf = false; ActivationChanged(g, true); }
				var l = new List<GameObject>(); Walk(g, l);
				foreach (var x in l) foreach (var c in x.mComponents) if (c is MonoBehaviour m && m.mAwoken) Call(m, "OnDestroy");
				if (g.transform.mParent != null) g.transform.mParent.mChildren.Remove(g.transform);
				sRoots.Remove(g);
				MarkDestroyed(g);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m.mAwoken) { if (m.mEnabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable"); Call(m, "OnDestroy"); }
				c.gameObject.mComponents.Remove(c);
				c.mDestroyed = true;
			}
			else o.mDestroyed = true;
		}
		static void MarkDestroyed(GameObject g)
		{
			g.mDestroyed = true;
			foreach (var c in g.mComponents) c.mDestroyed = true;
			foreach (var ch in g.transform.mChildren) MarkDestroyed(ch.gameObject);
		}
	}
}

// Stand-in for the Unity engine: UnityEvent with persistent calls, uGUI components (no layout, no rendering) and the event system.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	internal class PersistentCall { public GameObject mTarget; public string mMethod; public object mArg; }

	public abstract class UnityEventBase
	{
		internal List<PersistentCall> mPersistent = new List<PersistentCall>();
		internal List<Delegate> mListeners = new List<Delegate>();
		internal UnityEventBase CloneWith(Func<Object, Object> map)
		{
			var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var p in mPersistent) e.mPersistent.Add(new PersistentCall { mTarget = (GameObject)map(p.mTarget), mMethod = p.mMethod, mArg = p.mArg });
			return e;
		}
		public int GetPersistentEventCount() { return mPersistent.Count; }
		public void RemoveAllListeners() { mListeners.Clear(); }
		protected void Fire(object tDynamic, bool tHasDynamic)
		{
			foreach (var p in mPersistent.ToArray())
			{
				if (p.mTarget == null) continue;
				foreach (var c in p.mTarget.mComponents.ToArray())
				{
					// A persistent call runs on the first component of its target object that has
					// a public method of that name, taking one parameter when there is an
					// argument; in Unity each persistent call is bound to one chosen component and
					// method.
					var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == p.mMethod && x.GetParameters().Length == (p.mArg != null || tHasDynamic ? 1 : 0))
						?? c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == p.mMethod && x.GetParameters().Length == 0);
					if (m == null) continue;
					var ps = m.GetParameters();
					object[] args = ps.Length == 0 ? null : new[] { System.Convert.ChangeType(p.mArg ?? tDynamic, ps[0].ParameterType) };
					try { m.Invoke(c, args); } catch (Exception e) { Debug.LogException(e); }
					break;
				}
			}
			foreach (var d in mListeners.ToArray())
				try { d.DynamicInvoke(tHasDynamic ? new[] { tDynamic } : null); } catch (Exception e) { Debug.LogException(e); }
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { mListeners.Add(call); }
		public void RemoveListener(UnityAction call) { mListeners.Remove(call); }
		public void Invoke() { Fire(null, false); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { mListeners.Remove(call); }
		public void Invoke(T0 arg0) { Fire(arg0, true); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string mText = "";
		/// The engine stores an empty string for null.
		public string text { get { return mText; } set { mText = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float mFill = 1f;
		public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp(value, 0f, 1f); } }
		public void SetNativeSize()
		{
			var r = transform as RectTransform;
			if (r != null && sprite != null) r.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool mIsOn;
		public bool isOn
		{
			get { return mIsOn; }
			set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasScaler : Behaviour { }
	public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current
		{
			get { foreach (var g in EngineHost.Objects()) if (g.activeInHierarchy) { var e = g.GetComponent<EventSystem>(); if (e != null && e.enabled) return e; } return null; }
		}
		/// There is no layout here, so nothing is ever under the pointer.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
	}

	/// <summary>
	/// The event system argument is dropped here; Unity's BaseEventData keeps a reference to it.
	/// </summary>
	public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventTrigger : Behaviour
	{
		public UnityEvent BeginDrag = new UnityEvent();
		public UnityEvent EndDrag = new UnityEvent();
	}
}

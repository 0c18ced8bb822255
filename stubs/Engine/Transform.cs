// Stand-in for the Unity engine: Transform and RectTransform (parent/child, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyTransform(Transform o) { localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale; mParent = o.mParent; mChildren = o.mChildren; }
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
		public int GetSiblingIndex() { return mParent == null ? EngineHost.sRoots.IndexOf(gameObject) : mParent.mChildren.IndexOf(this); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetSiblingIndex(int index)
		{
			// Root objects are not reordered here, whereas Unity also reorders objects at the root
			// of the scene.
			if (mParent == null) return;
			mParent.mChildren.Remove(this);
			mParent.mChildren.Insert(System.Math.Max(0, System.Math.Min(index, mParent.mChildren.Count)), this);
		}
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform f = null;
				foreach (var c in t.mChildren) if (c.gameObject.name == part) { f = c; break; }
				if (f == null) return null;
				t = f;
			}
			return t;
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			var g = gameObject;
			bool tWas = g.activeInHierarchy;
			Vector3 tPos = position, tScale = lossyScale; Quaternion tRot = rotation;
			if (mParent != null) mParent.mChildren.Remove(this); else EngineHost.sRoots.Remove(g);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			else if (!g.mIsAsset) EngineHost.sRoots.Add(g);
			if (p != null && !p.gameObject.mIsAsset) SetAssetFlag(g, false);
			if (worldPositionStays)
			{
				position = tPos; rotation = tRot;
				var s = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(tScale.x, s.x), Div(tScale.y, s.y), Div(tScale.z, s.z));
			}
			EngineHost.ActivationChanged(g, tWas);
		}
		static void SetAssetFlag(GameObject g, bool v) { g.mIsAsset = v; foreach (var c in g.transform.mChildren) SetAssetFlag(c.gameObject, v); }
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 lossyScale { get { var s = mParent == null ? Vector3.one : mParent.lossyScale; return Vector3.Scale(s, localScale); } }
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Plain fields: offsetMin and offsetMax are not linked to sizeDelta or the anchors as they
		/// are in Unity.
		/// </summary>
		public Vector2 offsetMin, offsetMax, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Reads localPosition directly, not relative to the anchors as in Unity.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// Centred on sizeDelta alone, whereas Unity's rect also follows the pivot and stretched
		/// anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}

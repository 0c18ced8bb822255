// Stands in for DOTween (DG.Tweening): a small tween engine driven by EngineHost.Ticking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal static List<Tween> sAll = new List<Tween>();
		internal Transform mT;
		internal float mDur, mAt, mStart;
		internal bool mOn = true, mDead;
		internal Func<Action<float>> mMake;
		internal Action mEnd;
		Action<float> mSet;
		static Tween()
		{
			EngineHost.Ticking += Tick;
			EngineHost.Resetting += sAll.Clear;
		}
		internal Tween() { sAll.Add(this); }
		static void Tick()
		{
			foreach (Tween w in sAll.ToArray())
				if (w.mOn && !w.mDead) w.Step(Time.deltaTime);
			sAll.RemoveAll(w => !w.mOn || w.mDead);
		}
		internal virtual void Step(float dt)
		{
			if (mT == null) { mDead = true; return; }
			if (mSet == null) mSet = mMake();
			Advance(dt);
			float p = mDur > 0 ? mAt / mDur : 1;
			mSet(p < 1 ? p * (2 - p) : 1);
			if (p >= 1) End();
		}
		internal void Advance(float dt) { mAt = mAt + dt >= mDur - 1e-4f ? mDur : mAt + dt; }
		internal void End()
		{
			mOn = false;
			try { mEnd?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
		}
		public void Kill() { mDead = true; }
	}

	public class Sequence : Tween
	{
		List<Tween> mList = new List<Tween>();
		float mLast;
		public Sequence Append(Tween t) { return Add(t, mDur); }
		public Sequence Join(Tween t) { return Add(t, mLast); }
		Sequence Add(Tween t, float at)
		{
			sAll.Remove(t);
			t.mStart = mLast = at;
			mDur = Math.Max(mDur, at + t.mDur);
			mList.Add(t);
			return this;
		}
		public void Restart()
		{
			if (mDead) return;
			mAt = 0;
			mOn = true;
			foreach (Tween t in mList) { t.mAt = 0; t.mOn = true; }
			if (!sAll.Contains(this)) sAll.Add(this);
		}
		internal override void Step(float dt)
		{
			Advance(dt);
			foreach (Tween t in mList)
			{
				if (t.mOn && mAt >= t.mStart) t.Step(Math.Min(mAt - t.mStart, t.mDur) - t.mAt);
				if (t.mDead) { mDead = true; return; }
			}
			if (mAt >= mDur) End();
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
		public static T OnComplete<T>(this T t, Action a) where T : Tween { t.mEnd = a; return t; }
		static Tween To(Transform t, float d, Func<Action<float>> make) { return new Tween { mT = t, mDur = d, mMake = make }; }
		public static Tween DOScale(this Transform t, Vector3 v, float d)
		{
			return To(t, d, () => { Vector3 a = t.localScale; return p => t.localScale = p < 1 ? Vector3.Lerp(a, v, p) : v; });
		}
		public static Tween DOScale(this Transform t, float s, float d) { return t.DOScale(new Vector3(s, s, s), d); }
		public static Tween DOScaleY(this Transform t, float y, float d)
		{
			return To(t, d, () => { float a = t.localScale.y; return p => { Vector3 s = t.localScale; s.y = p < 1 ? Mathf.Lerp(a, y, p) : y; t.localScale = s; }; });
		}
		public static Tween DOLocalMoveY(this Transform t, float y, float d, bool snapping = false)
		{
			return To(t, d, () =>
			{
				float a = t.localPosition.y;
				return p => { Vector3 v = t.localPosition; v.y = p < 1 ? Mathf.Lerp(a, y, p) : y; if (snapping) v.y = Mathf.Round(v.y); t.localPosition = v; };
			});
		}
		public static Tween DOLocalRotate(this Transform t, Vector3 e, float d)
		{
			return To(t, d, () => { Quaternion a = t.localRotation, b = Quaternion.Euler(e); return p => t.localRotation = p < 1 ? Quaternion.Slerp(a, b, p) : b; });
		}
		public static Tween DORotate(this Transform t, Vector3 e, float d)
		{
			return To(t, d, () => { Quaternion a = t.rotation, b = Quaternion.Euler(e); return p => t.rotation = p < 1 ? Quaternion.Slerp(a, b, p) : b; });
		}
	}
}

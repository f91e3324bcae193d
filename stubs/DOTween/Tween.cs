// Stand-in for DOTween (DG.Tweening): tweens and sequences driven by the engine's frame clock (Engine.FrameUpdate, Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Easing is linear in the stand-in; final values are exact.
	public enum Ease { Linear, InOutCubic, InBounce, OutBounce, InOutBack }

	public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

	public abstract class Tween
	{
		internal object m_Target;
		internal float m_Delay;
		internal int m_Loops = 1;
		internal TweenCallback m_OnStart, m_OnComplete;
		internal bool m_Started, m_Done, m_Killed, m_Nested;
		float m_Waited;
		int m_LoopsDone;

		// Advances by dt; returns the unused time when the tween completes during this step, else -1.
		internal float Step(float dt)
		{
			if (m_Done) return dt;
			if (m_Killed) return -1f;
			if (!TargetAlive()) { m_Killed = true; return -1f; }
			if (m_Waited < m_Delay)
			{
				m_Waited += dt;
				if (m_Waited < m_Delay) return -1f;
				dt = m_Waited - m_Delay;
			}
			if (!m_Started) { m_Started = true; Startup(); if (m_OnStart != null) m_OnStart(); }
			float before = dt, left = Run(dt);
			while (left >= 0f && !m_Killed)
			{
				m_LoopsDone++;
				if (m_Loops >= 0 && m_LoopsDone >= m_Loops)
				{
					m_Done = true;
					if (m_OnComplete != null) m_OnComplete();
					return left;
				}
				Rewind();
				if (left >= before) return -1f; // a zero-length loop: one loop a frame
				before = left;
				left = Run(left);
			}
			return -1f;
		}

		// Jumps to the end (DOKill(true)) and fires OnComplete.
		internal void Complete()
		{
			if (m_Done || m_Killed) return;
			if (!TargetAlive()) { m_Killed = true; return; }
			if (!m_Started) { m_Started = true; Startup(); if (m_OnStart != null) m_OnStart(); }
			GotoEnd();
			m_Done = true;
			if (m_OnComplete != null) m_OnComplete();
		}

		// Back to the beginning for another loop of an enclosing sequence (start values kept).
		internal void Reset()
		{
			m_Waited = 0f;
			m_LoopsDone = 0;
			m_Done = false;
			Rewind();
		}

		internal virtual bool TargetAlive()
		{
			UnityEngine.Object o = m_Target as UnityEngine.Object;
			return ReferenceEquals(o, null) || o != null;
		}

		internal abstract void Startup();
		internal abstract float Run(float dt);
		internal abstract void Rewind();
		internal abstract void GotoEnd();
	}

	public class Tweener : Tween
	{
		float m_Duration, m_Time;
		Action m_Startup;
		Action<float> m_Apply;

		internal static Tweener Make(object target, float duration, Action startup, Action<float> apply)
		{
			Tweener t = new Tweener();
			t.m_Target = target;
			t.m_Duration = duration;
			t.m_Startup = startup;
			t.m_Apply = apply;
			TweenManager.Add(t);
			return t;
		}

		internal override void Startup() { if (m_Startup != null) m_Startup(); }

		internal override float Run(float dt)
		{
			m_Time += dt;
			if (m_Time >= m_Duration) { m_Apply(1f); return m_Time - m_Duration; }
			m_Apply(m_Time / m_Duration);
			return -1f;
		}

		internal override void Rewind() { m_Time = 0f; }
		internal override void GotoEnd() { m_Apply(1f); }
	}

	public class Sequence : Tween
	{
		readonly List<Tween> m_Items = new List<Tween>();
		int m_Index;

		public Sequence Append(Tween t)
		{
			if (t == null) return this;
			t.m_Nested = true;
			m_Items.Add(t);
			return this;
		}

		internal override bool TargetAlive() { return true; }
		internal override void Startup() { }

		internal override float Run(float dt)
		{
			while (m_Index < m_Items.Count)
			{
				Tween t = m_Items[m_Index];
				float left = t.Step(dt);
				if (t.m_Killed) { m_Killed = true; return -1f; }
				if (left < 0f) return -1f;
				dt = left;
				m_Index++;
			}
			return dt;
		}

		internal override void Rewind()
		{
			m_Index = 0;
			for (int i = 0; i < m_Items.Count; i++) m_Items[i].Reset();
		}

		internal override void GotoEnd()
		{
			for (; m_Index < m_Items.Count; m_Index++) m_Items[m_Index].Complete();
		}
	}

	internal static class TweenManager
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			s_Tweens.Add(t);
			// Re-hooked on every add so an engine reset that clears the event does not stop the tweens.
			Engine.FrameUpdate -= Update;
			Engine.FrameUpdate += Update;
		}

		static void Update()
		{
			float dt = Time.deltaTime;
			Tween[] snap = s_Tweens.ToArray();
			for (int i = 0; i < snap.Length; i++)
			{
				if (!snap[i].m_Done && !snap[i].m_Killed && !snap[i].m_Nested) snap[i].Step(dt);
			}
			s_Tweens.RemoveAll(t => t.m_Done || t.m_Killed || t.m_Nested);
		}

		internal static int Kill(object target, bool complete)
		{
			int n = 0;
			Tween[] snap = s_Tweens.ToArray();
			for (int i = 0; i < snap.Length; i++)
			{
				Tween t = snap[i];
				if (t.m_Done || t.m_Killed || t.m_Nested || !ReferenceEquals(t.m_Target, target)) continue;
				if (complete) t.Complete();
				t.m_Killed = true;
				n++;
			}
			s_Tweens.RemoveAll(t => t.m_Done || t.m_Killed || t.m_Nested);
			return n;
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(null, duration, () => from = getter(), p => setter(p >= 1f ? endValue : from + (endValue - from) * p));
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStart = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		/// <summary>
		/// The ease is dropped here. DOTween applies it, using OutQuad when none is set.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_Target = target; return t; }
	}
}

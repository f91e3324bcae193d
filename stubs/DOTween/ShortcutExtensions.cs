// Stand-in for DOTween (DG.Tweening): the shortcut extension methods the game calls (Transform, Graphic, SpriteRenderer, Material, Camera).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// Every shortcut here moves its value linearly with progress p, unlike DOTween, which
		/// eases with OutQuad by default. Only the end value at p 1 is the same.
		/// </summary>
		static float L(float a, float b, float p) { return p >= 1f ? b : a + (b - a) * p; }
		static Vector3 L(Vector3 a, Vector3 b, float p) { return p >= 1f ? b : new Vector3(L(a.x, b.x, p), L(a.y, b.y, p), L(a.z, b.z, p)); }
		static float Wrap(float a) { a %= 360f; if (a > 180f) a -= 360f; else if (a < -180f) a += 360f; return a; }

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(t, duration, () => from = t.position, p => t.position = L(from, endValue, p));
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(t, duration, () => from = t.position.y, p => { Vector3 v = t.position; v.y = L(from, endValue, p); t.position = v; });
		}

		// snapping: the game always passes false.
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(t, duration, () => from = t.localPosition, p => t.localPosition = L(from, endValue, p));
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(t, duration, () => from = t.localPosition.x, p => { Vector3 v = t.localPosition; v.x = L(from, endValue, p); t.localPosition = v; });
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
		{
			Vector3 done = Vector3.zero;
			return Tweener.Make(t, duration, null, p =>
			{
				Vector3 now = L(Vector3.zero, byValue, p);
				t.localPosition = t.localPosition + (now - done);
				done = now;
			});
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, endValue, duration, mode, true);
		}

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, endValue, duration, mode, false);
		}

		// Fast: shortest way to the target angles; FastBeyond360: from the current to the target euler values without wrapping;
		// LocalAxisAdd: adds the given euler amounts to the current ones.
		static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, bool local)
		{
			Vector3 from = Vector3.zero, to = endValue;
			return Tweener.Make(t, duration, () =>
			{
				from = local ? t.localEulerAngles : t.eulerAngles;
				if (mode == RotateMode.LocalAxisAdd) to = from + endValue;
				else if (mode == RotateMode.Fast) to = from + new Vector3(Wrap(endValue.x - from.x), Wrap(endValue.y - from.y), Wrap(endValue.z - from.z));
			}, p =>
			{
				Vector3 v = p >= 1f && mode == RotateMode.Fast ? endValue : L(from, to, p);
				if (local) t.localEulerAngles = v; else t.eulerAngles = v;
			});
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(t, duration, () => from = t.localScale, p => t.localScale = L(from, endValue, p));
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Shakes the local euler angles around where they start (decaying sine, randomness ignored) and ends exactly there.
		public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(t, duration, () => from = t.localEulerAngles, p =>
			{
				float k = p >= 1f ? 0f : (float)Math.Sin(p * vibrato * 2.0 * Math.PI) * (1f - p);
				t.localEulerAngles = from + strength * k;
			});
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(g, duration, () => from = g.color.a, p => { Color c = g.color; c.a = L(from, endValue, p); g.color = c; });
		}

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(r, duration, () => from = r.color.a, p => { Color c = r.color; c.a = L(from, endValue, p); r.color = c; });
		}

		public static Tweener DOColor(this Material m, Color endValue, float duration)
		{
			Color from = endValue;
			return Tweener.Make(m, duration, () => from = m.color, p =>
				m.color = p >= 1f ? endValue : new Color(L(from.r, endValue.r, p), L(from.g, endValue.g, p), L(from.b, endValue.b, p), L(from.a, endValue.a, p)));
		}

		public static Tweener DOOrthoSize(this Camera cam, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(cam, duration, () => from = cam.orthographicSize, p => cam.orthographicSize = L(from, endValue, p));
		}

		public static int DOKill(this Component target, bool complete = false) { return TweenManager.Kill(target, complete); }
		public static int DOKill(this Material target, bool complete = false) { return TweenManager.Kill(target, complete); }
	}
}

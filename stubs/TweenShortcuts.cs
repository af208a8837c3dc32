// Stand-in for the DG.Tweening library: the DOxxx shortcut tweens on engine objects (transforms, UI anchors,
// audio volume, colours), with punch and shake.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// Tweens from the value read when the tween starts to end.
		static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
		{
			var t = new Tweener(target, duration);
			T start = default(T);
			t.startup = () => start = get();
			t.apply = e => set(lerp(start, end, e));
			return t;
		}

		static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
		{
			return To(target, duration, get, set, end, (a, b, e) => Values.Snap(Vector3.LerpUnclamped(a, b, e), snapping));
		}

		// Tweens one axis (0 x, 1 y, 2 z), leaving the others as they are each frame.
		static Tweener ToAxis(object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float end, bool snapping)
		{
			return To(target, duration, () => get()[axis], x => { var v = get(); v[axis] = x; set(v); }, end,
				(a, b, e) => Values.Snap(a + (b - a) * e, snapping));
		}



		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(t, duration, () => t.position, v => t.position = v, endValue, snapping);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, snapping);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return To(t, duration, () => t.localScale, v => t.localScale = v, endValue, false);
		}
		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
		{
			return ToAxis(t, duration, () => t.localScale, v => t.localScale = v, 0, endValue, false);
		}
		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return ToAxis(t, duration, () => t.localScale, v => t.localScale = v, 1, endValue, false);
		}
		public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
		{
			return ToAxis(t, duration, () => t.localScale, v => t.localScale = v, 2, endValue, false);
		}

		// Tweens the euler angles; Fast takes each axis the short way round, FastBeyond360 goes to the values as given.
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue,
				(a, b, e) => Vector3.LerpUnclamped(a, RotateOptions.End(a, b, mode), e));
		}
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return To(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue,
				(a, b, e) => Vector3.LerpUnclamped(a, RotateOptions.End(a, b, mode), e));
		}

		// Swings the scale out by punch and back, vibrato half-swings a second, the backward ones times elasticity.
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return To(t, duration, () => t.localScale, v => t.localScale = v, punch,
				(a, p, e) => a + p * Oscillation.Punch(e, vibrato, duration, elasticity));
		}
		public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
		{
			return To(t, duration, () => t.localPosition, v => t.localPosition = v, punch,
				(a, p, e) => Values.Snap(a + p * Oscillation.Punch(e, vibrato, duration, elasticity), snapping));
		}

		// Shakes the local position through random points up to strength away, back at the start when done.
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			Vector3[] path = null;
			return To(t, duration, () => {
				path = ShakePath.Make(duration, strength, vibrato, randomness, fadeOut);
				return t.localPosition;
			}, v => t.localPosition = v, Vector3.zero, (a, b, e) => Values.Snap(a + ShakePath.At(path, e), snapping));
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
		{
			return ToAxis(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, 0, endValue, snapping);
		}
		public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(t, duration, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, endValue, snapping);
		}

		public static Tweener DOFade(this AudioSource t, float endValue, float duration)
		{
			return To(t, duration, () => t.volume, v => t.volume = v, endValue, (a, b, e) => a + (b - a) * e);
		}
	}
}

namespace DG.Tweening.Plugins.Core
{
	// Snapping to whole numbers.
	internal static class Values
	{
		internal static float Snap(float x, bool snapping) { return snapping ? (float)Math.Round(x) : x; }
		internal static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	internal static class RotateOptions
	{
		internal static Vector3 End(Vector3 start, Vector3 end, RotateMode mode)
		{
			if (mode == RotateMode.FastBeyond360)
				return end;
			return new Vector3(Near(start.x, end.x), Near(start.y, end.y), Near(start.z, end.z));
		}

		// The angle equal to b (mod 360) that is nearest to a.
		static float Near(float a, float b)
		{
			float d = (b - a) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return a + d;
		}
	}
}

namespace DG.Tweening.Plugins
{
	internal static class Oscillation
	{
		// Offset factor at progress u: vibrato * duration half-swings (at least one), each smaller than the one
		// before and ending at zero; the backward ones are scaled by elasticity.
		internal static float Punch(float u, int vibrato, float duration, float elasticity)
		{
			int n = Math.Max(1, (int)(vibrato * duration));
			float phase = Math.Min(Math.Max(u, 0f), 1f) * n;
			int k = Math.Min((int)phase, n - 1);
			float amp = 1f - (float)k / n;
			if ((k & 1) == 1) amp *= -elasticity;
			return amp * (float)Math.Sin((phase - k) * Math.PI);
		}
	}
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	// A shake is a path through random points: each one turned from the opposite of the last by up to
	// randomness degrees, at strength (fading to zero with fadeOut), starting and ending at zero.
	internal static class ShakePath
	{
		internal static Vector3[] Make(float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			var path = new Vector3[n + 1];
			Vector3 dir = RandomDir();
			for (int k = 1; k < n; k++) {
				path[k] = dir * (strength * (fadeOut ? 1f - (float)(k - 1) / (n - 1) : 1f));
				dir = (-dir + RandomDir() * (float)Math.Tan(Math.Min(randomness, 89f) * Math.PI / 180)).normalized;
			}
			path[0] = path[n] = Vector3.zero;
			return path;
		}

		internal static Vector3 At(Vector3[] path, float u)
		{
			float p = Math.Min(Math.Max(u, 0f), 1f) * (path.Length - 1);
			int k = Math.Min((int)p, path.Length - 2);
			return Vector3.LerpUnclamped(path[k], path[k + 1], p - k);
		}

		static Vector3 RandomDir()
		{
			while (true) {
				var v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
				float m = v.sqrMagnitude;
				if (m > 0.01f && m <= 1f) return v.normalized;
			}
		}
	}
}

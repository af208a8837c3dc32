// Stand-in for the DG.Tweening library: tweens, sequences, eases, loops, callbacks and the per-frame driver
// (TweenManager.Update, called by the engine stand-in's frame loop after the behaviours' Update).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, FastBeyond360 }

	// Each family is numbered In, Out, InOut in that order from 1 (EaseCurves relies on it).
	public enum Ease
	{
		Linear,
		OutSine = 2, InOutSine,
		OutQuad = 5,
		InCubic = 7, OutCubic, InOutCubic,
		InOutQuart = 12,
		InExpo, OutExpo,
		InBack = 16, OutBack,
		OutElastic = 20,
	}

	public abstract class Tween
	{
		// Scales this tween's own elapsed time (a sequence passes its scaled time to its nested tweens).
		public float timeScale = 1f;
		internal object target;
		internal float delay, delayDone;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onStart, onComplete;
		internal bool started, killed, completed, nested;
		internal int cycle;
		internal float cyclePos;
		bool _fresh = true;

		// One cycle's length.
		internal abstract float Duration { get; }
		// Runs once when the tween first starts (after its delay): a tweener takes its start values here.
		internal virtual void Startup() { }
		// Moves inside one cycle from a to b (yoyo already mirrored); fresh: a is the cycle's start.
		internal abstract void Move(float a, float b, bool fresh, bool callbacks);
		// Puts the tween at an absolute place of its span, firing nothing (yoyo sequences going back).
		internal abstract void Set(float p);

		// Length inside a sequence: delay plus all loops (an infinite one counts one cycle).
		internal float Span { get { return delay + Duration * (loops < 0 ? 1 : loops); } }
		internal float Elapsed { get { return delayDone + cycle * Duration + cyclePos; } }
		internal bool TargetGone { get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }
		bool Back { get { return loopType == LoopType.Yoyo && (cycle & 1) == 1; } }
		float Map(float p) { return Back ? Duration - p : p; }

		protected Tween(object target)
		{
			this.target = target;
			TweenManager.Add(this);
		}

		internal void Advance(float dt, bool callbacks)
		{
			if (delayDone < delay) {
				delayDone += dt;
				if (delayDone < delay)
					return;
				dt = delayDone - delay;
				delayDone = delay;
			}
			Run(dt, callbacks);
		}

		void Run(float dt, bool callbacks)
		{
			if (killed || completed)
				return;
			bool own = !nested || callbacks;
			if (!started) {
				started = true;
				Startup();
				if (own && onStart != null) onStart();
			}
			float d = Duration;
			while (true) {
				float to = cyclePos + dt;
				bool end = to >= d;
				if (end) to = d;
				// Like DOTween, the tween no longer counts as playing while its last step's callbacks run.
				if (end && loops >= 0 && cycle + 1 >= loops) completed = true;
				Move(Map(cyclePos), Map(to), _fresh, callbacks);
				if (killed) return;
				_fresh = false;
				dt -= to - cyclePos;
				cyclePos = to;
				if (!end) break;
				cycle++;
				if (loops >= 0 && cycle >= loops) {
					completed = true;
					break;
				}
				cyclePos = 0f;
				_fresh = true;
				if (loopType == LoopType.Restart) Reset(false);
				if (d <= 0f && loops < 0) break;
			}
			if (completed) {
				if (own && onComplete != null) onComplete();
				if (!nested) Kill();
			}
		}

		// Back to the cycle's start (whole: also the loop count, for a nested tween its sequence restarts).
		internal virtual void Reset(bool whole)
		{
			if (whole) {
				cycle = 0;
				cyclePos = 0f;
				delayDone = 0f;
				completed = false;
				_fresh = true;
			}
		}

		internal void SetState(float p)
		{
			float d = Duration;
			delayDone = Math.Min(p, delay);
			p = Math.Max(0f, p - delay);
			int c = d > 0f ? (int)(p / d) : 0;
			if (loops > 0 && c >= loops) c = loops - 1;
			cycle = c;
			cyclePos = p - c * d;
			completed = false;
			_fresh = cyclePos <= 0f;
		}

		internal float MappedPos { get { return Map(cyclePos); } }

		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete)
				Complete();
			killed = true;
			TweenManager.Remove(this);
		}

		// Jumps to the end and fires OnComplete; withCallbacks also fires a sequence's inner callbacks, in order.
		// Has no effect on infinite loops.
		public void Complete(bool withCallbacks = false)
		{
			if (killed || completed || nested || loops < 0)
				return;
			delayDone = delay;
			Run(float.PositiveInfinity, withCallbacks);
		}

		public bool IsPlaying()
		{
			return !killed && !completed;
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Ease ease = Ease.OutQuad;
		internal Action startup;
		// Gets the eased progress (0..1, beyond for Back and Elastic).
		internal Action<float> apply;

		internal Tweener(object target, float duration) : base(target)
		{
			this.duration = duration;
		}

		internal override float Duration { get { return duration; } }

		internal override void Startup()
		{
			if (!TargetGone) startup();
		}

		internal override void Move(float a, float b, bool fresh, bool callbacks)
		{
			if (!TargetGone)
				apply(EaseCurves.Evaluate(ease, duration > 0f ? b / duration : 1f));
		}

		internal override void Set(float p)
		{
			if (!started)
				return;
			SetState(p);
			Move(0f, MappedPos, false, false);
		}

		internal override void Reset(bool whole)
		{
			base.Reset(whole);
			if (whole && started) Move(0f, 0f, true, false);
		}
	}

	public class Sequence : Tween
	{
		class Item
		{
			public float time;
			public Tween tween;
			public TweenCallback callback;
		}

		List<Item> _items = new List<Item>();
		float _duration;

		internal Sequence() : base(null) { }

		internal override float Duration { get { return _duration; } }

		internal override void Move(float a, float b, bool fresh, bool callbacks)
		{
			if (b >= a) {
				foreach (var it in _items.ToArray()) {
					if (killed) return;
					if (it.callback != null) {
						if (callbacks && (it.time > a || (fresh && it.time >= a)) && it.time <= b)
							it.callback();
					} else if (!it.tween.killed && !it.tween.completed && b >= it.time) {
						// Past its end it is run to the end exactly (b - time may fall a rounding short of it).
						var tw = it.tween;
						bool past = tw.loops >= 0 && (b >= it.time + tw.Span || b >= _duration);
						tw.Advance(past ? float.PositiveInfinity : Math.Max(0f, b - it.time - tw.Elapsed), callbacks);
					}
				}
			} else {
				for (int i = _items.Count - 1; i >= 0 && !killed; i--) {
					var it = _items[i];
					if (it.callback != null) {
						if (callbacks && it.time < a && it.time >= b)
							it.callback();
					} else if (!it.tween.killed && it.time < a) {
						it.tween.Set(Math.Min(Math.Max(b - it.time, 0f), it.tween.Span));
					}
				}
			}
		}

		internal override void Set(float p)
		{
			if (!started)
				return;
			SetState(p);
			float b = MappedPos;
			for (int i = _items.Count - 1; i >= 0; i--) {
				var tw = _items[i].tween;
				if (tw != null && !tw.killed)
					tw.Set(Math.Min(Math.Max(b - _items[i].time, 0f), tw.Span));
			}
		}

		internal override void Reset(bool whole)
		{
			base.Reset(whole);
			for (int i = _items.Count - 1; i >= 0; i--) {
				var tw = _items[i].tween;
				if (tw != null) tw.Reset(true);
			}
		}

		Sequence Add(float time, Tween tween, TweenCallback callback)
		{
			if (tween != null) {
				tween.nested = true;
				TweenManager.Remove(tween);
			}
			// Kept in time order; same-time items stay in the order they were added in.
			int i = _items.Count;
			while (i > 0 && _items[i - 1].time > time) i--;
			_items.Insert(i, new Item { time = time, tween = tween, callback = callback });
			_duration = Math.Max(_duration, time + (tween != null ? tween.Span : 0f));
			return this;
		}

		public Sequence Append(Tween t) { return Add(_duration, t, null); }
		public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }
		public Sequence AppendCallback(TweenCallback callback) { return Add(_duration, null, callback); }
		public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(atPosition, null, callback); }

		public Sequence AppendInterval(float interval)
		{
			_duration += interval;
			return this;
		}

	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
	}

	public static class TweenSettingsExtensions
	{
		public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T Play<T>(this T t) where T : Tween { return t; }
	}

	internal static class TweenManager
	{
		static List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween t) { _tweens.Add(t); }
		internal static void Remove(Tween t) { _tweens.Remove(t); }

		// Tweens made or killed in a callback are safe: the pass runs over a copy.
		internal static void Update(float deltaTime)
		{
			foreach (var t in _tweens.ToArray()) {
				if (t.killed)
					continue;
				if (t.TargetGone)
					t.Kill();
				else
					t.Advance(deltaTime * t.timeScale, true);
			}
		}

		internal static void Clear()
		{
			foreach (var t in _tweens) t.killed = true;
			_tweens.Clear();
		}
	}
}

namespace DG.Tweening.Core
{
	internal static class EaseCurves
	{
		internal static float Evaluate(Ease ease, float t)
		{
			if (ease == Ease.Linear)
				return t;
			int family = ((int)ease - 1) / 3, kind = ((int)ease - 1) % 3;
			if (kind == 0) return In(family, t);
			if (kind == 1) return 1f - In(family, 1f - t);
			return t < 0.5f ? In(family, 2f * t) * 0.5f : 1f - In(family, 2f - 2f * t) * 0.5f;
		}

		// The ease-in curve of a family; out and in-out are its mirrors.
		static float In(int family, float t)
		{
			const float s = 1.70158f;
			switch (family) {
			case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case 1: return t * t;
			case 2: return t * t * t;
			case 3: return t * t * t * t;
			case 4: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
			case 5: return t * t * ((s + 1f) * t - s);
			default:
				if (t <= 0f || t >= 1f) return t;
				return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
			}
		}
	}
}

// Stand-in for DOTween (DG.Tweening): tweens that really move, scale, fade and colour over the
// stand-in engine's frames, with eases, delays, relative and From tweens, ids, sequences, paths,
// camera shakes and their OnStart/OnComplete callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public abstract class Tween
	{
		internal object id, target;
		internal float delay, duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, started, active = true, playing = true, isFrom;
		internal TweenCallback onStart, onComplete;

		/// <summary>Advances by dt; true once finished.</summary>
		internal bool Advance(float dt)
		{
			if (!playing) return false;
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started)
			{
				started = true;
				Begin();
				onStart?.Invoke();
			}
			float t = duration <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
			Apply(Easing.Evaluate(ease, t));
			return t >= 1f;
		}

		internal void Finish()
		{
			active = false;
			onComplete?.Invoke();
		}

		internal virtual void Begin() { }
		internal abstract void Apply(float t);
		internal bool TargetGone { get { return target is UnityEngine.Object o && !o; } }
	}

	public class Tweener : Tween
	{
		private readonly Action<float> _apply;
		private readonly Action<bool, bool> _begin;

		// begin(relative, from) captures the start and end values; apply(t) sets the eased value.
		internal Tweener(object target, float duration, Action<bool, bool> begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			_begin = begin;
			_apply = apply;
			DOTween.Add(this);
		}

		internal override void Begin() { if (!isFrom) _begin(relative, false); }
		internal override void Apply(float t) { _apply(t); }
		internal void StartFrom() { isFrom = true; _begin(relative, true); _apply(0f); }
	}

	public sealed class Sequence : Tween
	{
		private readonly List<Tween> _tweens = new List<Tween>();
		private int _current;

		internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

		public Sequence Append(Tween t)
		{
			DOTween.Remove(t);
			_tweens.Add(t);
			duration += t.delay + t.duration;
			return this;
		}

		/// <summary>
		/// This is empty, so a sequence's own ease has no effect, and Kill(true) on a sequence
		/// leaves its tweens where they stand; DOTween eases the whole sequence and completes its
		/// tweens.
		/// </summary>
		internal override void Apply(float t) { }

		internal bool Step(float dt)
		{
			if (!playing) return false;
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started) { started = true; onStart?.Invoke(); dt = elapsed - delay; }
			while (_current < _tweens.Count)
			{
				var tw = _tweens[_current];
				if (!tw.Advance(dt)) return false;
				tw.Finish();
				dt = 0f;
				_current++;
			}
			return true;
		}
	}

	internal static class Easing
	{
		public static float Evaluate(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
				case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
				case Ease.InQuad: return t * t;
				case Ease.Unset:
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
				case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
				case Ease.InOutExpo: return t == 0 ? 0 : t == 1 ? 1 : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
				case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
				case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
				case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
				case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
				// Only the eases with a case above are computed here; the rest, such as the Quart,
				// Quint, Elastic and Bounce kinds and InOutBack, fall back to linear, unlike
				// DOTween, which gives each its own curve.
				default: return t;
			}
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> _tweens = new List<Tween>();
		private static bool _hooked;

		internal static void Add(Tween t)
		{
			if (!_hooked) { _hooked = true; EngineHost.OnFrame += Update; }
			_tweens.Add(t);
		}
		internal static void Remove(Tween t) { _tweens.Remove(t); }

		private static void Update()
		{
			foreach (var t in _tweens.ToArray())
			{
				if (!t.active || t.TargetGone) { _tweens.Remove(t); continue; }
				bool done = t is Sequence seq ? seq.Step(Time.deltaTime) : t.Advance(Time.deltaTime);
				if (done) { _tweens.Remove(t); t.Finish(); }
			}
		}

		private static bool Matches(Tween t, object targetOrId) { return Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId); }

		public static Sequence Sequence() { return new Sequence(); }
		/// <summary>
		/// A paused tween counts as not tweening here, while DOTween's IsTweening counts any active
		/// tween by default; tweens appended to a sequence are out of this list, so they never
		/// match.
		/// </summary>
		public static bool IsTweening(object targetOrId) { return _tweens.Exists(t => t.active && t.playing && Matches(t, targetOrId)); }
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (var t in _tweens.ToArray())
			{
				if (!Matches(t, targetOrId)) continue;
				t.Kill(complete);
				n++;
			}
			return n;
		}

		// begin captures the start and end values when the tween starts (or at once for From);
		// relative adds the end value to the start, where the type can add.
		private static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, T> add, Func<T, T, float, T> lerp)
		{
			T from = default(T), to = default(T);
			return new Tweener(target, duration, (relative, isFrom) =>
			{
				T current = get(), other = relative && add != null ? add(current, end) : end;
				from = isFrom ? other : current;
				to = isFrom ? current : other;
			}, t => set(lerp(from, to, t)));
		}

		internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
		{
			return To(target, duration, get, set, end, (a, b) => a + b, Mathf.LerpUnclamped);
		}

		internal static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
		{
			return To(target, duration, get, set, end, (a, b) => a + b, Vector3.LerpUnclamped);
		}

		internal static Tweener Color(object target, float duration, Func<Color> get, Action<Color> set, Color end)
		{
			return To(target, duration, get, set, end, null, (a, b, t) =>
				new Color(Mathf.LerpUnclamped(a.r, b.r, t), Mathf.LerpUnclamped(a.g, b.g, t), Mathf.LerpUnclamped(a.b, b.b, t), Mathf.LerpUnclamped(a.a, b.a, t)));
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// ignoreTimeScale is ignored, so the call runs on the same scaled frame time as every
		/// tween, whereas DOTween uses unscaled time when it is true.
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var t = new Tweener(null, 0f, (r, f) => { }, x => { }) { delay = delay, ease = Ease.Linear };
			t.onComplete = callback;
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T From<T>(this T t) where T : Tweener { t.StartFrom(); return t; }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.active) return;
			DOTween.Remove(t);
			if (complete) { t.Apply(1f); t.Finish(); }
			t.active = false;
		}
		public static bool IsPlaying(this Tween t) { return t.active && t.playing; }
		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored by every shortcut here, whereas DOTween rounds the values to whole
		/// numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Vector(tr, duration, () => tr.position, v => tr.position = v, endValue);
		}
		public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Vector(tr, duration, () => tr.localPosition, v => tr.localPosition = v, endValue);
		}
		public static Tweener DOLocalMoveX(this Transform tr, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(tr, duration, () => tr.localPosition.x, x => tr.localPosition = new Vector3(x, tr.localPosition.y, tr.localPosition.z), endValue);
		}
		public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(tr, duration, () => tr.localPosition.y, y => tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z), endValue);
		}
		public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
		{
			return DOTween.Vector(tr, duration, () => tr.localScale, v => tr.localScale = v, endValue);
		}
		public static Tweener DOScale(this Transform tr, float endValue, float duration)
		{
			return DOScale(tr, new Vector3(endValue, endValue, endValue), duration);
		}
		public static Tweener DOScaleX(this Transform tr, float endValue, float duration)
		{
			return DOTween.Float(tr, duration, () => tr.localScale.x, x => tr.localScale = new Vector3(x, tr.localScale.y, tr.localScale.z), endValue);
		}

		/// <summary>
		/// pathMode, resolution and gizmoColor are ignored. PathPoint gives each segment an equal
		/// share of the time, so the speed changes with segment length, unlike DOTween, which moves
		/// at a constant speed along the path.
		/// </summary>
		public static Tweener DOPath(this Transform tr, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			var points = new List<Vector3>();
			return new Tweener(tr, duration, (relative, isFrom) =>
			{
				points.Clear();
				points.Add(tr.position);
				points.AddRange(path);
			}, t => tr.position = PathPoint(points, pathType, t));
		}

		private static Vector3 PathPoint(List<Vector3> points, PathType type, float t)
		{
			if (points.Count == 1) return points[0];
			float scaled = Mathf.Clamp01(t) * (points.Count - 1);
			int i = Mathf.Min(Mathf.FloorToInt(scaled), points.Count - 2);
			float u = scaled - i;
			Vector3 p1 = points[i], p2 = points[i + 1];
			if (type == PathType.Linear) return Vector3.LerpUnclamped(p1, p2, u);
			Vector3 p0 = i > 0 ? points[i - 1] : p1, p3 = i + 2 < points.Count ? points[i + 2] : p2;
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * ((2 * p1) + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
		}

		/// <summary>
		/// vibrato and randomness are ignored by both shakes; a new random offset is picked every
		/// frame, whereas DOTween uses vibrato to set how many shakes occur.
		/// </summary>
		public static Tweener DOShakePosition(this Camera cam, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			var tr = cam.transform;
			Vector3 origin = Vector3.zero;
			return new Tweener(cam, duration, (r, f) => origin = tr.localPosition, t =>
			{
				float amount = t >= 1f ? 0f : strength * (fadeOut ? 1f - t : 1f);
				tr.localPosition = origin + new Vector3(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount), 0);
			}) { ease = Ease.Linear };
		}

		public static Tweener DOShakeRotation(this Camera cam, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			var tr = cam.transform;
			Quaternion origin = Quaternion.identity;
			return new Tweener(cam, duration, (r, f) => origin = tr.localRotation, t =>
			{
				float amount = t >= 1f ? 0f : strength * (fadeOut ? 1f - t : 1f);
				tr.localRotation = origin * Quaternion.Euler(0, 0, UnityEngine.Random.Range(-amount, amount));
			}) { ease = Ease.Linear };
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return DOTween.Color(target, duration, () => target.color, c => target.color = c, endValue);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return DOTween.Float(target, duration, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue);
		}
		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			return DOTween.Float(target, duration, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue);
		}
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Vector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
		}
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(target, duration, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);
		}
	}
}

// Stand-in for iTween: a component on the animated object that moves, scales, rotates, fades or
// runs a value over the stand-in engine's frames, with the hashtable keys the game passes, and
// sends "onupdate" and "oncomplete" as messages to the right object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBack, easeOutBack,
		easeInOutBack, punch
	}

	private enum Kind { MoveTo, MoveBy, ScaleTo, RotateBy, FadeTo, ValueTo }

	private Kind _kind;
	private Hashtable _args;
	private string _tweenName;
	private float _time = 1f, _delay, _elapsed;
	private EaseType _ease = EaseType.easeOutExpo;
	private bool _begun;
	private Vector3 _from, _to;
	private float _fromValue, _toValue;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.FadeTo, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) Destroy(t);
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (var t in target.GetComponents<iTween>()) if (t._tweenName == name) Destroy(t);
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var t = target.AddComponent<iTween>();
		t._kind = kind;
		t._args = args;
		t._tweenName = args["name"] as string;
		// Only time and delay set the timing, so iTween's speed key is ignored here, and so is
		// looptype, which means a looping tween runs once.
		if (args.ContainsKey("time")) t._time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t._delay = Convert.ToSingle(args["delay"]);
		var ease = args["easetype"];
		if (ease is EaseType e) t._ease = e;
		else if (ease is string s) t._ease = (EaseType)Enum.Parse(typeof(EaseType), s);
	}

	private float Number(string key, float fallback) { return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : fallback; }

	private void Begin()
	{
		var tr = transform;
		switch (_kind)
		{
			case Kind.MoveTo:
				_from = tr.position;
				_to = _args.ContainsKey("position") ? (Vector3)_args["position"] : new Vector3(Number("x", _from.x), Number("y", _from.y), Number("z", _from.z));
				break;
			case Kind.MoveBy:
				_from = tr.localPosition;
				_to = _from + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
				break;
			case Kind.ScaleTo:
				_from = tr.localScale;
				_to = _args.ContainsKey("scale") ? (Vector3)_args["scale"] : new Vector3(Number("x", _from.x), Number("y", _from.y), Number("z", _from.z));
				break;
			case Kind.RotateBy:
				_from = tr.localEulerAngles;
				_to = _from + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0)) * 360f;
				break;
			case Kind.FadeTo:
				var sr = GetComponentInChildren<SpriteRenderer>(true);
				_fromValue = sr != null ? sr.color.a : 1f;
				_toValue = Number("alpha", 0f);
				break;
			case Kind.ValueTo:
				_fromValue = Number("from", 0f);
				_toValue = Number("to", 0f);
				break;
		}
	}

	private void Apply(float t)
	{
		var tr = transform;
		switch (_kind)
		{
			case Kind.MoveTo: tr.position = Vector3.LerpUnclamped(_from, _to, t); break;
			case Kind.MoveBy: tr.localPosition = Vector3.LerpUnclamped(_from, _to, t); break;
			case Kind.ScaleTo: tr.localScale = Vector3.LerpUnclamped(_from, _to, t); break;
			case Kind.RotateBy: tr.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(_from, _to, t)); break;
			case Kind.FadeTo:
				float a = Mathf.LerpUnclamped(_fromValue, _toValue, t);
				foreach (var sr in GetComponentsInChildren<SpriteRenderer>(true)) { var c = sr.color; c.a = a; sr.color = c; }
				break;
			case Kind.ValueTo:
				if (_args["onupdate"] is string update)
					Target("onupdatetarget").SendMessage(update, Mathf.LerpUnclamped(_fromValue, _toValue, t), SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	private GameObject Target(string key) { return _args[key] as GameObject ?? gameObject; }

	private void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay) return;
		if (!_begun) { _begun = true; Begin(); }
		float t = _time <= 0 ? 1f : Mathf.Clamp01((_elapsed - _delay) / _time);
		Apply(Ease(_ease, t));
		if (t < 1f) return;
		Destroy(this);
		if (_args["oncomplete"] is string complete)
			Target("oncompletetarget").SendMessage(complete, _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	private static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1 - (1 - t) * (1 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - Mathf.Pow(1 - t, 3);
			case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case EaseType.easeOutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
			// Ease types without a case above, such as easeInOutCubic, easeInBack, spring and
			// punch, run linearly here, where iTween gives each its own curve.
			default: return t;
		}
	}
}

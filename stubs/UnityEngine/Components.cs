// Stand-in for Unity's built-in components: an orthographic Camera with its point conversions,
// renderers, sprites and textures holding their values, an Animator that raises the events its
// clips would (the scene code says which), AudioSource, ParticleSystem, and 2D colliders with
// OverlapPoint. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		private float? _aspect;

		private static Camera _main;
		private static int _mainFrame = -1;

		/// <summary>The enabled camera tagged MainCamera, looked up once a frame.</summary>
		public static Camera main
		{
			get
			{
				if (_mainFrame == Time.frameCount && _main != null && _main.isActiveAndEnabled) return _main;
				_mainFrame = Time.frameCount;
				_main = null;
				foreach (var c in EngineHost.AllComponents(false))
					if (c is Camera cam && cam.enabled && cam.CompareTag("MainCamera")) { _main = cam; break; }
				return _main;
			}
		}

		public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }

		private float HalfHeight { get { return orthographicSize; } }
		private float HalfWidth { get { return orthographicSize * aspect; } }

		/// <summary>
		/// Only the camera's position is used. Rotation, the orthographic flag and perspective
		/// projection are ignored, so results match Unity only for an unrotated orthographic
		/// camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * HalfWidth, p.y + (v.y - 0.5f) * 2 * HalfHeight, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var p = transform.position;
			return new Vector3((w.x - p.x) / (2 * HalfWidth) + 0.5f, (w.y - p.y) / (2 * HalfHeight) + 0.5f, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}



	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads the size from a PNG's header, as decoding would give it.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG is recognised, and only the size in its header is read. Unity's LoadImage
			// also accepts JPG and decodes the pixels.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				var center = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
				return new Bounds(center, size);
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		private Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		/// <summary>
		/// This is a unit box scaled by lossyScale, whatever is drawn. Unity measures the rendered
		/// geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.lossyScale)); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				var b = sprite.bounds;
				var s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(b.center, s), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		private float _startedAt = -1f;

		/// <summary>The clips played one shot, latest last.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying
		{
			get { return _startedAt >= 0 && (loop || clip == null || Time.time - _startedAt < clip.length); }
		}
		public float time { get { return isPlaying ? Time.time - _startedAt : 0f; } }
		public void Play() { _startedAt = Time.time; }
		public void Stop() { _startedAt = -1f; }
		/// <summary>
		/// Pause acts as Stop here, so the playback position is lost. Unity keeps it so that
		/// UnPause can resume.
		/// </summary>
		public void Pause() { _startedAt = -1f; }
		public void PlayOneShot(AudioClip shot) { oneShots.Add(shot); }
		public void PlayOneShot(AudioClip shot, float volumeScale) { oneShots.Add(shot); }
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float value) { constant = value; }
			public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve(value); }
		}

		public class MainModule
		{
			public float duration = 1f;
			public bool loop;
			public MinMaxCurve startDelay;
			public MinMaxCurve startLifetime = 1f;
		}

		private readonly MainModule _main = new MainModule();
		private float _playedAt = -1f;
		private bool _playing;

		public MainModule main { get { return _main; } }
		public bool isPlaying { get { return _playing && (_main.loop || Time.time - _playedAt < Life); } }
		private float Life { get { return _main.startDelay.constant + _main.duration + _main.startLifetime.constant; } }

		public void Play() { _playing = true; _playedAt = Time.time; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { _playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		/// <summary>
		/// Does nothing here. Unity removes the particles already emitted.
		/// </summary>
		public void Clear() { }
		public bool IsAlive() { return IsAlive(true); }
		/// <summary>
		/// Stop makes this false at once here. In Unity, particles already emitted keep the system
		/// alive until they die.
		/// </summary>
		public bool IsAlive(bool withChildren) { return _playing && (_main.loop || Time.time - _playedAt < Life); }

		/// <summary>
		/// Every enable starts playing here, as if playOnAwake were always on.
		/// </summary>
		internal override void EngineEnable() { Play(); }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		public virtual Bounds bounds
		{
			get
			{
				var sr = GetComponent<SpriteRenderer>();
				if (sr != null && sr.sprite != null) return sr.bounds;
				var s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
		/// <summary>
		/// Tests the axis-aligned bounds, so a rotated collider counts as its enclosing box. Unity
		/// tests the collider's own shape.
		/// </summary>
		public bool OverlapPoint(Vector2 point)
		{
			var b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}


	public class Animator : Behaviour
	{
		private class ClipEvent { public string parameter; public float time; public string message; }

		/// <summary>The parameter name of the clip an Animator plays when it starts (its entry state).</summary>
		public const string Entry = "";

		private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		private readonly List<ClipEvent> _events = new List<ClipEvent>();
		public float speed = 1f;

		/// <summary>The triggers set so far, latest last.</summary>
		public readonly List<string> triggers = new List<string>();

		/// <summary>Scene code: when the parameter is set (a trigger, or a bool to true, or an int), the
		/// clip it starts sends this message to the object after this many seconds.</summary>
		public void AddClipEvent(string parameter, float time, string message)
		{
			_events.Add(new ClipEvent { parameter = parameter, time = time, message = message });
		}

		private void Fire(string parameter)
		{
			if (!isActiveAndEnabled) return;
			foreach (var e in _events)
			{
				if (e.parameter != parameter) continue;
				var message = e.message;
				EngineHost.Schedule(this, e.time / Math.Max(speed, 0.0001f), () =>
				{
					if (isActiveAndEnabled) gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
				});
			}
		}

		internal override void EngineEnable() { Fire(Entry); }
		internal override void EngineDisable() { EngineHost.CancelTimers(this); }

		public void SetTrigger(string name) { triggers.Add(name); _parameters[name] = true; Fire(name); }
		public void ResetTrigger(string name) { _parameters[name] = false; }
		public void SetBool(string name, bool value)
		{
			bool changed = !(_parameters.TryGetValue(name, out var old) && old is bool b && b == value);
			_parameters[name] = value;
			if (value && changed) Fire(name);
		}
		public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetInteger(string name, int value) { _parameters[name] = value; Fire(name); }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
		public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void Play(string stateName) { Fire(stateName); }
		public void Play(string stateName, int layer) { Fire(stateName); }
		/// <summary>
		/// Layer and normalizedTime are ignored, and events are timed from the clip's start. Unity
		/// would start partway through, at normalizedTime.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { Fire(stateName); }
	}
}

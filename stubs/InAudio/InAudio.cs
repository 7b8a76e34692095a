// Stand-in for InAudio: audio nodes and music groups that the game plays by reference. It keeps what
// plays, stops and pauses; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class InAudioNode : Object { }

public class InMusicGroup : Object { }

public class AudioParameters
{
	public float Volume = 1f;
	public float Pitch = 1f;
}

public class InPlayer
{
	public InAudioNode Node { get; internal set; }
	public GameObject Emitter { get; internal set; }
	public AudioParameters Parameters { get; internal set; }
}

public class InAudio
{
	/// <summary>The sounds played, latest last.</summary>
	public static readonly List<InPlayer> played = new List<InPlayer>();

	public static InPlayer Play(GameObject gameObject, InAudioNode audioNode) { return Play(gameObject, audioNode, new AudioParameters()); }
	public static InPlayer Play(GameObject gameObject, InAudioNode audioNode, AudioParameters parameters)
	{
		if (audioNode == null) return null;
		var player = new InPlayer { Node = audioNode, Emitter = gameObject, Parameters = parameters };
		played.Add(player);
		return player;
	}

	public static class Music
	{
		private enum State { Stopped, Playing, Paused }
		private static readonly Dictionary<InMusicGroup, State> _groups = new Dictionary<InMusicGroup, State>();

		private static State Get(InMusicGroup g) { return g != null && _groups.TryGetValue(g, out var s) ? s : State.Stopped; }
		private static void Set(InMusicGroup g, State s) { if (g != null) _groups[g] = s; }

		public static bool IsPlaying(InMusicGroup musicGroup) { return Get(musicGroup) == State.Playing; }
		public static bool IsPaused(InMusicGroup musicGroup) { return Get(musicGroup) == State.Paused; }
		public static void Play(InMusicGroup musicGroup) { Set(musicGroup, State.Playing); }
		public static void PlayWithFadeIn(InMusicGroup musicGroup, float duration) { Set(musicGroup, State.Playing); }
		public static void Pause(InMusicGroup musicGroup) { if (IsPlaying(musicGroup)) Set(musicGroup, State.Paused); }
		/// <summary>
		/// The duration is ignored and the group stops at once; InAudio fades it out over that time
		/// first.
		/// </summary>
		public static void FadeAndStop(InMusicGroup musicGroup, float duration) { Set(musicGroup, State.Stopped); }
		public static void StopAll() { _groups.Clear(); }
	}
}

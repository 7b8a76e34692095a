// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton components whose AnimationState
// keeps the animation set on each track. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public string Animation { get; internal set; }
		public bool Loop { get; internal set; }
	}

	public class AnimationState
	{
		private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return _tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };
		}
		/// <summary>
		/// The track is cleared at once, and the returned entry is linked to nothing. Spine instead
		/// mixes the track out over mixDuration.
		/// </summary>
		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			_tracks.Remove(trackIndex);
			return new TrackEntry();
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName = "";
		private AnimationState _state;
		public AnimationState state { get { return _state ?? (_state = new AnimationState()); } }
		public AnimationState AnimationState { get { return state; } }
	}

	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		private AnimationState _state;
		public AnimationState AnimationState { get { return _state ?? (_state = new AnimationState()); } }
	}
}

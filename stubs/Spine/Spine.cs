// Stand-in for Spine (Spine, Spine.Unity): SkeletonGraphic whose animations complete after 1 s of game time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public event AnimationState.TrackEntryDelegate Complete;

		internal void OnComplete() => Complete?.Invoke(this);
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry entry);

		private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();
		private readonly MonoBehaviour m_Host;

		internal AnimationState(MonoBehaviour host)
		{
			m_Host = host;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = m_Tracks[trackIndex] = new TrackEntry();
			m_Host.StartCoroutine(Play(trackIndex, entry));
			return entry;
		}

		// Complete fires once, after 1 s, unless another animation replaced this one on its track.
		private IEnumerator Play(int trackIndex, TrackEntry entry)
		{
			yield return new WaitForSeconds(1f);
			if (m_Tracks[trackIndex] == entry)
			{
				entry.OnComplete();
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : MonoBehaviour
	{
		private AnimationState m_State;

		public AnimationState AnimationState => m_State ?? (m_State = new AnimationState(this));
	}
}

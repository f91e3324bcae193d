// Stand-in for the Spine runtime (namespace Spine): animation tracks without skeleton data; every animation lasts a fixed stand-in length.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		internal bool m_Loop, m_Completed;
		internal float m_Delay, m_Time;

		public event AnimationState.TrackEntryDelegate Complete;

		internal void FireComplete() { AnimationState.TrackEntryDelegate h = Complete; if (h != null) h(this); }
	}

	public class AnimationState
	{
		// Every animation's stand-in length in seconds of game time.
		internal const float Length = 1f;

		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public event TrackEntryDelegate Complete;

		internal readonly object m_Owner;
		readonly Dictionary<int, List<TrackEntry>> m_Tracks = new Dictionary<int, List<TrackEntry>>();

		internal AnimationState(object owner) { m_Owner = owner; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry e = new TrackEntry();
			e.m_Loop = loop;
			m_Tracks[trackIndex] = new List<TrackEntry> { e };
			return e;
		}

		// Queued: starts when the entry before it has played its length, plus delay.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry e = new TrackEntry();
			e.m_Loop = loop;
			e.m_Delay = delay;
			List<TrackEntry> q;
			if (!m_Tracks.TryGetValue(trackIndex, out q)) m_Tracks[trackIndex] = q = new List<TrackEntry>();
			if (q.Count == 0) e.m_Time = -delay;
			q.Add(e);
			return e;
		}

		// Called by SkeletonAnimation/SkeletonGraphic each frame. Complete fires when a non-looping animation ends.
		internal void Update(float dt)
		{
			foreach (int k in new List<int>(m_Tracks.Keys))
			{
				List<TrackEntry> q = m_Tracks[k];
				if (q.Count == 0) continue;
				TrackEntry cur = q[0];
				cur.m_Time += dt;
				for (int guard = 0; guard < 100; guard++)
				{
					if (!cur.m_Loop && !cur.m_Completed && cur.m_Time >= Length)
					{
						cur.m_Completed = true;
						cur.FireComplete();
						TrackEntryDelegate h = Complete;
						if (h != null) h(cur);
						if (m_Tracks[k] != q || q.Count == 0 || q[0] != cur) break; // a handler changed the track
					}
					if (q.Count < 2 || cur.m_Time < Length + q[1].m_Delay) break;
					float over = cur.m_Time - Length - q[1].m_Delay;
					q.RemoveAt(0);
					cur = q[0];
					cur.m_Time = over;
				}
			}
		}

		internal static AnimationState For(object owner, ref AnimationState state)
		{
			// A copied component (Instantiate copies fields) gets its own state instead of sharing the original's.
			if (state == null || state.m_Owner != owner) state = new AnimationState(owner);
			return state;
		}
	}
}

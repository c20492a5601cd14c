// Stands in for the Spine skeletal-animation runtime (spine-csharp AnimationState, TrackEntry, Event) and its
// spine-unity component SkeletonAnimation. There are no skeletons or animation data here: each animation has a
// nominal length, entries queue per track and end on the host's frames, and End is raised as one finishes.
// Event is never raised, since only animation data could carry events.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		internal string animation;
		internal bool loop;
		internal float delay;
		internal float time;

		public override string ToString()
		{
			return animation;
		}
	}

	public class Event
	{
		public int Int { get; internal set; }
	}

	public class AnimationState
	{
		// Nominal length in seconds of every animation, as no animation data exists.
		internal const float Duration = 1f;

		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

		public event StartEndDelegate End;
#pragma warning disable 67
		public event EventDelegate Event;
#pragma warning restore 67

		class Track
		{
			public TrackEntry current;
			public List<TrackEntry> queue = new List<TrackEntry>();
			public float waited;   // time since the track went idle, counted against the next entry's delay
		}

		List<Track> tracks = new List<Track>();

		Track GetTrack(int trackIndex)
		{
			while (tracks.Count <= trackIndex) tracks.Add(new Track());
			return tracks[trackIndex];
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex].current : null;
		}

		// Plays the animation now: whatever played on the track ends and its queue is dropped.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Track track = GetTrack(trackIndex);
			track.queue.Clear();
			if (track.current != null) Finish(trackIndex, track);
			TrackEntry entry = new TrackEntry { animation = animationName, loop = loop };
			track.current = entry;
			return entry;
		}

		// Queues the animation to start delay seconds after the entries before it have ended
		// (or from now, on an idle track).
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			Track track = GetTrack(trackIndex);
			if (track.current == null && track.queue.Count == 0) track.waited = 0f;
			TrackEntry entry = new TrackEntry { animation = animationName, loop = loop, delay = delay };
			track.queue.Add(entry);
			return entry;
		}

		// One frame: a non-looping entry ends after its length, a looping one at the end of a loop once
		// something is queued behind it; the next queued entry starts when its delay has passed.
		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++) {
				Track track = tracks[i];
				TrackEntry current = track.current;
				if (current != null) {
					float before = current.time;
					current.time += delta;
					bool ends = current.loop
						? track.queue.Count > 0 && (int)(current.time / Duration) > (int)(before / Duration)
						: current.time >= Duration;
					if (ends) Finish(i, track);
				} else {
					track.waited += delta;
				}
				if (track.current == null && track.queue.Count > 0 && track.waited >= track.queue[0].delay) {
					track.current = track.queue[0];
					track.queue.RemoveAt(0);
				}
			}
		}

		void Finish(int trackIndex, Track track)
		{
			if (End != null) End(this, trackIndex);
			track.current = null;
			track.waited = 0f;
		}
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();

	void Update()
	{
		state.Update(Time.deltaTime);
	}
}

// Stand-in for the Spine runtime: SkeletonAnimation with its Skeleton and AnimationState. The
// skeleton data is a placeholder that the scene gives (the art is missing): each animation's
// duration and its named events; an animation the data does not list lasts 1 s and has no event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	internal Dictionary<string, (float duration, (string name, float time)[] events)> data = new Dictionary<string, (float, (string, float)[])>();
	public float timeScale = 1;
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state;

	public SkeletonAnimation() { state = new Spine.AnimationState(this); }

	/// <summary>Placeholder skeleton data: an animation's duration and its events by time.</summary>
	public void SetAnimationData(string animation, float duration, params (string name, float time)[] events)
	{
		data[animation] = (duration, events);
	}

	void Update() { state.Update(Time.deltaTime * timeScale); }

	internal override Component CloneFor(GameObject owner)
	{
		var s = (SkeletonAnimation)base.CloneFor(owner);
		s.skeleton = new Spine.Skeleton { skin = skeleton.skin };
		s.state = new Spine.AnimationState(s);
		return s;
	}
}

namespace Spine.Unity
{
	public class SpineAnimation : Attribute { }
	public class SpineSkin : Attribute { }
}

namespace Spine
{
	public class Skeleton
	{
		public string skin;
		/// <summary>
		/// Accepts any name; Spine's SetSkin throws for a skin name that the skeleton data lacks.
		/// </summary>
		public void SetSkin(string skinName) { skin = skinName; }
		/// <summary>
		/// Does nothing here; Spine resets the bones and slots to their setup pose.
		/// </summary>
		public void SetToSetupPose() { }
		public void SetSlotsToSetupPose() { }
	}

	public class EventData
	{
		internal EventData(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class Event
	{
		internal Event(EventData data) { Data = data; }
		public EventData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal string animation;
		internal bool loop, completed;
		internal float time, duration;
		internal (string name, float time)[] events;
		public event AnimationState.CompleteDelegate Complete;
		internal void OnComplete(AnimationState state, int track, int loops) { Complete?.Invoke(state, track, loops); }
		public string Animation { get { return animation; } }
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public event EventDelegate Event;

		readonly SkeletonAnimation owner;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
		internal AnimationState(SkeletonAnimation owner) { this.owner = owner; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			// Spine's SetAnimation throws for an animation name that the skeleton data lacks; here
			// such a name goes on with the 1 s default.
			var found = owner.data.TryGetValue(animationName, out var d) ? d : (1f, new (string, float)[0]);
			var entry = new TrackEntry { animation = animationName, loop = loop, duration = found.Item1, events = found.Item2 };
			tracks[trackIndex] = entry;
			return entry;
		}
		public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }
		public void ClearTracks() { tracks.Clear(); }

		internal void Update(float delta)
		{
			foreach (var pair in tracks.ToArray())
			{
				TrackEntry e = pair.Value;
				if (e.completed) continue;
				float before = e.time;
				e.time += delta;
				foreach (var ev in e.events)
					for (float t = ev.time; t <= e.time && e.duration > 0; t += e.duration)
					{
						if (t > before || (before == 0 && t == 0)) Event?.Invoke(this, pair.Key, new Event(new EventData(ev.name)));
						if (!e.loop) break;
					}
				if (e.time >= e.duration && (e.loop ? Math.Floor(before / e.duration) < Math.Floor(e.time / e.duration) : true))
				{
					if (!e.loop) e.completed = true;
					e.OnComplete(this, pair.Key, (int)(e.time / e.duration));
				}
			}
		}
	}
}

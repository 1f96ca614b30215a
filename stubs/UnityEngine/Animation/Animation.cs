// Stand-in for the engine's legacy Animation: states for placeholder clips (a length and events, no curves);
// playing advances time by speed each frame, stops at the end unless looping, and sends the clips' events
// by name to the behaviours on the same GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>
	/// A clip's length here is settable and starts at one second, unlike Unity, where it is
	/// read-only and comes from the clip's curves.
	/// </summary>
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

		public void AddEvent(AnimationEvent e) { events = events.Concat(new[] { e }).OrderBy(x => x.time).ToArray(); }
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions;
		public AnimationState animationState { get; internal set; }
	}

	[Serializable]
	public class AnimationState
	{
		internal Animation owner;
		internal float targetWeight = 1f, fadeSpeed;
		internal bool stopWhenFaded;

		public AnimationState() {}
		internal AnimationState(Animation owner, AnimationClip clip, string name) { this.owner = owner; this.clip = clip; this.name = name; }

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		internal readonly List<Transform> mixingTransforms = new List<Transform>();
		public float length { get { return clip != null ? clip.length : 0f; } }

		/// The state animates only these transforms (and their children when recursive); nothing is posed here.
		public void AddMixingTransform(Transform mix, bool recursive) { mixingTransforms.Add(mix); }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }

		WrapMode mode { get { return wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode; } }

		internal void Advance(float dt)
		{
			if (fadeSpeed > 0f)
			{
				weight = Mathf.Abs(targetWeight - weight) <= fadeSpeed * dt ? targetWeight : weight + Mathf.Sign(targetWeight - weight) * fadeSpeed * dt;
				if (weight == targetWeight) { fadeSpeed = 0f; if (weight == 0f && stopWhenFaded) { enabled = false; return; } }
			}
			float from = time;
			time += dt * speed;
			WrapMode m = mode;
			bool looping = m == WrapMode.Loop || m == WrapMode.PingPong;
			if (!looping && time >= length)
			{
				time = length;
				SendEvents(from, time, true);
				if (m != WrapMode.ClampForever) enabled = false;
				return;
			}
			// PingPong wraps back to the start like Loop in this stub, unlike Unity, where a
			// PingPong state plays backwards on every other pass.
			if (looping && length > 0f && time >= length)
			{
				SendEvents(from, length, true);
				time %= length;
				SendEvents(0f, time, false);
				return;
			}
			SendEvents(from, time, from == 0f);
		}

		void SendEvents(float from, float to, bool includeFrom)
		{
			if (clip == null) return;
			foreach (AnimationEvent e in clip.events)
				if ((e.time > from || includeFrom && e.time == from) && e.time <= to) { e.animationState = this; owner.Fire(e); }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }

		/// Lines up the playing states of a layer at the normalized time of the heaviest one.
		public void SyncLayer(int layer)
		{
			AnimationState lead = states.Where(s => s.enabled && s.layer == layer).OrderByDescending(s => s.weight).FirstOrDefault();
			if (lead != null) foreach (AnimationState s in states) if (s.enabled && s.layer == layer) s.normalizedTime = lead.normalizedTime;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(this, clip, newName));
		}

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return s;
		}

		void Start(AnimationState s)
		{
			if (!s.enabled && s.time >= s.length) s.time = 0f;
			s.enabled = true;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		/// <summary>
		/// The mode is ignored in this stub, so the default clip stops only states on its own
		/// layer, unlike Unity, where StopAll stops every state.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = Find(name);
			if (s == null) return false;
			foreach (AnimationState other in states) if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) { other.enabled = false; other.time = 0f; }
			Start(s);
			s.weight = s.targetWeight = 1f;
			s.fadeSpeed = 0f;
			return true;
		}

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		public void Blend(string name) { Blend(name, 1f, 0.3f); }
		public void Blend(string name, float targetWeight) { Blend(name, targetWeight, 0.3f); }

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = Find(name);
			if (s == null) return;
			Start(s);
			Fade(s, targetWeight, fadeLength, false);
		}

		public void CrossFade(string name) { CrossFade(name, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string name, float fadeLength) { CrossFade(name, fadeLength, PlayMode.StopSameLayer); }

		public void CrossFade(string name, float fadeLength, PlayMode mode)
		{
			AnimationState s = Find(name);
			if (s == null) return;
			foreach (AnimationState other in states) if (other != s && other.enabled && (mode == PlayMode.StopAll || other.layer == s.layer)) Fade(other, 0f, fadeLength, true);
			Start(s);
			Fade(s, 1f, fadeLength, false);
		}

		static void Fade(AnimationState s, float target, float length, bool stop)
		{
			s.targetWeight = target;
			s.stopWhenFaded = stop;
			if (length <= 0f) { s.weight = target; s.fadeSpeed = 0f; if (stop && target == 0f) s.enabled = false; }
			else s.fadeSpeed = Mathf.Abs(target - s.weight) / length;
		}

		/// Poses the model at the states' times; placeholder clips carry no curves, so there is nothing to pose.
		public void Sample() {}

		internal void Fire(AnimationEvent e)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = null;
				for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == e.functionName);
				// A behaviour without a method of that name is skipped silently here, unlike
				// Unity, which logs an error when an animation event finds no receiver.
				if (m == null) continue;
				Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
				object arg = p == null ? null : p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter : p == typeof(int) ? (object)e.intParameter : p == typeof(AnimationEvent) ? e : e.objectReferenceParameter;
				Messages.SendSafe(mb, e.functionName, arg);
			}
		}

		/// Advances every playing state of the live, enabled animations by a frame.
		internal static void StepAll(float dt)
		{
			foreach (Animation a in EngineHost.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToArray())
				if (!a.destroyed && a.enabled)
					foreach (AnimationState s in a.states.ToArray()) if (s.enabled) s.Advance(dt);
		}
	}
}

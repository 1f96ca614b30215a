/*
 * Stores per-clip settings for an AnimationProperties component and pushes them onto the matching
 * AnimationState: speed, speed multiplier, layer, fade-in fraction, timed events and mixing
 * transforms. The property setters write through to the Animation at once, while Apply writes
 * every setting together and registers events on the clip. A static lookup keyed by event text and
 * time stops one event from being added twice to a clip that several entries share. GetList
 * rebuilds the entries from the Animation's current states and reuses any entry whose name still
 * matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class AnimationEntry {
	/// <summary>
	/// Shared by all entries: maps each event key to the clips that already carry that event.
	/// </summary>
	static public Dictionary<string, List<AnimationClip>> clipLookup = new Dictionary<string, List<AnimationClip>>();

	[HideInInspector] public EventTab tab = EventTab.none;
	public enum EventTab { none, events, mixingTransforms };
	[Serializable]
	public class EventTrigger {
		public float normalizedTime;
		public string stringParameter = string.Empty;
		/// <summary>
		/// Compared with the state's weight when the event fires. The default of -1 lets the event
		/// fire at any weight.
		/// </summary>
		public float requiredWeight = -1f;
		public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;

		public EventTrigger() { }
		public EventTrigger(EventTrigger src) {
			stringParameter = src.stringParameter;
			normalizedTime = src.normalizedTime;
			requiredWeight = src.requiredWeight;
			options = src.options;
		}
	}

	[Serializable]
	public class MixingTransform {
		public Transform transform;
		public bool recursive = true;
		public string path = string.Empty;

		public MixingTransform() { }
		public MixingTransform(MixingTransform src, AnimationProperties props) {
			path = src.path;
			recursive = src.recursive;
			Locate(props);
		}

		/// <summary>
		/// Builds a slash-separated path from just below root down to transform, so root/Hips/Spine
		/// gives "Hips/Spine".
		/// </summary>
		public void SetPath(Transform root) {
			var sb = new System.Text.StringBuilder();
			var first = true;

			for (var t = transform; t != null && t != root; t = t.parent) {
				if (!first) sb.Insert(0, "/");
				first = false;

				sb.Insert(0, t.name);
			}
			path = sb.ToString();
		}

		public void Locate(AnimationProperties props) {
			// Resolves only when no direct reference exists, and uses the path relative to the
			// properties' transform.
			if (transform == null && !string.IsNullOrEmpty(path)) {
				transform = props.transform.Find(path);
			}
		}
	}

	public AnimationProperties props;
	public string name;

	public List<EventTrigger> events = new List<EventTrigger>();
	public bool addMixing = true;

	public List<MixingTransform> mixingTransforms = new List<MixingTransform>();

	public float _speed;
	public float _speedMultiplier = 1f;
	public float _fadeInTime = 0.2f;
	public int _layer;

	public AnimationEntry(AnimationProperties tgt, string n) {
		props = tgt; name = n;
		_layer = tgt.anim[name].layer;
		_speed = tgt.anim[name].speed;
	}

	public AnimationEntry(AnimationEntry ae, AnimationProperties newProps) {
		props = newProps; name = ae.name;
		// These assignments go through the setters, which write into the Animation. Speed is set
		// before speedMultiplier, so the state ends at speed times multiplier, for example 1.5 × 2
		// = 3.
		fadeInTime = ae._fadeInTime;
		layer = ae.layer; speed = ae._speed;
		speedMultiplier = ae._speedMultiplier;
		tab = ae.tab; addMixing = ae.addMixing;
		events = CopyEvents(ae);
		mixingTransforms = CopyTransforms(ae, props);
	}

	public float speed {
		set { _speed = value; props.anim[name].speed = value * speedMultiplier; }
		get { return _speed; }
	}

	public float speedMultiplier {
		set { _speedMultiplier = value; props.anim[name].speed = speed * value; }
		get { return _speedMultiplier; }
	}

	public int layer {
		set { _layer = value; props.anim[name].layer = value; }
		get { return _layer; }
	}

	public float fadeInTime {
		get { return _fadeInTime; }
		set { _fadeInTime = value; }
	}

	public void PasteEvents(List<EventTrigger> from) {
		events = new List<EventTrigger>(from.Count);
		foreach (var trigger in from) {
			events.Add(new EventTrigger(trigger));
		}
	}

	private List<EventTrigger> CopyEvents(AnimationEntry ae) {
		var list = new List<EventTrigger>(ae.events.Count);
		foreach (var trigger in ae.events) {
			list.Add(new EventTrigger(trigger));
		}
		return list;
	}

	private List<MixingTransform> CopyTransforms(AnimationEntry ae, AnimationProperties props) {
		var list = new List<MixingTransform>(ae.events.Count);
		foreach (var mt in ae.mixingTransforms) {
			list.Add(new MixingTransform(mt, props));
		}
		return list;
	}

	/// <summary>
	/// Returns true only the first time a clip is registered under this name, and creates the list
	/// for a new name.
	/// </summary>
	public static bool AddUnique(string name, AnimationClip clip) {
		if (!clipLookup.ContainsKey(name)) {
			clipLookup.Add(name, new List<AnimationClip>());
		}
		bool unique = !clipLookup[name].Contains(clip);
		if (unique) {
			clipLookup[name].Add(clip);
		}
		return unique;
	}

	int SortTriggers(EventTrigger a, EventTrigger b) {
		return a.normalizedTime.CompareTo(b.normalizedTime);
	}

	public void SortArrays() {
		events.Sort(SortTriggers);
	}

	public void AddEvent() {
		events.Add(new EventTrigger());
		SortArrays();
	}

	public void AddMixingTransform() {
		mixingTransforms.Add(new MixingTransform());
		SortArrays();
	}

	void ApplyMixingTransforms() {
		if (mixingTransforms.Count > 0) {
			if (addMixing) {
				foreach (var mt in mixingTransforms) {
					if (mt.transform != null)
						props.anim[name].AddMixingTransform(mt.transform, mt.recursive);
				}
			} else {
				// With addMixing off, the listed transforms work as exclusions. Each affected
				// transform is added non-recursively unless it is a listed transform or, for a
				// recursive entry, a child of one.
				foreach (var t in props.affectedTransforms) {
					var unlisted = true;
					foreach (var mt in mixingTransforms) {
						if (mt == null || t == null || mt.transform == null) {
							// A broken link logs a warning and is skipped for this transform,
							// leaving the unlisted result unchanged.
							Debug.LogWarning("Animation property " + name + " contains incorrect mixing transform links", props.gameObject); continue;
						} else {
							unlisted = unlisted && t != mt.transform && (!mt.recursive || !t.IsChildOf(mt.transform));
						}
					}
					if (unlisted) {
						props.anim[name].AddMixingTransform(t, false);
					}
				}
			}
		}
	}

	public void Apply() {
		props.anim[name].speed = _speed * _speedMultiplier;
		props.anim[name].layer = _layer;
		ApplyMixingTransforms();
		var clip = props.anim[name].clip;

		if (events.Count > 0) {
			foreach (var evt in events) {
				// The key joins the string parameter and the normalized time, so "Step" at 0.5
				// gives "Step0.5" and a clip gets that event only once across all entries.
				if (AddUnique(evt.stringParameter + evt.normalizedTime.ToString(), clip)) {
					var ae = new AnimationEvent();
					// AnimationEventsDistributor implements this handler and checks the weight
					// carried in floatParameter.
					ae.functionName = "OnAnimationEvent";
					// A trigger at 0.5 on a 2-second clip fires at 1 second.
					ae.time = evt.normalizedTime * props.anim[name].length;
					ae.floatParameter = evt.requiredWeight;
					ae.messageOptions = evt.options;
					if (!string.IsNullOrEmpty(evt.stringParameter)) {
						ae.stringParameter = evt.stringParameter;
					}
					clip.AddEvent(ae);
				}
			}
		}
	}

	public static List<AnimationEntry> GetList(AnimationProperties p) {
		return GetList(p, new List<AnimationEntry>());
	}

	/// <summary>
	/// Entries for states that no longer exist are dropped. A null oldList yields an empty list,
	/// and each new state gets a fresh entry seeded from its current layer and speed.
	/// </summary>
	public static List<AnimationEntry> GetList(AnimationProperties p, List<AnimationEntry> oldList) {
		var newList = new List<AnimationEntry>();
		if (oldList != null) {
			foreach (AnimationState state in p.anim) {
				AnimationEntry ae = null;
				foreach (var oldEntry in oldList) {
					if (oldEntry.name == state.name) {
						ae = oldEntry;
						ae.props = p;
						// A reused entry is rebound to the new props, and its mixing transforms
						// are found again from their saved paths.
						foreach (var m in ae.mixingTransforms) {
							m.Locate(ae.props);
						}
					}
				}
				if (ae == null) ae = new AnimationEntry(p, state.name);
				newList.Add(ae);
			}
		}
		return newList;
	}
}

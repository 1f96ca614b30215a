/*
 * Routes animation events to GameObjects by identifier. Each event's string parameter names a
 * message, optionally followed by ">>" and an argument, and that message is sent to every object
 * registered for the identifier. Registrations come from the serialized entries at Start and from
 * Add later, with duplicates merged.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class DistributionDescription {
	public string identifier = string.Empty;
	public List<GameObject> forwardTo = new List<GameObject>();

	public DistributionDescription(string identifier, IEnumerable<GameObject> forwardTo) {
		this.identifier = string.Intern(identifier);
		this.forwardTo = new List<GameObject>(forwardTo);
	}
}

[AddComponentMenu("Animation/Player Animation Events")]
public class AnimationEventsDistributor : MonoBehaviour {
	public RMCComputer rmc;
	public SendMessageOptions mode = SendMessageOptions.DontRequireReceiver;
	public List<DistributionDescription> entries = new List<DistributionDescription>();

	Dictionary<string, List<GameObject>> indexed = new Dictionary<string, List<GameObject>>();

	void Start() {
		foreach (var item in entries) {
			// A repeated identifier merges its targets into the first entry's list, which indexed
			// shares by reference.
			if (indexed.ContainsKey(item.identifier)) Add(item);
			else indexed.Add(item.identifier, item.forwardTo);
		}
	}

	public bool Add(string identifier, params GameObject[] forwardTo) {
		return Add(new DistributionDescription(identifier, forwardTo));
	}

	public bool Add(DistributionDescription desc) {
		if (!indexed.ContainsKey(desc.identifier)) {
			entries.Add(desc);
			indexed.Add(desc.identifier, desc.forwardTo);
			return true;
		}
		var targets = indexed[desc.identifier];
		var added = false;
		foreach (var item in desc.forwardTo) {
			if (!targets.Contains(item)) {
				added = true;
				targets.Add(item);
			}
		}
		return added;
	}

	public void OnAnimationEvent(AnimationEvent evt) {
		// floatParameter holds the trigger's required weight, and the event is dropped unless the
		// state's weight is strictly above it.
		if (evt.animationState.weight <= evt.floatParameter) return;
		string target = evt.stringParameter; string param = null;

		// "Step>>left" sends the message "Step" with the argument "left".
		if (target.Contains(">>")) {
			var split = target.Split(new string[] { ">>" }, StringSplitOptions.RemoveEmptyEntries);
			target = split.First();
			param = split.Skip(1).First();
		}

		// Unknown identifiers are ignored only when receivers are optional; with any other mode,
		// the lookup below throws.
		if (!indexed.ContainsKey(target) && mode == SendMessageOptions.DontRequireReceiver) return;
		var list = indexed[target];

		foreach (var go in list) {
			if (param == null) go.SendMessage(target, mode);
			else go.SendMessage(target, param, mode);
		}
	}
}

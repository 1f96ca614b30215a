/*
 * Tracks the tank level as a fraction that drains each frame while at least one requester holds a
 * flow. Each requester's callback is stored in a dictionary and also joined to one event. The
 * event fires once when the level crosses to zero or below, and releasing a requester unsubscribes
 * its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Oxygen supply for space flying
/// </summary>
public class Oxygen : MonoBehaviour {

	static Action kl;
	
	Dictionary<object, Action> callbacks = new Dictionary<object, Action>();
	/// <summary>
	/// The empty delegate means invoking the event with no subscribers does not throw.
	/// </summary>
	private event Action onOxygenDepleted = delegate {};
	public float totalOxygenTime = 60;
	public float refillOxygenTime = 10;
	/// <summary>
	/// Range of 0...1 that determines the remaining amount of oxygen in the tank
	/// </summary>
	public float _remaining = 1;
	
	public float remaining {
		get {
			// The stored value keeps dropping below zero while a flow stays active, so reads are
			// clamped to 0...1.
			return Mathf.Clamp01(_remaining);
		}
		private set {
			// The event fires only on the step from positive to zero or below, so later frames
			// below zero don't fire it again.
			if (_remaining > 0 && value <= 0) {
				// edge
				onOxygenDepleted();
			}
			_remaining = value;
		}
	}
	
	/* useful for calling through a RPC */
	public void SetValue (float val) {
		remaining = val;
	}
	
	public bool activated {
		get {
			return callbacks.Count > 0;
		}
	}
	
	/// <summary>
	/// Registers say, a reactor or thruster starting output, requesting that the oxygen tank is continuously used while it is on (and then released).
	/// This pointer is required to be mapped to whatever unique reference you are using to signal the release.
	/// </summary>
	/// <param name="requester">Callback identifier</param>
	/// <param name="callback">Function to run when oxygen is depleted</param>
	public void RequestFlow(object requester, Action callback, float setTo) {
		RestoreIfEmpty(setTo);
		onOxygenDepleted += callback;
		// Dictionary.Add throws if this requester is already registered.
		callbacks.Add(requester, callback);
	}
	
	public void ReleaseFlow(object requester) {
		if (!callbacks.ContainsKey(requester)) return;
		
		onOxygenDepleted -= callbacks[requester];
		callbacks.Remove(requester);
	}
	
	public void RestoreIfEmpty(float amount) {
		if (remaining <= 0) remaining = amount;
	}
	
	public void Refill() {
		remaining = 1;
	}

	// Update is called once per frame
	void Update () {
		if (activated) {
			// With totalOxygenTime at 60, each second subtracts 1/60, so a full tank empties in 60
			// seconds.
			remaining -= 1 / totalOxygenTime * Time.deltaTime;
		}
	}
}

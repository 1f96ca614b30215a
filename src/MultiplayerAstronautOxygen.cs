/*
 * Only on the owning client, registers this component as one drawer on a shared Oxygen found by
 * tag, starting flow when enabled and releasing it when disabled or destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MultiplayerAstronautOxygen : Photon.MonoBehaviour {
	public event System.Action OnOxygenDepleted = delegate {};
	
	Oxygen _oxygen;
	Oxygen oxygen {
		get {
			// Cached after the first successful lookup; while none is found, each access searches
			// again.
			return _oxygen = _oxygen ?? Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		}
	}
	
	public float TotalOxygenTime {
		get {
			return oxygen.totalOxygenTime;
		}
		set {
			oxygen.totalOxygenTime = value;
		}
	}

	void OnEnable() {
		EnableOxygen();
	}
	
	void OnDisable() {
		DisableOxygen();
	}
	
	void OnDestroy() {
		DisableOxygen();
	}
	
	void EnableOxygen() {
		if (photonView.isMine) {
			oxygen.RequestFlow(this, OnOxygenDepleted, 1f);
		}
	}
	
	void DisableOxygen() {
		if (photonView.isMine) {
			oxygen.ReleaseFlow(this);
		}
	}
}

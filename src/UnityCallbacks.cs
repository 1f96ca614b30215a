/*
 * Provides a static event fired when the application quits. The static constructor runs on first
 * use of the type, such as subscribing. It creates a GameObject that persists across scene loads
 * and carries this component, whose OnApplicationQuit raises the event.
 */
using UnityEngine;
using System;

public class UnityCallbacks : MonoBehaviour {
	// ======================================================================
	// globals
	// ======================================================================
	public static event Action onApplicationQuit = delegate { };
	
	// ======================================================================
	// statics
	// ======================================================================
	
	static UnityCallbacks() {
		var go = new GameObject("UnityCallbacks");
		go.AddComponent<UnityCallbacks>();
		DontDestroyOnLoad( go );
	}
	
	// ======================================================================
	// instance
	// ======================================================================
	void OnApplicationQuit() {
		onApplicationQuit();
	}
}

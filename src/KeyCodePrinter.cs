/*
 * Logs the key code of every key-down event seen during OnGUI.
 */
using UnityEngine;

public class KeyCodePrinter : MonoBehaviour {
	void OnGUI() {
		if( Event.current.type == EventType.KeyDown ) {
			Debug.Log( Event.current.keyCode );
		}
	}
}

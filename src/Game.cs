/*
 * Draws a layout button labelled "Next" that sends "Next" when clicked.
 */
using UnityEngine;

public class Game : InterfaceScreen {
	private void OnGUI() {
		if(GUILayout.Button("Next"))
			SendEvent("Next");
	}
}

/*
 * Draws two layout buttons that send "Next" or "Previous" to the screen flow.
 */
using UnityEngine;

public class MissionSelection : InterfaceScreen 
{
	void OnGUI()
	{
		if(GUILayout.Button("Next"))
		{
			SendEvent("Next");
		}
		if(GUILayout.Button("Previous"))
		{
			SendEvent("Previous");
		}
	}
}

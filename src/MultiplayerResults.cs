/*
 * Draws three layout buttons; each one sends its own named event, Retry, MissionSelection or
 * MainMenu, to the screen flow.
 */
using UnityEngine;
using RestKit;

public class MultiplayerResults : InterfaceScreen 
{	
	void OnGUI()
	{
		if(GUILayout.Button("Retry"))
		{
			SendEvent("Retry");
		}
		if(GUILayout.Button("MissionSelection"))
		{
			SendEvent("MissionSelection");
		}
		if(GUILayout.Button("MainMenu"))
		{
			SendEvent("MainMenu");
		}
	}
}

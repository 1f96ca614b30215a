/*
 * A screen that leaves the mission: activating it loads the level named by level.
 */
using UnityEngine;

public class LoadLevelScreen : InterfaceScreen
{
	public string level = "MainMenu";

	protected override void Activate()
	{
		base.Activate();
		Application.LoadLevel(level);
	}
}

/*
 * The buckle-release phase screen: it cuts the camera to cameraScript and, once the character is
 * there, plays the Phase1_Game minigame below it, then sends "Next" when the buckle came off or
 * "Fail" when the time ran out.
 */
using System.Collections;
using UnityEngine;

public class Phase1 : InterfaceScreen
{
	public CharacterStateManager characterManager;
	public CameraScript cameraScript;

	protected override void Activate()
	{
		base.Activate();
		Hierarchy.GetComponentWithTag<CameraControl>("CameraControl").HardCut(cameraScript);
		StartCoroutine(Play());
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		StopAllCoroutines();
	}

	private IEnumerator Play()
	{
		while(characterManager.currentCharacter == null)
			yield return null;
		Phase1_Game game = GetComponentInChildren<Phase1_Game>();
		yield return game.PlayGame();
		SendEvent(game.gameState == Phase1_Game.GameState.Success ? "Next" : "Fail");
	}
}

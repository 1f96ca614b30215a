/*
 * The airlock phase's play, while enabled: the oxygen drains (from oxygenIfEmpty if the tank was
 * empty), and the Phase6 screen above it gets "Next" once the player comes within reachDistance of
 * the airlock, or "OutOfOxygen" when the tank runs dry.
 */
using UnityEngine;

public class Phase6Gameplay : MonoBehaviour
{
	public CharacterStateManager characterManager;
	public Transform airlock;
	public float reachDistance = 2f;
	public float oxygenIfEmpty = 0.3f;

	private Oxygen oxygen;
	private Phase6 phase6;

	private void OnEnable()
	{
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		phase6 = Hierarchy.GetComponentInParents<Phase6>(transform);
		oxygen.RequestFlow(this, OnOxygenDepleted, oxygenIfEmpty);
	}

	private void OnDisable()
	{
		if(oxygen != null)
			oxygen.ReleaseFlow(this);
	}

	private void Update()
	{
		GameObject player = characterManager.currentCharacter;
		if(player != null && Vector3.Distance(player.transform.position, airlock.position) < reachDistance)
			phase6.SendEvent("Next");
	}

	private void OnOxygenDepleted()
	{
		phase6.SendEvent("OutOfOxygen");
	}
}

/*
 * Calls OnTargetReached on the Phase3-tagged screen when a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class Phase3_Target : MonoBehaviour
{
	private Phase3 phase3;

	protected void Awake ()
	{
		phase3 = Hierarchy.GetComponentWithTag<Phase3>("Phase3");
	}

	protected void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			phase3.OnTargetReached();
		}
	}
}

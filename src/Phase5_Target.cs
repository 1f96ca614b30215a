/*
 * Calls OnTargetReached on the Phase5-tagged screen when a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class Phase5_Target : MonoBehaviour
{
	private Phase5 phase5;
	
	protected void Awake ()
	{
		phase5 = Hierarchy.GetComponentWithTag<Phase5>("Phase5");
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			phase5.OnTargetReached();
		}
	}
}

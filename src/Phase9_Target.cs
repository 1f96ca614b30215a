/*
 * Calls OnTargetReached on the tagged Phase9 object, cached in Awake, when a "Player"-tagged
 * collider enters this trigger.
 */
using UnityEngine;

public class Phase9_Target : MonoBehaviour
{
	Phase9 phase9;
		
	protected void Awake()
	{
		//Cache
		phase9 = Hierarchy.GetComponentWithTag<Phase9>("Phase9");
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			phase9.OnTargetReached();
		}
	}
}

/*
 * One node of a Rope: tells the rope when the link to the node before it breaks.
 */
using UnityEngine;

public class RopeNode : MonoBehaviour
{
	private Rope rope;
	private int index;

	public void Attach(Rope rope, int index)
	{
		this.rope = rope;
		this.index = index;
	}

	private void OnJointBreak(float force)
	{
		rope.Break(index);
	}
}

/*
 * Fills the debris field while enabled: each frame it places up to perFrame copies of random
 * debris parts at random points of a box around itself, under the container, until the container
 * holds count pieces. Points closer than clearRadius to a kept-clear transform are skipped.
 */
using UnityEngine;

public class DebrisCreator : MonoBehaviour
{
	public GameObject[] debrisParts;
	public Transform container;
	public int count = 30;
	public int perFrame = 5;
	public Vector3 size = new Vector3(60f, 40f, 100f);
	public Transform[] keepClear;
	public float clearRadius = 10f;

	private void Update()
	{
		for (int i = 0; i < perFrame && container.childCount < count; i++)
		{
			Vector3 point = transform.position + Vector3.Scale(size, new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f));
			if (IsClear(point))
			{
				GameObject piece = Instantiate((GameObject)Arrays.PickRandom(debrisParts), point, Random.rotation) as GameObject;
				piece.transform.parent = container;
			}
		}
	}

	private bool IsClear(Vector3 point)
	{
		foreach (Transform t in keepClear)
		{
			if ((point - t.position).sqrMagnitude < clearRadius * clearRadius)
				return false;
		}
		return true;
	}
}

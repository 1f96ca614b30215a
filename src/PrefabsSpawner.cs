/*
 * On Awake, creates NumberInstances copies of each listed prefab and parents them under this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabsSpawner : MonoBehaviour
{
	[System.Serializable]
	public class Prefab
	{
		public GameObject Instance;
		public int NumberInstances = 1;
	}
	public List<Prefab> Prefabs = new List<Prefab>();

	protected void Awake()
	{
		Spawn();
	}

	private void Spawn()
	{
		foreach (var p in Prefabs)
		{
			for (var i = 0; i < p.NumberInstances; i++)
			{
				var inst = (GameObject)Instantiate(p.Instance);
				// The first copy keeps the prefab name and later copies get -2, -3 and so on; for
				// example, "Rock" three times gives Rock, Rock-2, Rock-3.
				inst.name = i > 0 ? p.Instance.name + "-" + (i + 1) : p.Instance.name;
				inst.transform.parent = transform;
			}
		}
	}
}

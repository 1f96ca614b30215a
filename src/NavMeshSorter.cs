/*
 * Orders navigation meshes by the distance of their centre from a position, nearest first.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavMeshSorter : IComparer<NavigationMesh>
{
	Vector3 position;

	public NavMeshSorter(Vector3 position)
	{
		this.position = position;
	}

	public void SetPosition(Vector3 position)
	{
		this.position = position;
	}

	public int Compare(NavigationMesh a, NavigationMesh b)
	{
		return (a.playerPosition - position).sqrMagnitude.CompareTo((b.playerPosition - position).sqrMagnitude);
	}
}

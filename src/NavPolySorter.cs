/*
 * Orders navigation polygons by the distance of their centre from a position, nearest first.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPolySorter : IComparer<NavigationPolygon>
{
	Vector3 position;

	public NavPolySorter(Vector3 position)
	{
		this.position = position;
	}

	public void SetPosition(Vector3 position)
	{
		this.position = position;
	}

	public int Compare(NavigationPolygon a, NavigationPolygon b)
	{
		return (a.playerPosition - position).sqrMagnitude.CompareTo((b.playerPosition - position).sqrMagnitude);
	}
}

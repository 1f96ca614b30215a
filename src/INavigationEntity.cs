/*
 * Something that moves on the navigation meshes: where it is, the mesh and polygon it stands on,
 * and the message that a polygon's blocking changed.
 */
using UnityEngine;

public interface INavigationEntity : IAStarTraveller
{
	GameObject owner { get; }
	Vector3 position { get; set; }
	NavigationMesh ownerMesh { get; set; }
	NavigationMesh currentMesh { get; set; }
	NavigationPolygon currentPolygon { get; set; }
	bool isActive { get; }
	bool forceOnMesh { get; }
	void OnNavMeshUpdated(NavigationPolygon polygon);
}

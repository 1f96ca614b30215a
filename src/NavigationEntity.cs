/*
 * A moving object on the navigation meshes: it registers with the mesh under it on Start, which
 * then keeps its current polygon each frame while it is active. A changed polygon is passed on to
 * the other components of the object (a NavigationPathing recomputes what it can reach).
 */
using UnityEngine;

public class NavigationEntity : MonoBehaviour, INavigationEntity
{
	public int travelLayer = 1;
	public bool keepOnMesh;

	NavigationMesh _currentMesh;
	NavigationMesh _ownerMesh;
	NavigationPolygon _currentPolygon;

	public GameObject owner { get { return gameObject; } }

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public NavigationMesh ownerMesh
	{
		get { return _ownerMesh; }
		set { _ownerMesh = value; }
	}

	public NavigationMesh currentMesh
	{
		get { return _currentMesh; }
		set { _currentMesh = value; }
	}

	public NavigationPolygon currentPolygon
	{
		get { return _currentPolygon; }
		set { _currentPolygon = value; }
	}

	public int travelLayers
	{
		get { return travelLayer; }
		set { travelLayer = value; }
	}

	public bool isActive { get { return enabled && gameObject.activeInHierarchy; } }

	public bool forceOnMesh { get { return keepOnMesh; } }

	void INavigationEntity.OnNavMeshUpdated(NavigationPolygon polygon)
	{
		gameObject.BroadcastMessage("OnNavMeshUpdated", polygon, SendMessageOptions.DontRequireReceiver);
	}

	protected void Start()
	{
		NavigationMesh.RegisterNavigationEntity(this);
	}

	protected void OnDestroy()
	{
		if (currentMesh != null)
			currentMesh.UnregisterNavigationEntity(this);
	}
}

/*
 * Lets a scene object act as a navigation entity. Start registers it with a mesh, and OnDestroy
 * unregisters it from its current mesh. Position reads and writes the transform, and the object is
 * never forced back onto a mesh.
 */
using UnityEngine;

public class NavigationPoint : MonoBehaviour, IAStarTraveller, INavigationEntity {
	private Transform _cachedTransform;
	private NavigationPolygon _currentPolygon;
	private NavigationMesh _currentMesh;
	private NavigationMesh _ownerMesh;
	private int _travelLayers;

	private bool _isActive;


	public string objectName {
		get {
			return name;
		}
	}

	public GameObject owner { 
		get {
			return gameObject;
		}
		// Assignments are ignored; the owner is always this GameObject.
		set {
		}
	}
	
	public NavigationPolygon currentPolygon {
		get {
			// A polygon whose owner mesh is gone or destroyed reads as null.
			if(_currentPolygon == null || _currentPolygon.owner == null) {
				return null;
			}
			return _currentPolygon;		
		}
		set {
			_currentPolygon = value;
		}
	}
	
	public NavigationMesh currentMesh {
		get {
			return _currentMesh;
		}
		set {
			_currentMesh = value;
		}
	}
	
	public NavigationMesh ownerMesh {
		get { 
			return _ownerMesh;
		}
		set {
			_ownerMesh = value;
		}
	}

	public Vector3 position {
		get {
			return connectedTransform.position;
		}
		set {
			connectedTransform.position = value;
		}
	}
	
	public int travelLayers {
		get {
			return _travelLayers;
		}
		set {
			_travelLayers = value;
		}
	}
	
	public bool forceOnMesh {
		get {
			return false;
		}
	}
	
	public bool isActive {
		get { 
			return _isActive; 
		}
		set {
			_isActive = value; 
		}
	}

	private Transform connectedTransform {
		get {
			// Caches the transform; the Unity null check also refreshes the cache after the object
			// is destroyed.
			if(!_cachedTransform || _cachedTransform == null) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	void INavigationEntity.OnNavMeshUpdated(NavigationPolygon polygon) {
		// Forwards the update to this object's components and children; having no receiver is not
		// an error.
		gameObject.BroadcastMessage("OnNavMeshUpdated", polygon, SendMessageOptions.DontRequireReceiver);
	}

	protected void Start ()
	{
		currentMesh = NavigationMesh.RegisterNavigationEntity (this);
	}

	private void OnDestroy () {
		if(currentMesh != null) {
			currentMesh.UnregisterNavigationEntity (this);
		}
	}

	private void OnDrawGizmosSelected ()
	{
		// Drawing errors are swallowed so the editor keeps running.
		try {	
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawArrowXZ (position, connectedTransform.forward, 1);
		} catch {
		
		}
	}

}

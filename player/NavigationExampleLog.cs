// The example scene's driver (host's part): logs the path the walker's NavigationPathing finds to the goal and a
// move clamped at the mesh edge, switches the gate on, logs the new path when the mesh changes, then walks the
// walker along its path, each step clamped by the mesh, while the range system wakes and sleeps the sleeper.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NavigationExampleLog : MonoBehaviour
{
	public NavigationPoint goal;
	public GameObject gate;
	public RangeSystem ranges;
	public RangeBase sleeper, activator;
	public float speed = 30;

	IEnumerator Start()
	{
		ranges.SubscribeActivator(activator);
		ranges.SubscribeSleeper(sleeper);
		yield return null;
		var walker = GetComponent<NavigationEntity>();
		LogPath();
		Vector3 move = new Vector3(-8, 0, 0);
		Debug.Log("Move " + move + " from " + walker.position + " clamped to " + walker.currentMesh.ClampMoveVector(walker, move, false));
		gate.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		var pathing = GetComponent<NavigationPathing>();
		while ((walker.position - goal.position).magnitude > 0.5f)
		{
			Vector3 step = Vector3.ClampMagnitude(pathing.GetTravelDirection(goal).Value, speed * Time.deltaTime);
			walker.position += walker.currentMesh.ClampMoveVector(walker, step, true);
			yield return null;
		}
		Debug.Log("Walker reached the goal at " + walker.position + " on " + walker.currentPolygon.name);
	}

	void OnNavMeshUpdated(NavigationPolygon polygon)
	{
		Debug.Log("Polygon " + polygon.name + " blocked (layers " + polygon.blockLayers + ")");
		LogPath();
	}

	void LogPath()
	{
		List<IAStarNode> path = GetComponent<NavigationPathing>().GetPath(GetComponent<NavigationEntity>(), goal);
		Debug.Log("Path from Walker to Goal: " + (path == null ? "none" : string.Join(" > ", path.Select(p => ((NavigationPolygon)p).owner.name + "." + ((NavigationPolygon)p).name))));
	}
}

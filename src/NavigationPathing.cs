using UnityEngine;
using System.Collections.Generic;

public class NavigationPathing : MonoBehaviour {
	public NavigationEntity navigationEntity;
	private Line currentLine;
	public int lookAheadAmount = 3;
	public float corneringMargin = 0.15f;

	private List<NavigationPolygon> _reachablePolygons;
	public List<NavigationPolygon> reachablePolygons {
		get {
			if(_reachablePolygons == null) {
				_reachablePolygons = GetReachablePolygons();
			}
			return _reachablePolygons;
		}
		private set {
			_reachablePolygons = value;
		}
	}

	public void OnNavMeshUpdated(NavigationPolygon changedPoly) {
		_reachablePolygons = GetReachablePolygons();
	}

	private List<NavigationPolygon> GetReachablePolygons() {
		if(navigationEntity.currentPolygon == null) {
			return null;
		}
		List<NavigationPolygon> reachables = new List<NavigationPolygon>();

		reachables.Add(navigationEntity.currentPolygon);
		reachables = GetReachableNeighbours(navigationEntity.currentPolygon, reachables);

		return reachables;
	}

	private List<NavigationPolygon> GetReachableNeighbours(NavigationPolygon currentPoly, List<NavigationPolygon> visited) {
		foreach(NavigationPolygon neighbour in currentPoly.neighbours) {
			if(neighbour.used && !visited.Contains(neighbour) && neighbour.IsAccessibleFor(navigationEntity)) {
				visited.Add(neighbour);
				GetReachableNeighbours(neighbour, visited);
			}
		}
		return visited;
	}

	public bool CanReach(INavigationEntity target) {
		return target != null && target.currentPolygon != null && CanReach(target.currentPolygon);
	}

	public bool CanReach(NavigationPolygon polygon) {
		return polygon != null && reachablePolygons != null && reachablePolygons.Contains(polygon);
	}

	public bool CanReach(Vector3 position) {
		return CanReach(NavigationMesh.FindPolygonForPoint(position));
	}

	public List<IAStarNode> GetPath(INavigationEntity traveller, INavigationEntity target) {
		return (traveller.currentPolygon != null && target.currentPolygon != null) ?
			AStar.GetPath(traveller.currentPolygon, target.currentPolygon, traveller) : 
			null;
	}

	public Line GetLine(List<IAStarNode> path, INavigationEntity traveller, INavigationEntity target) {
		if(path == null || traveller.currentPolygon == null || target.currentPolygon == null) {
			return null;
		}
		var tpos = traveller.position;
		currentLine = new Line(tpos, tpos);
		int last = path.Count - 1;

		int current = path.IndexOf(traveller.currentPolygon);
		// current can be -1 if the traveller polygon isn't part of the path (and may cause array out of bounds exception). Can happen thanks to forceOnMesh.
		current = Mathf.Clamp(current, 0, last);

		int lookAt = path.IndexOf(target.currentPolygon);
		if (lookAt < 0) {
			lookAt = last;
		}

		// here we should deal with the fact that the path could easily change because of dynamic polygon mesh structure.
		// didUpdateCount could be -1 or larger than 0 at this time if nav mesh or traveller changed polygons during this frame.
		
		if(lookAt - current > lookAheadAmount) {
			lookAt = Mathf.Min(current + lookAheadAmount, last);
		}

		return FindLine(path, current, lookAt, traveller, target);
	}
	
	public Vector3? GetTravelDirection (INavigationEntity target)
	{
		List<IAStarNode> path = GetPath(navigationEntity, target);
		DrawDebugPath(path);

		if(path == null) {
			return null;
		}

		Line l = GetLine(path, navigationEntity, target);
		DrawDebugLine(l);

		if(l == null) {
			return null;
		}
		return l.destination - l.origin;
	}
	
	protected Line FindLine(List<IAStarNode> path, int currentIndex, int lookAtIndex, INavigationEntity traveller, INavigationEntity target) {
		NavigationPolygon current = (NavigationPolygon)path[currentIndex];
		NavigationPolygon lastInPath = (NavigationPolygon)path[lookAtIndex];

		bool lastIsTargetNode = lastInPath == target.currentPolygon;

		if(lastInPath == current) {
			// we are at the end
			if(lastIsTargetNode) {
				currentLine.destination = target.position;
			} else {
				currentLine.destination = current.playerPosition;
			}
			return currentLine;
		}

		// step one, check if the desired polygon is close enough to stop checking
		if(lookAtIndex == currentIndex + 1) {
			return FindLastStep(current, lastInPath, traveller, target, lastIsTargetNode);
		}
		
		currentLine.destination = lastIsTargetNode ? target.position : lastInPath.playerPosition;

		// find the line that cuts through the predicted polygons in the path
		while(current != lastInPath) {
			PolygonEdge e = current.GetEdgeIntersect(currentLine, traveller);
			if(e == null || !e.polygon.IsAccessibleFor(traveller)) {
				return FindLine(path, currentIndex, lookAtIndex - 1, traveller, target);
			}
			current = e.polygon;
		}

		return currentLine;
	}

	private Line FindLastStep(NavigationPolygon cur, NavigationPolygon last, INavigationEntity traveller, INavigationEntity target, bool lastIsTargetNode) {
		// step one, check if the current polygon isn't 'further' away from the target polygon
		currentLine.destination = lastIsTargetNode ? target.position : last.playerPosition;
		PolygonEdge edge0 = cur.GetEdgeIntersect(currentLine, traveller);
		// this means we're already headed towards the final node
		// (could check for correct distance here... so we're not heading straight away, but turning around towards polygon node)
		if(edge0 != null && edge0.polygon == last) {
			return currentLine;
		}

		// step two, find the intersection of the shared edge from 'to' to 'from'
		PolygonEdge e = NavigationPolygon.GetNeighbourEdge(cur, last);

		Vector3 destPoint;
		float ep = e.GetEdgeIntersect(currentLine);
		ep = Mathf.Clamp(ep, corneringMargin, 1-corneringMargin);
		destPoint = e.from.position + (e.to.position - e.from.position) * ep;

		currentLine.destination = destPoint;
		return currentLine;
	}

	public Vector3? GetSecondBest (INavigationEntity target)
	{
		float maxDist = float.PositiveInfinity;
		NavigationPolygon closest = null;
		foreach(NavigationPolygon polygon in reachablePolygons ?? new List<NavigationPolygon>()) {
			if(polygon == target.currentPolygon) {
				return target.position;
			}
			float sqrDist = (polygon.playerPosition - target.position).sqrMagnitude;
			if(sqrDist < maxDist) {
				maxDist = sqrDist;
				closest = polygon;
			}
		}
		if(closest == null) {
			Debug.Log("Couldn't find a closest polygon for " + navigationEntity.gameObject.name + " to get to " + target.owner.name + "!");
			return null;
		}
		
		return closest.GetClosestPointOnEdges(target.position);
	}
	
	protected void DrawDebugPath(List<IAStarNode> path) {
		if(path != null) {
			for(int i = 1; i < path.Count; i++) {
				NavigationPolygon p0 = path[i-1] as NavigationPolygon;
				NavigationPolygon p1 = path[i] as NavigationPolygon;
				if(p0 != null && p1 != null) {
					Debug.DrawLine(p0.playerPosition, p1.playerPosition, Color.blue);
				}
			}
		}
	}

	protected void DrawDebugLine(Line line) {
		if(line != null) {
			Debug.DrawLine(line.origin, line.destination, Color.red);
		}
	}
}

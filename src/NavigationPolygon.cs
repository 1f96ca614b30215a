/*
 * Represents one polygon of a navigation mesh as a list of indices into its owner mesh's shared
 * edge list, and serves as a node for an A* search. Edges reach their vertices and their
 * neighbouring edges through the same owner, so adjacent polygons share geometry. The building
 * methods create edges, either as a square or as a quad extruded from an existing edge, and Weld
 * and Split reshape them. The parameterless Initialize then caches the center, bounding radius and
 * neighbour list. The queries (Contains, ClampMoveVector, the distance and intersection tests)
 * read those caches, so that Initialize must run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// A part of a navigation mesh. Handles interaction with nearby polygons
/// </summary>
[Serializable]
public class NavigationPolygon : IAStarNode
{
	/// <summary>
	/// Bit mask of travel layers this polygon blocks; zero blocks nothing.
	/// </summary>
	public int blockLayers;
	public NavigationMesh owner;
	/// <summary>
	/// Center in the owner's local space, set by the parameterless Initialize and turned back into
	/// world space by playerPosition.
	/// </summary>
	Vector3 _position;
	public float boundingRadius;
	/// <summary>
	/// Stays null until ConstructNeighbourArray runs from Initialize.
	/// </summary>
	List<IAStarNode> _neighbours;
	public string name = "unnamed";
	/// <summary>
	/// Indices into owner.edges in winding order; GetEdge(i) resolves the i-th entry.
	/// </summary>
	public List<int> privateEdges = new List<int>();
	public bool used = true;

	List<PolygonVertex> tempVtx = new List<PolygonVertex>();

	/// <summary>
	/// Returns the shared tempVtx list itself, so the next call overwrites what an earlier caller
	/// holds; the Contains checks make this quadratic in the edge count.
	/// </summary>
	public List<PolygonVertex> GetUniqueVertices()
	{
		tempVtx.Clear();
		for (int i = 0; i < privateEdges.Count; i++)
		{
			if (!tempVtx.Contains(GetEdge(i).from))
				tempVtx.Add(GetEdge(i).from);
			if (!tempVtx.Contains(GetEdge(i).to))
				tempVtx.Add(GetEdge(i).to);
		}
		return tempVtx;
	}

	/// <summary>
	/// Returns the proper position of the polygon's center.
	/// </summary>
	public Vector3 playerPosition
	{
		get
		{
			return owner.cachedTransform.TransformPoint(_position);
		}
	}

	/// <summary>
	/// Returns the editor tool's correct center of the polygon's center.
	/// </summary>
	public Vector3 editorPosition
	{
		get
		{
			if (GetEdge(0) == null)
				return Vector3.zero;

			// Each corner ends one edge and starts the next, so it is summed twice and dividing by
			// twice the edge count gives the plain corner average; a square with corners at
			// (±5,0,±5) averages to (0,0,0).
			Vector3 pos = Vector3.zero;
			for (int i = 0; i < privateEdges.Count; i++)
			{
				pos += GetEdge(i).from.position;
				pos += GetEdge(i).to.position;
			}
			return pos / (privateEdges.Count * 2);
		}
	}

	/// <summary>
	/// True as soon as any edge has a neighbour edge.
	/// </summary>
	public bool connected
	{
		get
		{
			for (int i = 0; i < privateEdges.Count; i++)
			{
				if (GetEdge(i).connected)
					return true;
			}
			return false;
		}
	}

	public PolygonEdge GetEdge(int index)
	{
		if (privateEdges[index] >= owner.edges.Count)
		{
			Debug.Log("Incorrect index in: " + name + " " + owner.transform.parent.name, owner.gameObject);
		}

		return owner.edges[privateEdges[index]];
	}

	public List<IAStarNode> neighbours
	{
		get
		{
			return this._neighbours;
		}
	}

	/// <summary>
	/// Returns if a NavigationEntity of the given travelLayers can pass through this polygon.
	/// </summary>
	public bool IsAccessibleFor(IAStarTraveller traveller)
	{
		return IsAccessibleFor(traveller.travelLayers);
	}

	/// <summary>
	/// Returns if a NavigationEntity of the given travelLayers can pass through this polygon.
	/// </summary>
	public bool IsAccessibleFor(int travelLayer)
	{
		// Blocked when any bit is shared: with blockLayers 0b0101, layer 0b0010 gives 0 and may
		// pass, but layer 0b0100 gives 0b0100 and is blocked.
		return ((this.blockLayers & travelLayer) == 0);
	}

	/// <summary>
	/// Step cost through this polygon: from the midpoint of the edge shared with 'from' to the
	/// midpoint of the edge shared with 'to'.
	/// </summary>
	public float DistanceTo(IAStarNode to, IAStarNode from, IAStarTraveller traveller)
	{
		PolygonEdge entry = null;
		PolygonEdge goal = null;

		for (int i = 0; i < this.privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);
			if (!edge.connected) continue;
				// entry and goal hold the neighbour-side edges, whose endpoints match this
				// polygon's after a weld.
				if (entry == null && from != null)
					if (ReferenceEquals(edge.neighbour.polygon, from))
						entry = edge.neighbour;
				if (goal == null)
					if (ReferenceEquals(edge.neighbour.polygon, to))
						goal = edge.neighbour;
		}

		Vector3 fromPos;
		// With no predecessor, as at the start node, the cost is measured from the polygon's
		// center.
		if (entry == null)
			fromPos = playerPosition;
		else
			fromPos = (entry.from.position + entry.to.position) * 0.5f;
		
		// When 'to' is not adjacent, the infinite cost keeps the search off this step.
		if (goal == null)
			return Mathf.Infinity;

		Vector3 gPos = (goal.from.position + goal.to.position) * 0.5f;
		
		return Vector3.Distance(fromPos, gPos);
	}

	public float EstimatedDistanceTo(IAStarNode goal)
	{
		// The straight line between world-space centers serves as the heuristic; goal must be a
		// NavigationPolygon or the cast throws.
		return Vector3.Distance(((NavigationPolygon)goal).playerPosition, this.playerPosition);
	}

	void InitializeEdges(Vector3 pos)
	{
		// Builds a 10 by 10 square around pos with corners at ±5 on x and z, in the order (+x,+z),
		// (+x,-z), (-x,-z), (-x,+z).
		InitializeEdges(
			pos + (Vector3.right + Vector3.forward) * 5,
			pos + (Vector3.right - Vector3.forward) * 5,
			pos + (-Vector3.right - Vector3.forward) * 5,
			pos + (-Vector3.right + Vector3.forward) * 5
			);
	}

	/// <summary>
	/// Creates four new vertices and the closed ring of edges a→b→c→d→a, replacing any earlier edge
	/// list.
	/// </summary>
	void InitializeEdges(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		privateEdges.Clear();
		int av = owner.CreateVertex(a);
		int bv = owner.CreateVertex(b);
		int cv = owner.CreateVertex(c);
		int dv = owner.CreateVertex(d);

		privateEdges.Add(owner.CreateEdge(this, av, bv));
		privateEdges.Add(owner.CreateEdge(this, bv, cv));
		privateEdges.Add(owner.CreateEdge(this, cv, dv));
		privateEdges.Add(owner.CreateEdge(this, dv, av));

	}

	public void Initialize(NavigationMesh master, Vector3 pos)
	{
		this.owner = master;
		InitializeEdges(pos);
	}

	/// <summary>
	/// Builds a quad on the far side of edge e: its first edge runs from e.to to e.from, and the
	/// other two corners lie 10 units out from e's endpoints, pointing away from the neighbour's
	/// center through the reflected point.
	/// </summary>
	public void Initialize(NavigationMesh master, NavigationPolygon neighbour, PolygonEdge e)
	{
		this.owner = master;
		Vector3 origin = (e.from.position - neighbour.editorPosition);
		Vector3 dir = (e.to.position - e.from.position).normalized;
		Vector3 reflect = e.from.position + Vector3.Reflect(origin, dir);
		
		// The reversed endpoint order makes edge 0 run opposite to e, which is the pairing
		// CheckWeld expects.
		InitializeEdges(e.to.position, e.from.position,
					e.from.position + (reflect - neighbour.editorPosition).normalized * 10f,
					e.to.position + (reflect - neighbour.editorPosition).normalized * 10f);

		// Edge 0 has new vertices at e's positions; Weld replaces them with e's own vertices.
		Weld(GetEdge(0), e);
	}

	/// <summary>
	/// Returns if the weld attempt is possible.
	/// </summary>
	public static bool CheckWeld(PolygonEdge aEdge, PolygonEdge bEdge)
	{
		// Welded edges run in opposite directions, so a.from must be able to move onto b.to and
		// a.to onto b.from without breaking any polygon's vertex check.
		return (aEdge.from.Validate(bEdge.to.position) && aEdge.to.Validate(bEdge.from.position));
	}
	/// <summary>
	/// Connects two NavigationPolygons by their PolygonEdges, checking for connection compatibility by using CheckWeld.
	/// </summary>
	public static void Weld(PolygonEdge aEdge, PolygonEdge bEdge)
	{
		// The check comes before any change, so a failed weld leaves both edges as they were.
		if (!CheckWeld(aEdge, bEdge))
			throw (new Exception("Weld would create broken mesh! Weld cancelled"));

		PolygonEdge.Connect(aEdge, bEdge);
		
		// Across meshes, vertices cannot be shared, so a's vertices are moved onto b's positions
		// and each pair records the other as an external connection in both directions.
		if (aEdge.owner != bEdge.owner)
		{
			aEdge.from.position = bEdge.to.position;
			aEdge.to.position = bEdge.from.position;
			
			aEdge.from.AddConnection(new ExternalConnection(bEdge.to, bEdge.owner));
			aEdge.to.AddConnection(new ExternalConnection(bEdge.from, bEdge.owner));
			
			bEdge.from.AddConnection(new ExternalConnection(aEdge.to, aEdge.owner));
			bEdge.to.AddConnection(new ExternalConnection(aEdge.from, aEdge.owner));

			return;
		}
		
		// Within one mesh, a's vertices are merged into b's: with a = (10,11) and b = (4,3), every
		// used edge that refers to 10 now refers to 3 and every one that refers to 11 now refers
		// to 4, so a becomes (3,4).
		int a1 = aEdge.vertexIndices[0];
		int a2 = aEdge.vertexIndices[1];

		
		for (int i = 0; i < aEdge.owner.edges.Count; i++)
		{
			PolygonEdge edge = aEdge.owner.edges[i];
			if (!edge.used) 
				continue;
			if (edge.vertexIndices[0] == a1)
				edge.vertexIndices[0] = bEdge.vertexIndices[1];
			if (edge.vertexIndices[0] == a2)
				edge.vertexIndices[0] = bEdge.vertexIndices[0];
			if (edge.vertexIndices[1] == a1)
				edge.vertexIndices[1] = bEdge.vertexIndices[1];
			if (edge.vertexIndices[1] == a2)
				edge.vertexIndices[1] = bEdge.vertexIndices[0];
		}
		aEdge.owner.UpdateUsedVertices();
	}

	/// <summary>
	/// Either edge may be null; only the non-null ones lose their neighbour link.
	/// </summary>
	public static void Unweld(PolygonEdge aEdge, PolygonEdge bEdge)
	{
		if (aEdge != null)
			aEdge.neighbour = null;
		if (bEdge != null)
			bEdge.neighbour = null;

		if (aEdge != null && bEdge != null)
		{
			// Both links are already cleared at this point, so the same-mesh exception comes after
			// the edges have been unlinked.
			if (aEdge.owner != bEdge.owner)
			{
				PolygonVertex.Disconnect(aEdge.from, bEdge.to);
				PolygonVertex.Disconnect(bEdge.from, aEdge.to);
			}
			else
			{
				throw (new Exception("can only unweld separate nav meshes"));
			}
		}
	}

	/// <summary>
	/// Splits NavigationPolygon p's edge e and inserts its new edge into the edge array.
	/// </summary>
	public void Split(PolygonEdge e)
	{
		// Splits e at its midpoint: for an edge v3→v7, a new edge v3→m is inserted just before e
		// in the ring, and e becomes m→v7, so the winding order holds.
		int newIndex = owner.CreateVertex((e.to.position + e.from.position) / 2);
		int newEdge = owner.CreateEdge(this, e.vertexIndices[0], newIndex);
		
		for (int i = 0; i < privateEdges.Count; i++)
		{
			if (GetEdge(i) == e)
			{
				privateEdges.Insert(i, newEdge);
				break;
			}	
		}
		e.SetIndices(newIndex, e.vertexIndices[1]);
	}

	public void CleanUp()
	{
	}

	public void Initialize()
	{
		// _position must be set first because CalculateBoundingSphere reads playerPosition.
		_position = owner.cachedTransform.InverseTransformPoint(editorPosition);
		CalculateBoundingSphere();
		ConstructNeighbourArray();
	}

	void CalculateBoundingSphere()
	{
		// Largest distance from the center to any edge endpoint; Contains uses it as a quick
		// rejection radius.
		boundingRadius = 0;
		
		for (int i = 0; i < privateEdges.Count; i++)
		{
			boundingRadius = Mathf.Max(boundingRadius, (playerPosition - GetEdge(i).from.position).magnitude);
			boundingRadius = Mathf.Max(boundingRadius, (playerPosition - GetEdge(i).to.position).magnitude);
		}
	}

	public void AddPointsToBoundingBox(ref Bounds bounds)
	{
		// Grows the caller's Bounds in place through the ref parameter.
		for (int i = 0; i < privateEdges.Count; i++)
		{
			bounds.Encapsulate(GetEdge(i).from.position);
			bounds.Encapsulate(GetEdge(i).to.position);
		}
	}

	void ConstructNeighbourArray()
	{
		_neighbours = new List<IAStarNode>();
		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge e = GetEdge(i);
			// Adds one entry per connected edge, so a polygon bordering this one along two edges
			// appears twice.
			if (e.connected && e.polygon != null && e.neighbour.polygon != null)
				_neighbours.Add(e.neighbour.polygon);
		}
	}

	/// <summary>
	/// Returns the closest point in world coordinates on this NavigationPolygon.
	/// </summary>
	public Vector3 GetClosestPointOnEdges(Vector3 position)
	{
		// The center is the first candidate, so a point closer to the center than to any edge gets
		// the center back.
		Vector3 closestPos = playerPosition;
		float sqrMag = (position - closestPos).sqrMagnitude;

		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);

			Vector3 closest = edge.ClosestPointOnEdge(position);
			float tmpSqrMag = (position - closest).sqrMagnitude;
			if (tmpSqrMag < sqrMag)
			{
				sqrMag = tmpSqrMag;
				closestPos = closest;

			}
		}
		Vector3 diff = playerPosition - closestPos;
		// Pulls the result toward the center by edgeOffset unless it already lies within about
		// 0.03 units of the center, where the direction would be unreliable.
		if (diff.sqrMagnitude > 0.001f)
			closestPos += diff.normalized * owner.edgeOffset;

		return closestPos;
	}

	void DrawOuterEdge(PolygonEdge closestEdge, Vector3 closestPoint)
	{
		Color col = Color.white;

		Vector3 normal = Vector3.Cross(closestEdge.from.position - closestEdge.to.position, Vector3.up);
		UnityEngine.Debug.DrawLine(closestEdge.from.position, closestEdge.to.position, col);
		UnityEngine.Debug.DrawLine(closestPoint, closestPoint + normal);
	}

	public bool Contains(Vector3 point)
	{
		Vector3 p = playerPosition;
		// Compares on the XZ plane by moving the point to the center's height.
		point.y = p.y;
		if ((p - point).sqrMagnitude > boundingRadius * boundingRadius)
		{
			return false;
		}
		bool inside = true;
		for (int i = 0; i < privateEdges.Count; i++)
		{
			// The point is inside only if every edge's CheckPoint accepts it; once one fails, &&
			// skips the rest.
			inside = inside && GetEdge(i).CheckPoint(point);
		}
		return inside;
	}

	/// <summary>
	/// Clamps an entity's movement vector to fit this polygon.
	/// </summary>
	public Vector3 ClampMoveVector(Vector3 from, Vector3 moveVector, INavigationEntity navigator, bool slide)
	{
		// The test segment reaches from one moveVector behind 'from' to one moveVector ahead, and
		// the result is a displacement relative to 'from'.
		Vector2 lineStart = Math.ToYPlane(from - moveVector);
		Vector2 lineEnd = Math.ToYPlane(from + moveVector);

		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);
			Vector2 edgeStart = Math.ToYPlane(edge.from.position);
			Vector2 edgeEnd = Math.ToYPlane(edge.to.position);
			float t;
			t = LineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
			float t2 = InverseLineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);

			// Both parameters must lie in [0,1] for the segments to cross; parallel lines divide
			// by zero, and the infinite or NaN results fail these comparisons.
			if (t >= 0 && t <= 1 && t2 >= 0 && t2 <= 1)
			{
				// Unconnected edges and edges into polygons the navigator cannot enter act as
				// walls.
				if (!edge.connected || !edge.neighbour.polygon.IsAccessibleFor(navigator))
				{
					Vector3 hitLocation = edge.from.position + (edge.to.position - edge.from.position) * t;
					// The hit point is pulled back along the move direction by edgeOffset so the
					// entity stops short of the wall.
					hitLocation = hitLocation - moveVector.normalized * owner.edgeOffset;
					Vector3 output = from + moveVector - hitLocation;
					if(slide)
					{
						// When sliding, the part of the move beyond the wall is projected onto the
						// edge, and the clamp recurses from the hit point if that slide leaves the
						// polygon.
						output = Vector3.Project(output, edge.direction);
						Vector3 pos = (hitLocation + output);
						if (!Contains(pos))
							return hitLocation + ClampMoveVector(hitLocation, output, navigator, slide) - from;
						else
							return pos - from;
					}
					return hitLocation - from;
				}
				else
				{
					// A passable edge hands the same move to the neighbouring polygon, which
					// clamps it against its own edges.
					return edge.neighbour.polygon.ClampMoveVector(from, moveVector, navigator, slide);
				}

			}
		}
		return moveVector;
	}

	/// <summary>
	/// Returns -1 if the second line turns clockwise from the first, otherwise returns t on line p1 for intersection point.
	/// </summary>
	public static float LineIntersect2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		// Both points are widened to Vector3 with z = 0, so cross.z is the 2D cross product;
		// crossings with a negative sign return -1 and fail the caller's range test.
		Vector3 cross = Vector3.Cross(p2 - p1, p4 - p3);
		if (cross.z < 0)
			return -1;
		
		Vector2 p = p4 - p3;

		// For p1=(0,0), p2=(2,0), p3=(1,-1), p4=(1,1): cross.z = 4, p = (0,2), the numerator is 2
		// and the denominator 4, giving t = 0.5 at (1,0).
		return (p.x * (p1.y - p3.y) - p.y * (p1.x - p3.x)) / (p.y * (p2.x - p1.x) - p.x * (p2.y - p1.y));
	}

	/// <summary>
	/// Returns -1 if the second line turns clockwise from the first, otherwise returns t on line p3 for intersection point.
	/// </summary>
	static float InverseLineIntersect2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		Vector3 cross = Vector3.Cross(p2 - p1, p4 - p3);
		if (cross.z < 0)
			return -1;
	
		// Same crossing measured along p3→p4; for the example above it gives (2·1 − 0)/(4) = 0.5.
		return ((p2.x - p1.x) * (p1.y - p3.y) - (p2.y - p1.y) * (p1.x - p3.x)) /
(           (p4.y - p3.y) * (p2.x - p1.x) - (p4.x - p3.x) * (p2.y - p1.y));

	}

	/// <summary>
	/// Return true if given Line intersects the internal boundaries. 
	/// If a intersection between this polygon and others are found, the closest hit point is put in 'point'.
	/// </summary>
	public bool GetIntersectPoint(Line l, out Vector3 point)
	{
		Vector2 lineStart = Math.ToYPlane(l.origin);
		Vector2 lineEnd = Math.ToYPlane(l.destination);

		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);
			Vector2 edgeStart = Math.ToYPlane(edge.from.position);
			Vector2 edgeEnd = Math.ToYPlane(edge.to.position);
			float t = LineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
			float t2 = InverseLineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
			if (t >= 0 && t <= 1 && t2 >= 0 && t2 <= 1)
			{
				// Uses t2, the parameter along the line, and returns at the first edge in edge
				// order that passes the test.
				point = l.origin + (l.destination - l.origin) * t2;
				return true;
			}	
		}

		point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// Return PolygonEdge if given Line intersects the boundaries. 
	/// If a intersection between this polygon and others are found, the closest hit Edge is returned.
	/// </summary>
	public PolygonEdge GetEdgeIntersect(Line l, INavigationEntity navigator)
	{
		Vector2 lineStart = Math.ToYPlane(l.origin);
		Vector2 lineEnd = Math.ToYPlane(l.destination);

		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);
			Vector2 edgeStart = Math.ToYPlane(edge.from.position);
			Vector2 edgeEnd = Math.ToYPlane(edge.to.position);
			float t = LineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
			float t2 = InverseLineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
			if (t >= 0 && t <= 1 && t2 >= 0 && t2 <= 1)
			{
				// Returns the neighbour-side edge, or null when the crossed edge is a wall for
				// this navigator.
				if (edge.neighbour == null || !edge.neighbour.polygon.IsAccessibleFor(navigator))
					return null;

				return edge.neighbour;
			}
		}
		return null;
	}

	/// <summary>
	/// Drawes this polygon's edges with given color.
	/// </summary>
	public void DrawEdges(Color color)
	{
		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge edge = GetEdge(i);
			UnityEngine.Debug.DrawLine(edge.from.position, edge.to.position, color);
		}
	}

	/// <summary>
	/// Draws the custom icon.
	/// </summary>
	public void DrawGizmos()
	{
		if (blockLayers != 0)
			Gizmos.DrawIcon(editorPosition, "travelLayer_" + blockLayers + ".png");
	}

    /// <summary>
    /// Gets the PolygonEdge that connects two polygons (if any)
    /// </summary>
    public static PolygonEdge GetNeighbourEdge(NavigationPolygon a, NavigationPolygon b)
	{
		// Relies on the neighbour list built by Initialize and returns a's edge, not b's.
		if (a.neighbours.Contains(b))
		{
			for (int i = 0; i < a.privateEdges.Count; i++)
			{
				PolygonEdge e = a.GetEdge(i);
				if (e.neighbour != null && e.neighbour.polygon == b)
					return e;
			}
		}
		return null;
	}

	public override string ToString()
	{
		string returnString = "edges: " + privateEdges.Count + ":\n";
		for (int i = 0; i < privateEdges.Count; i++)
		{
			PolygonEdge e = GetEdge(i);
			returnString += e.ToString();
		}
		return returnString;
	}
}

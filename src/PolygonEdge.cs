using System;
using UnityEngine;

/// <summary>
/// An edge between two PolygonVertices in a NavigationPolygon.
/// </summary>
[Serializable]
public class PolygonEdge
{
	public int[] vertexIndices;
	public NavigationMesh owner;

	public NavigationMesh _neighbourOwner;
	public bool used = true;
	public int _neighbour = -1;
	public int _polygon = -1;

	public PolygonEdge(NavigationMesh o, NavigationPolygon p,int a, int b)
	{
			owner = o;
			polygon = p;
			vertexIndices = new int[2];
			neighbour = null;
			SetIndices(a, b);
	}
	/// <summary>
	/// Returns the other edge's owner.
	/// </summary>
	public NavigationMesh neighbourOwner
	{
		get
		{
			if (_neighbourOwner)
				return _neighbourOwner;

			neighbour = null;
			return null;
		}
		set
		{
			_neighbourOwner = value;
		}
	}
	/// <summary>
	/// Returns the PolygonEdge this edge is connected to (null if unconnected).
	/// </summary>
	public PolygonEdge neighbour
	{
		get
		{
			if (_neighbour >= 0 && this.neighbourOwner != null &&
				neighbourOwner.edges.Count > _neighbour)
				return this.neighbourOwner.edges[_neighbour];
			return null;
		}

		set
		{
			if(value == null)
			{
				_neighbour = -1;
				neighbourOwner = null;
			}
			else
			{
				neighbourOwner = value.owner;
				_neighbour = this.neighbourOwner.edges.IndexOf(value);
			}
		}
	}
	/// <summary>
	/// Returns the NavigationPolygon that this edge is connected to.
	/// </summary>
	public NavigationPolygon polygon
	{
		get
		{
			if(_polygon >= 0 && this.owner != null && _polygon < owner.polygons.Count)
				return owner.polygons[_polygon];

			return null;
		}
		set
		{
			if (value == null)
				_polygon = -1;
			else
				_polygon = owner.polygons.IndexOf(value);
		}
	}
	/// <summary>
	/// Returns if this edges neighbour belongs to a different NavigationMesh.
	/// </summary>
	public bool meshSwitch
	{
		get 
		{
			return _neighbour >= 0 &&
				neighbourOwner != null && owner != neighbourOwner;
		}
	}
	/// <summary>
	/// Returns if this edge is connected to another PolygonEdge ( or PolygonEdge.neighbour != null)
	/// </summary>
	public bool connected
	{
		get
		{
			return this.neighbour != null;
		}
	}
	/// <summary>
	/// Returns the PolygonVertex this edge starts from.
	/// </summary>
	public PolygonVertex from
	{
		get
		{
			return owner.vertices[vertexIndices[0]];
		}
	}
	/// <summary>
	/// Returns the PolygonVertex this edge ends in.
	/// </summary>
	public PolygonVertex to
	{
		get
		{
			return owner.vertices[vertexIndices[1]];
		}
	}
	/// <summary>
	/// Returns the edge's direction.
	/// </summary>
	public Vector3 direction
	{
		get
		{
			return to.position - from.position;
		}
	}

	/// <summary>
	/// Checks a point for "inverting" the polygon with this edge
	/// </summary>
	public bool CheckPoint(Vector3 point)
	{
		Vector3 end = to.position;
		Vector3 start = from.position;
		return Vector3.Cross(point - start, end - start).y <= 0;
	}

	/// <summary>
	/// Finds an unconnected edge of any NavigationMesh that lines up with this edge.
	/// </summary>
	public PolygonEdge DoConnectionCheck()
	{
		if (connected)
			return null;

		UnityEngine.Object[] meshes = UnityEngine.Object.FindObjectsOfType(typeof(NavigationMesh));

		foreach (NavigationMesh mesh in meshes)
		{
			foreach (PolygonEdge curr in mesh.edges)
			{
				if (curr.polygon == this.polygon || !curr.used || curr.connected)
					continue;

				Vector3 d1 = (to.position - from.position);
				Vector3 d2 = (curr.to.position - curr.from.position);

				float cosAngle = Mathf.Abs(Vector3.Dot(d1.normalized, d2.normalized));
				if (cosAngle < 0.9f)
					continue;
				
				float t;
				Vector3 p1 = Line.ClosestPointOnLineSegment(from.position, curr.from.position, curr.to.position, out t) - from.position;
				float dist1 = p1.sqrMagnitude;
				
				Vector3 p2 = Line.ClosestPointOnLineSegment(to.position, curr.from.position, curr.to.position, out t) - to.position;
				float dist2 = p2.sqrMagnitude;
				
				Vector3 p4 = Line.ClosestPointOnLineSegment(curr.from.position, from.position, to.position, out t) - curr.from.position;
				float dist4 = p4.sqrMagnitude;
				
				Vector3 p5 = Line.ClosestPointOnLineSegment(curr.to.position, from.position, to.position, out t) - curr.to.position;
				float dist5 = p5.sqrMagnitude;

				float min = Mathf.Min(dist1, dist2, dist4, dist5);

				if (min < 1)
				{
					return curr;
				}
			}
		}
		
		return null;
	}

	public void SetIndices(int a, int b)
	{
		vertexIndices[0] = a;
		vertexIndices[1] = b;
	}

	public Vector3 ClosestPointOnEdge(Vector3 pos)
	{
		Line line = new Line(from.position, to.position);
		float t;
		return line.ClosestPointOnCurve(pos, 1, out t);
	}

	public void CopyIndices(PolygonEdge p)
	{
		SetIndices(p.vertexIndices[1], p.vertexIndices[0]);
	}

    /// <summary>
    /// Connect a to b, set edges to respective neighbours.
    /// </summary>
    public static void Connect(PolygonEdge a, PolygonEdge b)
	{
		a.neighbour = b;
		b.neighbour = a;
	}
    /// <summary>
    /// Check if a and b share at least one vertex.
    /// </summary>
    public static bool Connecting(PolygonEdge a, PolygonEdge b)
	{
		return a.from == b.from || a.from == b.to || a.to == b.from || a.to == b.to;
	}
	/// <summary>
	/// Sets out PolygonVertices and Vector3s for the common vertex, and the wings of a and b.
	/// </summary>
	public static void FindAnglePoints(PolygonEdge a, PolygonEdge b,
		out Vector3 angle,
		out Vector3 extreme1, out Vector3 extreme2)
	{
		PolygonVertex anglePoint;
		PolygonVertex extremePoint1;
		PolygonVertex extremePoint2;
		FindAnglePoints(a, b,
				out anglePoint,
				out extremePoint1, out extremePoint2);
		angle = anglePoint.position;
		extreme1 = extremePoint1.position;
		extreme2 = extremePoint2.position;
	}

	/// <summary>
	/// Finds the common vertex, and the wings of a and b
	/// </summary>
	public static void FindAnglePoints(PolygonEdge a, PolygonEdge b,
		out PolygonVertex angle,
		out PolygonVertex extreme1, out PolygonVertex extreme2)
	{
		if (a.from == b.from)
		{
			angle = a.from;
			extreme1 = a.to;
			extreme2 = b.to;
			return;
		}
		else if (a.from == b.to)
		{
			angle = a.from;
			extreme1 = b.from;
			extreme2 = a.to;
			return;
		}
		else if (a.to == b.from)
		{
			angle = a.to;
			extreme1 = a.from;
			extreme2 = b.to;
			return;
		}
		else if (a.to == b.to)
		{
			angle = a.to;
			extreme1 = a.from;
			extreme2 = b.from;
			return;
		}
		throw (new Exception("Trying to find angle points on unconnected edges!"));
	}

    /// <summary>
    /// returns a t 0 - 1 for intersection point
    /// </summary>
    public float GetEdgeIntersect(Line l)
    {
        Vector2 edgeStart = Math.ToYPlane(this.from.position);
        Vector2 edgeEnd = Math.ToYPlane(this.to.position);
        Vector2 lineStart = Math.ToYPlane(l.origin);
        Vector2 lineEnd = Math.ToYPlane(l.destination);
        return NavigationPolygon.LineIntersect2D(edgeStart, edgeEnd, lineStart, lineEnd);
    }
}

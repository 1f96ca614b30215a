/*
 * Stores mesh vertices and their links to vertices of other meshes. A PolygonVertex keeps its
 * position in the owning mesh's local space and converts it through that mesh's transform, so
 * moving the mesh moves its vertices. An ExternalConnection names a vertex by its index in another
 * mesh's vertex list. The removal methods collect entries into a reused scratch list first,
 * because removing from a list during foreach throws. Validate is the vertex check that weld
 * attempts ask before moving a vertex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A connection to another PolygonVertex in a different mesh.
/// </summary>
[Serializable]
public class ExternalConnection
{
	public NavigationMesh owner;
	/// <summary>
	/// Slot in owner.vertices, fixed at construction.
	/// </summary>
	public int index;

	public ExternalConnection(PolygonVertex v, NavigationMesh o)
	{
		index = o.vertices.IndexOf(v);
		owner = o;
	}

	public PolygonVertex point
	{
		get
		{
			// Gives null when the slot lies past the end of the list.
			return index >= owner.vertices.Count ? null : owner.vertices[index];
		}
	}
}
/// <summary>
/// PolygonVertex, translation of a vertex in NavigationMesh space to world space.
/// </summary>
[Serializable]
public class PolygonVertex
{
	public Vector3 privatePosition;
	public NavigationMesh owner;
	public List<ExternalConnection> outsideConnectionList = new List<ExternalConnection>();
	public bool used = true;

	public PolygonVertex(NavigationMesh master, Vector3 pos)
	{
		this.owner = master;
		position = pos;
	}

	List<ExternalConnection> _del;

	/// <summary>
	/// Returns the same cleared list on every call, so a second fetch empties a list a caller is
	/// still holding.
	/// </summary>
	List<ExternalConnection> clearDel
	{
		get
		{
			if (_del == null)
				_del = new List<ExternalConnection>();
			else
				_del.Clear();
			return _del;
		}
	}


	public void AddConnection(ExternalConnection c)
	{
		outsideConnectionList.Add(c);
	}

	public List<ExternalConnection> filteredConnections
	{
		get
		{
			List<ExternalConnection> del = clearDel;
			foreach (ExternalConnection con in outsideConnectionList)
			{
				// Unity's object test reads false for a destroyed or missing mesh, and those
				// entries are dropped before the live list is returned.
				if (con.owner)
					continue;
				del.Add(con);
			}
			foreach (ExternalConnection e in del)
				outsideConnectionList.Remove(e);

			return outsideConnectionList;
		}


	}

	public Vector3 position
	{
		get
		{
			return owner.cachedTransform.TransformPoint(privatePosition);
		}
		set
		{
			privatePosition = owner.cachedTransform.InverseTransformPoint(value);
		}
	}

	/// <summary>
	/// Returns the relative x axis direction in world space.
	/// </summary>
	public Vector3 xAxis
	{
		get
		{
			return Vector3.right;
		}
	}

	/// <summary>
	/// Returns the relative z axis direction in world space.
	/// </summary>
	public Vector3 zAxis
	{
		get
		{
			return Vector3.forward;
		}
	}


	public PolygonVertex Clone()
	{
		return (PolygonVertex)this.MemberwiseClone();
	}
	public override string ToString()
	{
		return position.ToString() + "\n";
	}

	public void Remove(PolygonVertex a)
	{
		List<ExternalConnection> del = clearDel;
		foreach (ExternalConnection c in outsideConnectionList)
		{
			// Also drops connections whose mesh is gone.
			if (c.owner == null || c.point == a)
				del.Add(c);
		}

		foreach (ExternalConnection e in del)
			outsideConnectionList.Remove(e);
	}

	/// <summary>
	/// Remove broken connections
	/// </summary>
	public void FixState()
	{
		List<ExternalConnection> del = clearDel;

		foreach (ExternalConnection c in outsideConnectionList)
		{
			if (c.owner == null)
				del.Add(c);
		}


		foreach (ExternalConnection e in del)
			outsideConnectionList.Remove(e);


		// The second pass drops one-sided links: a connection stays only if the other vertex lists
		// this one in return.
		del = clearDel;

		foreach (ExternalConnection c in outsideConnectionList)
		{
			bool found = false;
			foreach (ExternalConnection cn in c.point.outsideConnectionList)
			{
				if (cn.point == this)
					found = true;
			}
			if (!found)
				del.Add(c);
		}

		foreach (ExternalConnection e in del)
			outsideConnectionList.Remove(e);

	}

	/// <summary>
	/// Disconnect two PolygonVertices from each other.
	/// </summary>
	public static void Disconnect(PolygonVertex a, PolygonVertex b)
	{
		a.Remove(b);
		b.Remove(a);
	}
	public void Clean()
	{
		// Each partner forgets this vertex before this side clears its own list.
		foreach (ExternalConnection c in outsideConnectionList)
			c.point.Remove(this);

		outsideConnectionList.Clear();
	}

	/// <summary>
	/// Check the state of this vertex after change to position in world space.
	/// Note, does not check all possible vertices for changes.
	/// </summary>
	public bool Validate(Vector3 position)
	{
		// Tests a candidate position: every polygon that uses this vertex is checked with this
		// vertex's position replaced by the candidate.
		bool pass = true;
		foreach (PolygonEdge edge in owner.edges)
		{
			if (!edge.used)
				continue;

			if (edge.from == this || edge.to == this)
			{
				NavigationPolygon p = edge.polygon;
				if (!p.used)
					continue;
				// Each pair of used edges that share a vertex forms one corner.
				for (int i = 0; i < p.privateEdges.Count - 1; i++)
				{
					for (int i2 = i + 1; i2 < p.privateEdges.Count; i2++)
					{
						PolygonEdge e = p.GetEdge(i);
						PolygonEdge e2 = p.GetEdge(i2);

						if (e.used && e2.used && PolygonEdge.Connecting(e, e2))
						{
							Vector3 p_v2;
							Vector3 p_v0;
							Vector3 p_v1;

							PolygonVertex v2;
							PolygonVertex v0;
							PolygonVertex v1;

							PolygonEdge.FindAnglePoints(e, e2,
								out v2,
								out v0, out v1);
							if (v2 == this || v0 == this || v1 == this)
							{
								p_v0 = v0 == this ? position : v0.position;
								p_v2 = v2 == this ? position : v2.position;
								p_v1 = v1 == this ? position : v1.position;
								Vector3 v = p_v0 - p_v2;
								Vector3 w = p_v1 - p_v2;
								// Every corner that involves this vertex must keep a non-positive
								// signed angle, or the whole check fails.
								pass = pass && Math.SignedAngle(v, w) <= 0;
							}
						}
					}
				}
			}
		}
		return pass;
	}

}

/*
 * Keeps a navigable surface made of polygons, edges and vertices, and answers point, distance and
 * connectivity queries against it. The three lists are never shrunk by removal: removed items are
 * flagged unused, and the Create methods reuse those slots, so indices stay stable. A static
 * registry of meshes is filled by Awake through Subscribe and emptied by OnDestroy, which lets
 * static queries search every mesh. Entities register to get an owner mesh and current polygon.
 * During play, Update relocates each active entity, and ClampMoveVector keeps moves inside the
 * current polygon. The static allEntities list is created only in play-mode Awake, so a mesh must
 * have awoken before RegisterNavigationEntity runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[ExecuteInEditMode]
public class NavigationMesh : MonoBehaviour
{
		/// <summary>
		/// Comparers shared by all meshes; they are repositioned on each call instead of
		/// reallocated, and sorting with them reorders the lists they are applied to.
		/// </summary>
		private static NavMeshSorter navMeshSorter;
		private static NavPolySorter navPolySorter;
		/// <summary>
		/// Grown only in play-mode Awake from the points of used polygons, starting from
		/// Math.GetEmptyBox(); outside play it keeps its default value.
		/// </summary>
		private Bounds _bounds;
		/// <summary>
		/// Built once on first access of neighbours; nothing in this class resets it when edges
		/// change later.
		/// </summary>
		private List<NavigationMesh> _neighbours;
		private Transform _cachedTransform;
		/// <summary>
		/// One list for every mesh, holding navigators registered through RegisterNavigationEntity
		/// but not statics.
		/// </summary>
		private static List<INavigationEntity> allEntities;
		private List<INavigationEntity> entities;
		private List<INavigationEntity> statics;
		[HideInInspector]
		public NavigationPolygon selected;
		/// <summary>
		/// Together with pos, caches playerPosition after its first computation.
		/// </summary>
		private bool posInit;
		private Vector3 pos;
		/// <summary>
		/// Serves both as the shortest move ClampMoveVector lets through and as the largest inward
		/// push it applies after clamping; with 0.01, a 0.005 move becomes zero.
		/// </summary>
		public float numericInstabilityThreshold = 0.01f;
		public float edgeOffset = 0.1f;
		public float scale = 10f;
		public float gizmoAlpha = 0.2f;
		[HideInInspector]
		public List<PolygonEdge> edges = new List<PolygonEdge>();
		[HideInInspector]
		public List<PolygonVertex> vertices = new List<PolygonVertex>();
		public List<NavigationPolygon> polygons = new List<NavigationPolygon>();
		/// <summary>
		/// Reused buffer returned by FindPolygonsByDistance, so every caller receives the same
		/// list, refilled on each call.
		/// </summary>
		private List<NavigationPolygon> polygonsByDistance = new List<NavigationPolygon>();
		public NavigationMesh ()
		{
		}
		private static List<NavigationMesh> meshes = new List<NavigationMesh>();
		/// <summary>
		/// Visited list shared by every AreConnected call; it is cleared at the start of each
		/// search.
		/// </summary>
		private static List<NavigationMesh> searchedForLink = new List<NavigationMesh>();
		public static List<NavigationMesh> allMeshes {
				get {
						return meshes;
				}
		}
		public Bounds bounds {
				get {
						return _bounds;
				}
		}
		/// <summary>
		/// Only used mesh-switch edges that lead to another mesh count, and each mesh is listed
		/// once.
		/// </summary>
		public List<NavigationMesh> neighbours {
				get {
						if (_neighbours == null) {
								_neighbours = new List<NavigationMesh> ();
								foreach (PolygonEdge edge in edges) {
										if (edge.used && edge.meshSwitch && edge._neighbourOwner != this && !_neighbours.Contains (edge._neighbourOwner)) {
												_neighbours.Add (edge._neighbourOwner);
										}
								}
						}
						return _neighbours;
				}
		}
		public Transform cachedTransform {
				get {
						if (_cachedTransform == null) {
								_cachedTransform = transform;
						}
						return _cachedTransform;
				}
		}
		public List<INavigationEntity> staticObjects {
				get {
						return statics;
				}
		}
		/// <summary>
		/// The new polygon is placed at this object's position and becomes the selected one.
		/// </summary>
		public void AddPolygon ()
		{
				Vector3 pos = transform.position;
				selected = CreatePolygon ();
				selected.Initialize (this, pos);
		}

		public void AddPolygon (NavigationPolygon neighbour, PolygonEdge e)
		{
				selected = CreatePolygon ();
				selected.Initialize (this, neighbour, e);
		}

		/// <summary>
		/// The polygon stays in the list flagged unused so CreatePolygon can recycle it; its
		/// private edges are freed first so UpdateUsedVertices can drop vertices no longer
		/// referenced.
		/// </summary>
		public void RemovePolygon (NavigationPolygon polygon)
		{
				if (polygon == selected) {
						selected = null;
				}
				
				// privateEdges holds indices into edges.
				foreach (int e in polygon.privateEdges) {
						RemoveEdge (e);
				}
				UpdateUsedVertices ();
				polygon.used = false;
		}
	
		/// <summary>
		/// Each vertex and edge is cleaned or unlinked before the lists are emptied, so partner
		/// edges in other polygons lose their back-reference.
		/// </summary>
		public void Clear ()
		{
				selected = null;
				for (int i = 0; i < vertices.Count; i++) {
						RemoveVertex (i);
				}
				for (int i = 0; i < edges.Count; i++) {
						RemoveEdge (i);
				}
				polygons.Clear ();
				vertices.Clear ();
				edges.Clear ();
		}
	
		public void Flatten ()
		{
				foreach (PolygonVertex v in vertices) {
						v.position = new Vector3 (v.position.x, 0, v.position.z);
				}
		}
	
		private void RemoveVertex (int index)
		{
				vertices [index].Clean ();
				vertices [index].used = false;
		}
	
		/// <summary>
		/// Clears the partner edge's link so it does not keep pointing at a freed edge; the slot
		/// stays in the list for CreateEdge to reuse.
		/// </summary>
		private void RemoveEdge (int index)
		{
				if (edges [index].neighbour != null) {
						edges [index].neighbour.neighbour = null;
				}
				edges [index].used = false;
		}
	
		/// <summary>
		/// Recomputes the used flags from scratch: a vertex survives only if some used edge starts
		/// or ends at it, and every other vertex is cleaned.
		/// </summary>
		public void UpdateUsedVertices ()
		{
				foreach (PolygonVertex v in vertices) {
						v.used = false;
				}
				foreach (PolygonEdge e in edges) {
						if (e.used) {
								e.from.used = true;
								e.to.used = true;
						}
				}
				for (int i = 0; i < vertices.Count; i++) {
						if (!vertices [i].used) {
								vertices [i].Clean ();
						}
				}
		}
	
		/// <summary>
		/// Reuses the first unused slot so existing indices held by edges remain valid; with slots
		/// [used, unused, used], the new vertex lands at index 1.
		/// </summary>
		public int CreateVertex (Vector3 pos)
		{
				PolygonVertex v = new PolygonVertex (this, pos);
				for (int i = 0; i < vertices.Count; i++) {
						if (!vertices [i].used) {
								vertices [i] = v;
								return i;
						}
				}
				vertices.Add (v);
                return vertices.Count - 1;
		}
	
		/// <summary>
		/// Same slot-reuse rule as CreateVertex, returning the index the polygon stores.
		/// </summary>
		public int CreateEdge (NavigationPolygon p, int a, int b)
		{
				PolygonEdge e = new PolygonEdge (this, p, a, b);
				for (int i = 0; i < edges.Count; i++) {
						if (!edges [i].used) {
								edges [i] = e;
								return i;
						}
				}
				edges.Add (e);
				return edges.Count - 1;
		}
	
		/// <summary>
		/// Layer 0 returns a copy of the whole list, unused polygons included; any other layer
		/// keeps only polygons whose IsAccessibleFor accepts it.
		/// </summary>
		public List<NavigationPolygon> GetPolygonsForTravelLayer (int travelLayer)
		{
				List<NavigationPolygon> list = new List<NavigationPolygon> ();
				if (travelLayer == 0) {
						list.AddRange (polygons);
						return list;
				}
				foreach (NavigationPolygon p in polygons) {
						if (p.IsAccessibleFor (travelLayer)) {
								list.Add (p);
						}
				}
				return list;
		}
	
		/// <summary>
		/// A recycled polygon is re-flagged used here, while a fresh one is appended to the list.
		/// </summary>
		public NavigationPolygon CreatePolygon ()
		{
				for (int i = 0; i < polygons.Count; i++) {
						if (!polygons [i].used) {
								polygons [i].used = true;
								return polygons [i];
						}
				}
				NavigationPolygon poly = new NavigationPolygon ();
                polygons.Add(poly);
				return poly;
		}
	


	
		/// <summary>
		/// Compares squared distances from the point to the closest point on each used edge; ties
		/// keep the earlier edge, and the result is null when no edge is used.
		/// </summary>
		public PolygonEdge ClosestEdge (Vector3 point)
		{
				PolygonEdge e = null;
				float dSquare;
				float t;
				float maxDistSquare = float.PositiveInfinity;
				foreach (PolygonEdge edge in edges) {
						if (!edge.used)
								continue;
						Line c = new Line (edge.from.position, edge.to.position);
						Vector3 closestPoint = c.ClosestPointOnCurve (point, 0, out t);
						dSquare = (closestPoint - point).sqrMagnitude;
						if (dSquare < maxDistSquare) {
								maxDistSquare = dSquare;
								e = edge;
						}
				}
				return e;
		}

		/// <summary>
		/// The mean of the used polygons' playerPosition, computed once and then cached; for
		/// polygons at (0,0,0) and (4,0,2) it is (2,0,1). With no used polygons it falls back to
		/// the transform position at first access.
		/// </summary>
		public Vector3 playerPosition {
				get {
						if (!posInit) {
								posInit = true;
								int count = 0;
								pos = Vector3.zero;
								foreach (NavigationPolygon p in polygons) {
										if (p.used) {
												pos += p.playerPosition;
												count++;
										}
								}
								if (count == 0) {
										pos = transform.position;
								} else {
										pos /= count;
								}
						}
						return pos;
				}
		}
		
		/// <summary>
		/// In both modes, used polygons are initialized and the mesh is registered; only in play
		/// mode are the entity lists created and the bounds built.
		/// </summary>
		protected void Awake ()
		{
				if (Application.isPlaying) {
						// Only the first mesh to awake in play mode creates the shared list, so
						// later meshes do not discard earlier registrations.
						if (meshes.Count == 0)
								allEntities = new List<INavigationEntity> ();
						entities = new List<INavigationEntity> ();
						statics = new List<INavigationEntity> ();
						_bounds = Math.GetEmptyBox ();
						foreach (NavigationPolygon poly in polygons) {
								if (poly.used) {
										poly.Initialize ();
										poly.AddPointsToBoundingBox (ref _bounds);
								}
						}
				} else {
						foreach (NavigationPolygon poly in polygons) {
								if (poly.used) {
										poly.Initialize ();
								}
						}
				}
				
				Subscribe (this);
		}
	
		/// <summary>
		/// Returns the first used polygon, in list order, that contains the point, or null.
		/// </summary>
		public NavigationPolygon FindQuadForPoint (Vector3 position)
		{
				foreach (NavigationPolygon poly in polygons) {
						if (poly.used && poly.Contains (position)) {
								return poly;
						}
				}
				return null;
		}
	
		public static NavigationPolygon FindPolygonForPoint (Vector3 position)
		{
				foreach (NavigationMesh mesh in meshes) {
						NavigationPolygon poly = mesh.FindQuadForPoint (position);
						if (poly != null)
								return poly;
				}
				return null;
		}
	
		public static List<INavigationEntity> GetAllNavigators ()
		{
				return allEntities;
		}
	
		/// <summary>
		/// Distance is measured to each mesh's cached playerPosition centre, not to its nearest
		/// polygon.
		/// </summary>
		public static NavigationMesh FindClosestMesh (INavigationEntity n)
		{
				NavigationMesh closest = null;
				float distance = float.PositiveInfinity;
				foreach (NavigationMesh mesh in meshes) {
						float d = Vector3.Distance (mesh.playerPosition, n.position);
						if (d < distance) {
								closest = mesh;
								distance = d;
						}
				}
				return closest;
		}
		
		/// <summary>
		/// Sorts the static registry itself in place, so the order that other static searches walk
		/// changes as well.
		/// </summary>
		public static List<NavigationMesh> FindMeshesByDistance (INavigationEntity n)
		{
				if (navMeshSorter == null) {
						navMeshSorter = new NavMeshSorter (n.position);
				} else {
						navMeshSorter.SetPosition (n.position);
				}
				meshes.Sort (navMeshSorter);
				return meshes;
		}
		
		public List<NavigationPolygon> FindPolygonsByDistance (INavigationEntity n)
		{
				if (navPolySorter == null) {
						navPolySorter = new NavPolySorter (n.position);
				} else {
						navPolySorter.SetPosition (n.position);
				}
				polygonsByDistance.Clear ();
				foreach (NavigationPolygon p in polygons) {
						if (p.used) {
								polygonsByDistance.Add (p);
						}
				}
				polygonsByDistance.Sort (navPolySorter);
				return polygonsByDistance;
		}

		public NavigationPolygon FindClosestPolygon (INavigationEntity n)
		{
				NavigationPolygon closest = null;
				float distance = float.PositiveInfinity;
				foreach (NavigationPolygon p in polygons) {
						float d = Vector3.Distance (p.playerPosition, n.position);
						if(p.used && d < distance) {
								closest = p;
								distance = d;
						}
				}
				return closest;
		}
		
		/// <summary>
		/// Prefers a mesh that has a polygon containing the entity; otherwise it assigns the
		/// closest mesh by centre and leaves the polygon null.
		/// </summary>
		private static NavigationMesh FindMesh (INavigationEntity n)
		{
				foreach (NavigationMesh mesh in meshes) {
						NavigationPolygon poly = mesh.FindQuadForPoint (n.position);
						if (poly != null) {
								n.ownerMesh = mesh;
								n.currentPolygon = poly;
								return mesh;
						}
				}
				n.ownerMesh = FindClosestMesh (n);
				n.currentPolygon = null;
				return n.ownerMesh;
		}
		
		/// <summary>
		/// Walks backwards so RemoveAt does not skip entries, drops destroyed meshes that Unity
		/// compares equal to null, and adds m only once.
		/// </summary>
		private static void Subscribe (NavigationMesh m)
		{
				bool contains = false;
				for (int i = meshes.Count - 1; i >= 0; i--) {
						if (meshes [i] == m) {
								contains = true;
						}
						if (meshes [i] == null) {
								meshes.RemoveAt (i);
						}
				}
				if (!contains) {
						meshes.Add (m);
				}
		}
		
		protected void OnDestroy ()
		{
				meshes.Remove (this);
		}
		
		/// <summary>
		/// allEntities is checked for duplicates, but the mesh's own entities list is not.
		/// </summary>
		public static NavigationMesh RegisterNavigationEntity (INavigationEntity n)
		{
				NavigationMesh mesh = FindMesh (n);
				if (mesh != null) {
						if (!allEntities.Contains (n))
								allEntities.Add (n);
						mesh.entities.Add (n);
						n.currentMesh = mesh;
				}
				return mesh;
		}
		
		/// <summary>
		/// Statics are kept per mesh only and are not added to allEntities.
		/// </summary>
		public static NavigationMesh RegisterStatic (INavigationEntity n)
		{
				NavigationMesh mesh = FindMesh (n);
				if (mesh != null) {
						mesh.statics.Add (n);
						n.currentMesh = mesh;
				}
				return mesh;
		}			
	
		/// <summary>
		/// Removes n from every registered mesh, not just this one, before clearing its mesh and
		/// polygon links.
		/// </summary>
		public void UnregisterNavigationEntity (INavigationEntity n)
		{
				allEntities.Remove (n);
				foreach (NavigationMesh mesh in meshes) {
						mesh.entities.Remove (n);
				}
				n.ownerMesh = null;
				n.currentPolygon = null;
				n.currentMesh = null;
		}
	
		/// <summary>
		/// Only this mesh's statics are searched, so the call must be made on the mesh that holds
		/// n.
		/// </summary>
		public void UnregisterStatic (INavigationEntity n)
		{
				statics.Remove (n);
				n.ownerMesh = null;
				n.currentPolygon = null;
				n.currentMesh = null;
		}
	
		/// <summary>
		/// Without a current polygon, the move is allowed only if its destination lies in some
		/// polygon of this mesh, which then becomes current. When the polygon clamps the move, the
		/// target is pulled toward the polygon's centre by at most numericInstabilityThreshold:
		/// with 0.01, a target 3 units from the centre moves 0.01 inward.
		/// </summary>
		public Vector3 ClampMoveVector (INavigationEntity n, Vector3 moveVector, bool slide)
		{
				if (n.currentPolygon == null) {
						n.currentPolygon = FindQuadForPoint (n.position + moveVector);
						if (n.currentPolygon == null) {
								moveVector = Vector3.zero;
						}
				} else {
						Vector3 clampedVector = n.currentPolygon.ClampMoveVector (n.position, moveVector, n, slide);
						if (clampedVector != moveVector) {
								Vector3 target = n.position + clampedVector;
								Vector3 offset = n.currentPolygon.playerPosition - target;
								Vector3 inwardPush = Vector3.ClampMagnitude (offset, numericInstabilityThreshold);
								moveVector = target + inwardPush - n.position;
						}
				}
				// Moves too short to be meaningful are dropped. The comparison uses squared values
				// to avoid a square root.
				if (moveVector.sqrMagnitude < numericInstabilityThreshold * numericInstabilityThreshold) {
						moveVector = Vector3.zero;
				}
				return moveVector;
		}
		
		/// <summary>
		/// Temporarily swaps in the requested travel layers for a single clamp and then restores
		/// the entity's own layers.
		/// </summary>
		public Vector3 ClampMoveVector (INavigationEntity n, Vector3 moveVector, bool slide, int travelLayer)
		{
				int origLayers = n.travelLayers;
				n.travelLayers = travelLayer;
				Vector3 r = ClampMoveVector (n, moveVector, slide);
				n.travelLayers = origLayers;
				return r;					
		}
		
		protected void Update ()
		{
				if (!Application.isPlaying) {
						//this check is necessary to make OnDrawGizmosSelected work properly in edit mode
						return;
				}
				foreach (INavigationEntity e in entities) {
						if (e.isActive) {
								FindCurrentPolygon (e);
						}
				}
		}
		
		/// <summary>
		/// Tries the cheapest checks first: the current polygon, then its neighbours, then every
		/// polygon of this mesh. Only after those fail does it look at nearby meshes.
		/// </summary>
		public NavigationPolygon FindCurrentPolygon (INavigationEntity nav)
		{
				Vector3 pos = nav.position;
				NavigationPolygon last = nav.currentPolygon;
				
				if (nav.currentPolygon == null || !nav.currentPolygon.Contains (pos)) {
						bool found = false;
						if (nav.currentPolygon != null) {
								foreach (NavigationPolygon neigh in nav.currentPolygon.neighbours) {
										if (neigh.Contains (pos)) {
												found = true;
												nav.currentPolygon = neigh;
												break;
										}
								}
						}

						// A hit anywhere on this mesh returns at once, with currentMesh set to
						// this.
						if (!found) {
								nav.currentPolygon = FindQuadForPoint (pos);
								if (nav.currentPolygon != null) {
										nav.currentMesh = this;
										return nav.currentPolygon;
								}
						}

						// The search is bounded to the 3 nearest meshes and, on each, the 5
						// polygons whose centres are nearest.
						if (nav.currentPolygon == null && nav.forceOnMesh) {
								// find closest mesh first
								List<NavigationMesh> closestMeshes = FindMeshesByDistance (nav);
								
								// then all polygons on these meshes ordered by distance
								Vector3 intersectPoint = Vector3.zero;
								int maxMeshChecks = Mathf.Min (3, closestMeshes.Count);
								float minDistance = float.PositiveInfinity;
								NavigationPolygon closestPoly = null;
								NavigationMesh closestMesh = null;
								
								// For each candidate polygon, the line runs from the polygon's
								// centre to the entity, and the origin is reset each time.
								Line intersectLine = new Line (nav.position, nav.position);
								
								// for each mesh closest mesh, retrieve list of polygons by distance
								for (int i = 0; i < maxMeshChecks; i++) {
										NavigationMesh mesh = closestMeshes [i];
										List<NavigationPolygon> planar = mesh.FindPolygonsByDistance (nav);
										
										// for each polygon, check for intersection with move line
										int maxPolyChecks = Mathf.Min (5, planar.Count);
										for (int p = 0; p < maxPolyChecks; p++) {
												NavigationPolygon planarQuad = planar [p];
												intersectLine.origin = planarQuad.playerPosition;
												Vector3 intersect;
												// When the line meets no edge of the polygon, that
												// polygon is taken at once without moving the
												// entity.
												if (planarQuad.GetIntersectPoint (intersectLine, out intersect)) {
														float d = Vector3.SqrMagnitude (intersect - nav.position);
														if (d < minDistance) {
																minDistance = d;
																intersectPoint = intersect;
																closestPoly = planarQuad;
																closestMesh = mesh;
														}
												} else {
														// we can stop searching right away
														nav.currentPolygon = planarQuad;
														nav.currentMesh = mesh;
														return nav.currentPolygon;
												}
										}
								}
								
								// Places the entity 1% of the way from the crossing point toward
								// the polygon centre; crossing (10,0,0) with centre (0,0,0) gives
								// (9.9,0,0).
								if (minDistance < float.PositiveInfinity) {
										// do the nudge
										nav.position = intersectPoint + (closestPoly.playerPosition - intersectPoint) * 0.01f;
										
										nav.currentMesh = closestMesh;
										nav.currentPolygon = closestPoly;
								}
						} else if (nav.currentPolygon == null) {
								// Without forceOnMesh, FindMesh only assigns the nearest mesh and
								// leaves the polygon null.
								FindMesh (nav);		
						}
				} 
				
				// When the polygon changed, currentMesh follows the new polygon's owner, which can
				// be a different mesh.
				if (nav.currentPolygon != last && nav.currentPolygon != null) {
						nav.currentMesh = nav.currentPolygon.owner;
				}
				
				return nav.currentPolygon;
		}
		
		/// <summary>
		/// Returns true when a chain of mesh-switch neighbours links the two meshes; a mesh with no
		/// neighbours cannot be linked to anything but itself.
		/// </summary>
		public static bool AreConnected (NavigationMesh a, NavigationMesh b)
		{
				if (a == b)
						return true;
				if (a.neighbours.Count == 0 || b.neighbours.Count == 0)
						return false;
				searchedForLink.Clear ();
				return a.IsConnectedTo (b, searchedForLink);
		}
	
		/// <summary>
		/// Depth-first search; marking this mesh visited before recursing stops cycles between
		/// neighbouring meshes.
		/// </summary>
		private bool IsConnectedTo (NavigationMesh b, List<NavigationMesh> visited)
		{
				visited.Add (this);
				foreach (NavigationMesh m in neighbours) {
						if (m == b) {
								return true;
						} else if (!visited.Contains (m) && m.IsConnectedTo (b, visited)) {
								return true;
						}
				}
				return false;
		}
		
		/// <summary>
		/// Edges that have a neighbour are drawn at a fifth of gizmoAlpha, so outer borders stand
		/// out; a gizmoAlpha of zero or less draws nothing.
		/// </summary>
		protected void OnDrawGizmos ()
		{
				if (gizmoAlpha <= 0) {
						return;
				}
				Gizmos.color = new Color (1, 0, 0, gizmoAlpha);
				if (Application.isPlaying) {
						Gizmos.DrawSphere (playerPosition, 1f);
				}
				foreach (PolygonEdge edge in edges) {
						if (edge.used) {
								float a = gizmoAlpha;
								if(edge.neighbour != null) {
									a *= 0.2f;
								}
								Gizmos.color = new Color (1, 1, 0, a);
								Gizmos.DrawLine (edge.from.position, edge.to.position);
						}
				}
				foreach (NavigationPolygon poly in polygons) {
						poly.DrawGizmos ();
				}
		}
	
		protected void OnDrawGizmosSelected ()
		{
				if (Application.isPlaying) {	
						Gizmos.color = new Color (1, 0, 0, 1);
						Gizmos.DrawSphere (playerPosition, 1f);
				}
		}
		
		/// <summary>
		/// Counts every polygon slot, unused ones included, and marks null entries instead of
		/// failing on them.
		/// </summary>
		public override string ToString ()
		{
				string s = "quads: " + "" + polygons.Count + ":\n";
				foreach (NavigationPolygon poly in polygons) {
						if (poly == null) {
								s = s + "<bugged quad>\n";
						} else {
								s = s + "" + poly.ToString () + "\n";
						}
				}
				return s;
		}
	
}

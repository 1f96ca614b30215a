/*
 * Blocks the navigation polygon under this object for chosen movement layers and can restore it.
 * Start records the polygon's existing block mask before the first Block, so Unblock returns to
 * it. Each change starts a coroutine that waits a frame, then passes the changed polygon to every
 * navigator's OnNavMeshUpdated. While blocked, the polygon's used edges are drawn as gizmos.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Blocks the given <see cref="NavigationPolygon"/> using the provided <see cref="blockLayers"/>.
/// </summary>
public class BlockNavMeshPolygon : MonoBehaviour
{
    private NavigationPolygon _poly;
    private int originalLayers;

    // Layers the trigger block. By default it is layer 1 <i>(ie blocked layer)</i>.
    public int[] blockLayers = new int[]{1};

    // Whether or not it is currently blocked
    private bool blocked = true;

    // Find the polygon to edit
    private NavigationPolygon poly
    {
        get
        {
            if (_poly == null)
            {
                // Found once from the position at first access; moving the object later keeps the
                // same polygon.
                _poly = NavigationMesh.FindPolygonForPoint(transform.position);
            }
            return _poly;
        }
    }

    // set the original layers and block
    private void Start()
    {
        // Must precede Block, or the saved mask would already be the blocked one.
        originalLayers = poly.blockLayers;
        Block();
    }

    /// <summary>
    /// Restore this polygon to its original state.
    /// </summary>
    public void Unblock()
    {
        poly.blockLayers = originalLayers;
        NotifyNavigators();
        blocked = false;
    }

    /// <summary>
    /// Block this polygon using the provided <see cref="blockLayers"/>.
    /// </summary>
    public void Block()
    {
        if (blockLayers.Length <= 0) return;

        // Entries are ORed as bit masks, so {1, 4} gives 5 and duplicates change nothing; an empty
        // array leaves the polygon as it was.
        int mask = blockLayers[0];
        foreach (int layer in blockLayers)
        {
            mask |= layer;
        }

        poly.blockLayers = mask;
        NotifyNavigators();
        blocked = true;
    }

    // Notify all listeners that a polygon has changed.
    private void NotifyNavigators()
    {
        // The poly access just before has already filled _poly.
        Coroutines.Run(DoNotify(_poly));
    }

    // This exists because of load order. If this is done too quickly, it will happen before something is added to NavMesh
    static IEnumerator DoNotify(NavigationPolygon changedPoly)
    {
        // Waiting one frame lets navigators added this frame receive the update.
        yield return null;
        var allNavigators = NavigationMesh.GetAllNavigators();
        if (allNavigators.Count > 0)
        {
            foreach (INavigationEntity navi in allNavigators)
            {
                navi.OnNavMeshUpdated(changedPoly);
            }
        }
    }
    
    // Draw the polygon outline, if blocked.
    private void OnDrawGizmos(){
        if (poly == null || !blocked){
            return;
        }
        
        var edges = new System.Collections.Generic.List<PolygonEdge>(); 
        
        // Edges are gathered by index, and only those marked used are drawn.
        for (int i = 0; i < poly.privateEdges.Count; i++)
        {
            var curEdge = poly.GetEdge(i);
            edges.Add(curEdge);
        }
        
        foreach (var edge in edges){
            if (edge.used == true){
                Gizmos.DrawLine(edge.from.position, edge.to.position);
            }
        }
    }
}

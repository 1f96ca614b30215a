/*
 * At Start, collects the distance component of every direct child of each object tagged
 * "DebrisContainer", and provides an ascending distance comparison for sorting them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Phase9DebrisMarker : MonoBehaviour {
    private List<Phase9DistanceFromPlayer> debrisDistances = new List<Phase9DistanceFromPlayer>();
    
	// Use this for initialization
	protected void Start () {
        foreach (GameObject debrisContainer in GameObject.FindGameObjectsWithTag("DebrisContainer"))
        {
            foreach (Transform deb in debrisContainer.transform)
            {
                // A child without the component contributes a null entry.
                debrisDistances.Add(deb.GetComponent<Phase9DistanceFromPlayer>());
            }
        }
	}
	
	// Update is called once per frame
	protected void Update () {
	    
	}
    
    private int SortByDistance(Phase9DistanceFromPlayer a, Phase9DistanceFromPlayer b)
    {
        return a.distance.CompareTo(b.distance);
    }
}

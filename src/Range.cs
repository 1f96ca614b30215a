/*
 * Tests whether a point lies within an inclusive distance band around a center, ignoring height
 * unless flattenY is false.
 */
using System;
using UnityEngine;

[Serializable]
public class Range {
	public float minDistance;
	public float maxDistance;
	
	public Range() : this( 0, 0 ) {}
	public Range( float minDistance, float maxDistance ) {
		this.minDistance = minDistance;
		this.maxDistance = maxDistance;
	}
	
	public bool InRange(Vector3 center, Vector3 pos) {
		return InRange( center, pos, true );
	}
	
	public bool InRange(Vector3 center, Vector3 pos, bool flattenY ) {
		var delta = pos - center;
		if( flattenY ) {
			delta.y = 0;
		}
		// Squaring both sides avoids a square root: min 2, max 5 accepts squared distances 4 to
		// 25.
		float sqrDistance = delta.sqrMagnitude;
		return sqrDistance >= minDistance * minDistance && sqrDistance <= maxDistance * maxDistance;
	}
}

/*
 * Estimates a transform's velocity as its displacement divided by _time.time, with a new Timer
 * made at each sample. Samples are taken whenever velocity is read and, with autoUpdate, every
 * frame by a coroutine until the target is gone.
 */
using UnityEngine;
using System.Collections;

public class VelocityTracker {
	public readonly Transform target; 
	Vector3 _prevPos, _velo;
	int _prevFrame;
	Timer _time;

	public VelocityTracker(Transform tgt) : this( tgt, true ) {}
	public VelocityTracker(Transform tgt, bool autoUpdate) {
		_velo  = Vector3.zero;
		_prevFrame = Time.frameCount-1;
		_prevPos = tgt.position;
		_time = new Timer(0);
		target = tgt;
		if( autoUpdate ) {
			Coroutines.Run( DoUpdate() );
		}
	}
	
	public Vector3 velocity {
		get {
			Calculate();
			return _velo;
		}
	}
	
	void Calculate() {
		if( !target ) {
			_velo = Vector3.zero;
			return;
		} 
		// Samples at most once per frame and never divides by a zero time.
		if( Time.frameCount != _prevFrame && _time.time > 0 ) {
			_velo = (target.position - _prevPos) / _time.time;
			_prevPos = target.position;
			_prevFrame = Time.frameCount;
			_time = new Timer(0);
		}
	}

	IEnumerator DoUpdate() {
		while( target ) {
			Calculate();
			yield return null;
		} 
	}
}

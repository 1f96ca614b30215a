/*
 * Spawns a copy of obj at this object's position and rotation each time the interval passes, with
 * offset delaying the first spawn.
 */
using UnityEngine;

public class EmitWithInterval : MonoBehaviour {
	private Transform _trans;
	private Transform trans {
		get {
			if(_trans == null)
				_trans = transform;
			return _trans;
		}
	}
	
	public float interval = 0;
	public float offset = 0;
	
	public GameObject obj;
	
	private float prevTime;
	
	// Use this for initialization
	void Start () {
		// With interval 1 and offset 2, the first spawn comes just over 3 seconds after Start.
		prevTime = Time.time + offset;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - prevTime > interval) {
			Instantiate(obj, trans.position, trans.rotation);
			// The timer restarts from the current time, so frame overshoot pushes later spawns
			// back.
			prevTime = Time.time;
		}
	}
}

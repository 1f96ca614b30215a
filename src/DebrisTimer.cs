/*
 * Counts a fixed 210-second allowance down while at least one out-of-time callback is registered,
 * and fires those callbacks once when the count reaches zero.
 */
using UnityEngine;

public class DebrisTimer : MonoBehaviour {
	private const float TOTAL_TIME = 210;
	public float totalTime { get { return TOTAL_TIME; } }
	
	private float _timeLeft;
	public float timeLeft {
		get {
			return _timeLeft;
		}
		set {
			// Callbacks fire only when the value crosses from above zero to zero or below. Further
			// ticks below zero fire nothing, and Reset re-arms the timer; Awake's first Reset goes
			// from 0 to 210 and fires nothing.
			if(_timeLeft > 0 && value <= 0)
				onOutOfTime();
			_timeLeft = value;
		}
	}
	
	/// <summary>
	/// With no callbacks registered, Update stops counting down.
	/// </summary>
	public bool running { get { return onOutOfTime != null; } }
	
	private System.Action onOutOfTime;
	
	private void Awake() {
		Reset();
	}
	
	public void Reset() {
		timeLeft = TOTAL_TIME;
	}
	
	public void StartTimer(System.Action outOfTimeCallback) {
		onOutOfTime += outOfTimeCallback;
	}
	
	public void StopTimer(System.Action outOfTimeCallback) {
		onOutOfTime -= outOfTimeCallback;
	}
	
	private void Update() {
		if(running)
			timeLeft -= Time.deltaTime;
	}
}

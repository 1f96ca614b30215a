using UnityEngine;

public class Accelerometer : MonoBehaviour
{
	// -------------------------------------------------------------------
	// Start of singleton implementation

	static Accelerometer _instance;

	/// <summary>
	/// The singleton instance of the Accelerometer class
	/// </summary>
	/// <value>the singleton instance</value>
	public static Accelerometer Instance
	{
		get
		{
			// If _instance hasn't been set yet, we grab it from the scene!
			// This will only happen the first time this reference is used.
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(Accelerometer)) as Accelerometer;
			}
			if (_instance == null) {
				_instance = new GameObject("Accelerometer").AddComponent<Accelerometer>();
			}
			return _instance;
		}
	}

	// End of singleton implementation
	// -------------------------------------------------------------------

	// That's so we have a central "zero" point and can calibrate
	// the accelerometer (see Calibrate()).
	private Vector3 _zeroDirection;
	
	void Awake() {
		Calibrate();
	}
	
	/// <summary>
	/// Calibrate this instance internally.
	/// </summary>
	public void Calibrate() {
		// Gravity strikes again!
		_zeroDirection = Vector3.zero;
		_zeroDirection = GetAcceleration();
		if(_zeroDirection.sqrMagnitude > 1)
			_zeroDirection.Normalize();
	}
	
	/// <summary>
	/// Gets the acceleration and adjusts it to our own calibration.
	/// </summary>
	/// <returns>The acceleration.</returns>
	public Vector3 GetAcceleration() {
		float deltaTimeSum = 0f;
		Vector3 sum = Vector3.zero;
		
		foreach(var accEvent in Input.accelerationEvents)
		{
			sum += accEvent.acceleration * accEvent.deltaTime;
			deltaTimeSum += accEvent.deltaTime;
		}
		
		if (deltaTimeSum > 0)
			sum *= 1.0f / deltaTimeSum;

		sum -= _zeroDirection;

		return sum;
	}
}

/*
 * Computes a follow camera as a CameraScript. Accelerometer tilt accumulates into yaw and pitch
 * angles that are clamped and used to place the camera behind and above the root of its own
 * hierarchy. The camera transform is eased toward that pose and then reported as position, forward
 * and up.
 */
using UnityEngine;

public class AstronautCameraScript : CameraScript 
{
	public AnimationCurve positionCurve;
	public AnimationCurve rotationCurve;
	
	private Transform _cameraTransform;
	private Transform _astronautTransform;
	
	public Vector2 rotationPower 	  = new Vector2(2.0f, 3.0f);
	
	public float heightOffset 		  = 0.25f;
	public float distanceOffset       = 3.0f;
	public Vector4 angleLimits        = new Vector4(-20, 20, -20, 20);

	public float positionDamping      = 8.0f;
	public float rotationDamping      = 8.0f;
	
	private Vector2 _angles;
	private Vector3 _velocity;
	
	protected void OnEnable()
	{
		_cameraTransform  = transform;
		// The target is the top of this camera's own hierarchy, not a tagged object.
		_astronautTransform = transform.root;
	}
	
	/// <summary>
	/// Each call adds tilt to the angles and moves this transform, so how often it is called sets
	/// the turn speed and the easing rate.
	/// </summary>
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up)
	{
		// Looks up the transforms first if this is called before OnEnable has run.
		if (_astronautTransform == null) OnEnable();
		_angles.x += Accelerometer.Instance.GetAcceleration().x * rotationPower.x;
		_angles.y -= Accelerometer.Instance.GetAcceleration().y * rotationPower.y;
		
		_angles.x = ClampAngle(_angles.x, angleLimits.x, angleLimits.y);
		_angles.y = ClampAngle(_angles.y, angleLimits.z, angleLimits.w);
		
		Quaternion rotation = Quaternion.Euler(_angles.y, _angles.x, 0);
		Vector3 position = rotation * new Vector3(0, heightOffset, -distanceOffset) + _astronautTransform.position;
		
		Quaternion newRotation = Quaternion.Lerp(_cameraTransform.rotation, rotation, rotationCurve.Evaluate(rotationDamping * Time.deltaTime));
		// Leads the target by one frame of its rigidbody velocity before easing toward that point.
		Vector3 newPosition = Vector3.Lerp(_cameraTransform.position, position + _astronautTransform.rigidbody.velocity * Time.deltaTime, positionCurve.Evaluate(positionDamping * Time.deltaTime));
		
		_cameraTransform.rotation = newRotation;
		_cameraTransform.position = newPosition;
		
		pos = _cameraTransform.position;
		forward = _cameraTransform.forward;
		up = _cameraTransform.up;
	}
	
	/// <summary>
	/// Wraps the angle by at most one turn, then clamps it into [min, max].
	/// </summary>
	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}

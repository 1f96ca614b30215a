// Stand-in for UnityEngine.Rigidbody: forces, torque, drag and velocities integrated each fixed step by Physics.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 force, torque;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;

		public void SetMaxAngularVelocity(float a) { maxAngularVelocity = a; }

		public void AddForce(Vector3 f) { force += f; }

		public void AddRelativeTorque(Vector3 t) { torque += transform.TransformDirection(t); }

		/// One step of semi-implicit Euler: forces to velocity, drag, then velocity to the transform.
		internal void Integrate(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			Vector3 v = velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			velocity = v * Mathf.Clamp01(1f - drag * dt);
			Vector3 w = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			angularVelocity = Vector3.ClampMagnitude(w, maxAngularVelocity);
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * (180f / System.MathF.PI), angularVelocity / speed) * transform.rotation;
		}
	}
}

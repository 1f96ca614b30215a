// Stand-in for UnityEngine.SpringJoint: pulls its body and the connected one (or its anchor in the world) together
// once they are farther apart than maxDistance (apart once nearer than minDistance), with a spring and a damper;
// a pull beyond breakForce breaks it: OnJointBreak(force) goes to the object's scripts and the joint is destroyed.
namespace UnityEngine
{
	[RequireComponent(typeof(Rigidbody))]
	public class SpringJoint : Component
	{
		bool broken;

		public Rigidbody connectedBody { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;

		internal void Apply()
		{
			Rigidbody body = rigidbody;
			if (broken || body == null) return;
			bool connected = connectedBody != null && !connectedBody.destroyed;
			Vector3 other = connected ? connectedBody.transform.position : connectedAnchor;
			Vector3 d = other - transform.position;
			float distance = d.magnitude;
			float stretch = distance > maxDistance ? distance - maxDistance : distance < minDistance ? distance - minDistance : 0f;
			if (stretch == 0f || distance < 1e-6f) return;
			Vector3 dir = d / distance;
			Vector3 relative = (connected ? connectedBody.velocity : Vector3.zero) - body.velocity;
			float force = spring * stretch + damper * Vector3.Dot(relative, dir);
			body.AddForce(dir * force);
			if (connected) connectedBody.AddForce(-dir * force);
			if (Mathf.Abs(force) <= breakForce) return;
			broken = true;
			foreach (Component c in gameObject.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awakened) Messages.SendSafe(mb, "OnJointBreak", Mathf.Abs(force));
			Object.Destroy(this);
		}
	}
}

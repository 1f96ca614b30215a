// Stand-in for UnityEngine.SpringJoint: pulls its body and the connected one together once they are farther apart
// than maxDistance, with a spring and a damper; a pull beyond breakForce breaks it: OnJointBreak(force) goes to the
// object's scripts and the joint is destroyed.
namespace UnityEngine
{
	[RequireComponent(typeof(Rigidbody))]
	public class SpringJoint : Component
	{
		bool broken;

		public Rigidbody connectedBody { get; set; }
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float maxDistance { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;

		internal void Apply()
		{
			Rigidbody body = rigidbody;
			if (broken || body == null || connectedBody == null) return;
			Vector3 d = connectedBody.transform.position - transform.position;
			float distance = d.magnitude;
			if (distance <= maxDistance || distance < 1e-6f) return;
			Vector3 dir = d / distance;
			float force = spring * (distance - maxDistance) + damper * Vector3.Dot(connectedBody.velocity - body.velocity, dir);
			body.AddForce(dir * force);
			connectedBody.AddForce(-dir * force);
			if (Mathf.Abs(force) <= breakForce) return;
			broken = true;
			foreach (Component c in gameObject.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awakened) Messages.SendSafe(mb, "OnJointBreak", Mathf.Abs(force));
			Object.Destroy(this);
		}
	}
}

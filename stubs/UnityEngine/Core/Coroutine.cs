// Stand-in for the engine's coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		internal override bool keepWaiting { get { return Time.time < until; } }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	/// <summary>
	/// Nothing makes this instruction wait here, so the coroutine resumes in the next ordinary
	/// coroutine pass after Update, while Unity resumes it after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal object waitingOn;
		internal bool done;
		internal bool endOfFrame;
		internal int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal override bool keepWaiting { get { return !done; } }

		internal bool ready
		{
			get
			{
				if (waitingOn is YieldInstruction y) return !y.keepWaiting;
				if (waitingOn is WWW w) return w.isDone;
				return true;
			}
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		/// Runs the routine to its next yield.
		internal void Advance()
		{
			if (done) return;
			waitingOn = null;
			endOfFrame = false;
			lastFrame = Time.frameCount;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Stop();
				Debug.LogException(e);
				return;
			}
			if (!more) { Stop(); return; }
			waitingOn = routine.Current;
			endOfFrame = waitingOn is WaitForEndOfFrame;
			if (waitingOn is IEnumerator nested) waitingOn = owner.StartCoroutine(nested);
		}
	}
}

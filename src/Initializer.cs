/*
 * Base for startup steps run as coroutines; progress defaults to 0 or 1, depending on finished.
 */
using UnityEngine;
using System.Collections;

public abstract class Initializer : MonoBehaviour
{
	public abstract bool finished { get; }

	public abstract IEnumerator Initialize();

	public virtual float progress { get { return finished ? 1f : 0f; } }
}

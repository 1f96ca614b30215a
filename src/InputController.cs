/*
 * Base for input sources that expose a six-slot axis array.
 */
using UnityEngine;

public abstract class InputController : MonoBehaviour
{
	public abstract float[] input { get; }
}

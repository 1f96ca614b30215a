/*
 * Applies the serialized timeout to Screen.sleepTimeout once, at Start.
 */
using UnityEngine;

public class SetScreenTimeout : MonoBehaviour
{
	[SerializeField]
	private int timeout = 0;
	
	private void Start()
	{
		Screen.sleepTimeout = timeout;
	}
}

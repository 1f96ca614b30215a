/*
 * Starts the full-screen movie "car.mov" with hidden controls and then sends "Next" through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class Video : InterfaceScreen
{
	protected override void Activate ()
	{
		base.Activate ();
		Handheld.PlayFullScreenMovie("car.mov", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
		StartCoroutine("SendNext");
	}	
	
	IEnumerator SendNext()
	{
		// Waits one frame before sending "Next", so the event is not sent from inside Activate.
		yield return null;
		SendEvent("Next");
	}
	
	IEnumerator PlayMovie ()
	{
		yield return null;
		SendEvent("Next");
	}
}

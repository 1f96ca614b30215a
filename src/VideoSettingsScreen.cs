/*
 * The first/third-person camera choice that CameraSwitcher follows (the options issue owns the screen).
 */
using System;
using UnityEngine;

public class VideoSettingsScreen : MonoBehaviour
{
	public static event Action<bool> CameraViewChanged;

	private static bool firstCameraOn;

	public static bool isFirstCameraOn
	{
		get { return firstCameraOn; }
		set
		{
			firstCameraOn = value;
			if (CameraViewChanged != null)
				CameraViewChanged(value);
		}
	}
}

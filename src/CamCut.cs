/*
 * One shot of a cutscene: the camera to cut to and how long it stays.
 */
using System;

[Serializable]
public class CamCut
{
	public CameraScript cam;
	public float activeTime;
}

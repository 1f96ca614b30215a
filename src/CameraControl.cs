/*
 * Drives the main camera from camera scripts. A cut names the script that poses the camera, at a
 * priority: the highest priority with a script wins, and cutting to null at a priority gives the
 * camera back to the lower ones. A cross fade eases from the camera's pose at its start to the new
 * script's pose. Additive cameras then change the pose in the order they were added. With
 * updateAutomatically off the camera is left to whoever moves it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public Camera mainCamera;
	public bool updateAutomatically = true;

	private SortedDictionary<int, CameraScript> cuts = new SortedDictionary<int, CameraScript>();
	private List<CameraScript> additiveCameras = new List<CameraScript>();

	private float fadeStart;
	private float fadeDuration;
	private Vector3 fadeFromPosition;
	private Quaternion fadeFromRotation;

	private CameraScript current
	{
		get
		{
			CameraScript found = null;
			foreach (KeyValuePair<int, CameraScript> cut in cuts)
				if (cut.Value != null)
					found = cut.Value;
			return found;
		}
	}

	private void Awake()
	{
		if (mainCamera == null)
			mainCamera = GetComponentInChildren<Camera>();
	}

	public void HardCut(CameraScript target)
	{
		HardCut(target, 0);
	}

	public void HardCut(CameraScript target, int priority)
	{
		if (target == null)
			cuts.Remove(priority);
		else
			cuts[priority] = target;
		fadeDuration = 0f;
		UpdateCamera();
	}

	public void CrossFade(CameraScript target, float duration)
	{
		fadeFromPosition = mainCamera.transform.position;
		fadeFromRotation = mainCamera.transform.rotation;
		cuts[0] = target;
		fadeStart = Time.time;
		fadeDuration = duration;
	}

	public void AddAdditiveCamera(CameraScript additive)
	{
		if (!additiveCameras.Contains(additive))
			additiveCameras.Add(additive);
	}

	public void RemoveAdditiveCamera(CameraScript additive)
	{
		additiveCameras.Remove(additive);
	}

	private void LateUpdate()
	{
		if (updateAutomatically)
			UpdateCamera();
	}

	private void UpdateCamera()
	{
		CameraScript script = current;
		if (script == null || mainCamera == null)
			return;
		Transform cam = mainCamera.transform;
		Vector3 pos = cam.position, forward = cam.forward, up = cam.up;
		script.GetPositionAndLookVector(ref pos, ref forward, ref up);
		foreach (CameraScript additive in additiveCameras)
			if (additive != null)
				additive.GetPositionAndLookVector(ref pos, ref forward, ref up);
		Quaternion rotation = forward.sqrMagnitude > 0f ? Quaternion.LookRotation(forward, up) : cam.rotation;
		if (fadeDuration > 0f && Time.time - fadeStart < fadeDuration)
		{
			float t = (Time.time - fadeStart) / fadeDuration;
			pos = Vector3.Lerp(fadeFromPosition, pos, t);
			rotation = Quaternion.Lerp(fadeFromRotation, rotation, t);
		}
		cam.position = pos;
		cam.rotation = rotation;
	}
}

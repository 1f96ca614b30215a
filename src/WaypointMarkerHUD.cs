/*
 * Marks on the HUD where each shown waypoint lies on the screen; screens over the game turn it off.
 */
using UnityEngine;

public class WaypointMarkerHUD : MonoBehaviour
{
	public Texture2D marker;

	private bool markersEnabled = true;

	public void Enable()
	{
		markersEnabled = true;
	}

	public void Disable()
	{
		markersEnabled = false;
	}

	private void OnGUI()
	{
		CameraControl control = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
		if (!markersEnabled || control == null || control.mainCamera == null)
			return;
		foreach (Waypoint waypoint in FindObjectsOfType(typeof(Waypoint)))
		{
			Renderer shown = waypoint.GetComponentInChildren<Renderer>();
			if (shown == null || !shown.enabled)
				continue;
			Vector3 pos = control.mainCamera.WorldToScreenPoint(waypoint.transform.position);
			if (pos.z <= 0)
				continue;
			Rect r = GUIMaster.Get(GUILink_hud.player_marker_arrow);
			GUI.DrawTexture(new Rect(pos.x - r.width / 2, Screen.height - pos.y - r.height / 2, r.width, r.height), marker);
		}
	}
}

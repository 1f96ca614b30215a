// Stand-in for PUN's InputToEvent demo utility: put on a camera, it casts a ray through the mouse each frame and sends OnClick to the object pressed and released on.
using UnityEngine;

public class InputToEvent : MonoBehaviour
{
	public static GameObject goPointedAt;
	public static Vector3 inputHitPos;

	GameObject pressed;

	void Update()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null)
			cam = Camera.main;
		RaycastHit hit;
		goPointedAt = null;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			goPointedAt = hit.collider.gameObject;
			inputHitPos = hit.point;
		}
		if (Input.GetMouseButtonDown(0))
			pressed = goPointedAt;
		if (Input.GetMouseButtonUp(0))
		{
			if (pressed != null && pressed == goPointedAt)
				pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			pressed = null;
		}
	}
}

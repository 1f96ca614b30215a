/*
 * SetActive cross-fades the CameraControl, found once by tag and cached, to cam over 0.5 seconds.
 */
using UnityEngine;

public class SetCamActive : MonoBehaviour
{
	protected CameraControl _camControl;
	protected CameraControl camControl 
	{
		get 
		{
			if(_camControl == null)
			{
				_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
			}
			return _camControl;
		}
	}
	
	public CameraScript cam;
	
	public void SetActive()
	{
		camControl.CrossFade(cam, 0.5f);
	}
}

/*
 * Airlock phase screen. Activate shows the airlock renderers, leaves any Animation on them stopped
 * at its first frame and enables the child Phase6Gameplay and Phase6Feeback components. It also
 * hard-cuts to cameraScript when one is set. Deactivate hides the renderers and disables those two
 * components.
 */
using UnityEngine;

public class Phase6 : InterfaceScreen
{	
	public Renderer[] airlockRenders;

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
	
	public CameraScript cameraScript;
	
	protected override void Activate()
	{
		base.Activate();
		
		foreach(var rend in airlockRenders)
		{
			rend.enabled = true;
			if(rend.animation)
			{
				// Rewind then Stop leaves the animation parked at its start, ready to be played
				// later.
				rend.animation.Rewind();
				rend.animation.Stop();
			}
		}
		
		GetComponentInChildren<Phase6Gameplay>().enabled = true;
		GetComponentInChildren<Phase6Feeback>().enabled = true;
		
		if(cameraScript != null)
		{
			camControl.HardCut(cameraScript);
		}
	}
	
	protected override void Deactivate ()
	{
		foreach(var rend in airlockRenders)
		{
			rend.enabled = false;
		}

		GetComponentInChildren<Phase6Gameplay>().enabled = false;
		GetComponentInChildren<Phase6Feeback>().enabled = false;
	}
}

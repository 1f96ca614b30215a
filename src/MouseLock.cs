/*
 * Each frame, locks the cursor unless a registered element reports itself active; inside the
 * editor, lockInEditor decides instead of always locking.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MouseLock : MonoBehaviour 
{
	public bool lockInEditor;
	public bool showInEditor;
	
	bool shown;
	bool locked;
	List<MouseElement> elements = new List<MouseElement>();
	
	public interface MouseElement
	{
		bool isActive {get;}
	}
	
	bool elementActive {
		get {
			// One active element is enough to free the cursor; with no elements registered, the
			// cursor stays locked.
			return elements.Any (e=>e.isActive);
		}
	}
	
	public void RegisterElement(MouseElement element)
	{
		elements.Add (element);
	}
	
	public void UnRegisterElement(MouseElement element)
	{
		elements.Remove (element);
	}

	protected void Update ()
	{
		Screen.lockCursor = elementActive ? false : Application.isEditor ? lockInEditor : true;
	}
}

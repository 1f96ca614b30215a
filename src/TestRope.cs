/*
 * Spawns two prefab instances and an empty middle object, then draws a rope through the three
 * transforms. Each frame the middle is moved to the ends' midpoint plus sine offsets, so the rope
 * sways. Pressing A removes the line.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestRope : MonoBehaviour {

	public GameObject prefabObj1;
	public GameObject prefabObj2;
	private GameObject obj1;
	private GameObject obj2;
	private GameObject middle;

	private SpringJoint handle1;
	private SpringJoint handle2;

	Rope rope;
	RopeGraphics ropeGraphics;

	public float scaleX=0.6f;
	public float scaleY=0.5f;

	public float speedX=1.2f;
	public float speedY=1.3f;

	// Use this for initialization
	void Awake () 
	{
		obj1 = Instantiate(prefabObj1) as GameObject;
		obj2 = Instantiate(prefabObj2) as GameObject;

		middle=new GameObject();

		ropeGraphics = new RopeGraphics(new List<Transform>{obj1.transform,middle.transform,obj2.transform});
		ropeGraphics.Width = 0.05f;
		ropeGraphics.NumberSamples = 4;
		ropeGraphics.SetMaterial(Resources.Load("rope_material") as Material);

		ropeGraphics.startColor=Color.white;
		ropeGraphics.endColor=Color.white;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.A) && ropeGraphics!=null)
		{
			// Once the rope is nulled, both branches are skipped for the rest of the object's
			// life.
			Destroy(ropeGraphics.line.gameObject);
			ropeGraphics = null;
		}

		if(ropeGraphics != null)
		{
			// Ends at (0,0,0) and (2,0,0) give a midpoint of (1,0,0). When sin(Time.time*speedX)
			// is 1, x becomes 1.6.
			Vector3 middlev=(obj1.transform.position+obj2.transform.position)/2f;
			middlev.x += Mathf.Sin(Time.time*speedX)*scaleX;
			middlev.y += Mathf.Sin(Time.time*speedY)*scaleY;

			// The middle object has no parent, so its local position equals its world position.
			middle.transform.localPosition=middlev;

			ropeGraphics.Update();
		}
	}

}

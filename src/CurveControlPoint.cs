/*
 * Holds one path point with a single tangent line shared by its incoming and outgoing handles,
 * placed at signed offsets ctrlIn and ctrlOut along tangentDirection.
 */
using UnityEngine;

[System.Serializable]
public class CurveControlPoint
{
	public Vector3 position;
	public Vector3 tangentDirection;
	public float ctrlIn = -1f, ctrlOut = 1f;
	
	public Vector3 inPoint
	{
		get { return position + ctrlIn * tangentDirection;}
		// Setting a handle re-aims the shared tangent, so the opposite handle swings to stay
		// collinear; a zero-length offset is ignored.
		set {
			Vector3 sub = position - value; 
			float len = sub.magnitude;
			if (len > 0)
			{
				tangentDirection = sub / len;
				ctrlIn = -len;
			}
		}
	}
	
	public Vector3 outPoint
	{
		get { return position + ctrlOut * tangentDirection;}
		set {
			Vector3 sub = value - position; 
			float len = sub.magnitude;
			if (len > 0)
			{
				tangentDirection = sub / len;
				ctrlOut = len;
			}
		}
	}

	public void Invert()
	{
		// For a path run backwards: the outgoing handle becomes the incoming one and back.
		float c = ctrlIn;
		ctrlIn = -ctrlOut;
		ctrlOut = -c;
		tangentDirection = -tangentDirection;
	}

	public CurveControlPoint(Vector3 pos, Vector3 tangent){
		position = pos;
		tangentDirection = tangent;
	}

}

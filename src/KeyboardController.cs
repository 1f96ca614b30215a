/*
 * Reads four Unity input axes fresh on each get into slots 0–3, negating "Vertical" in slot 2, and
 * always leaves slots 4–5 at 0.
 */
using UnityEngine;

public class KeyboardController : InputController
{
	private float[] _input = new float[6];
	
	public override float[] input
	{
		get
		{
			_input[0] = Input.GetAxis("Vertical_2");
			_input[1] = Input.GetAxis("Horizontal");
			_input[2] = -Input.GetAxis("Vertical");
			_input[3] = Input.GetAxis("Horizontal_2");
			
			_input[4] = 0.0f;
			_input[5] = 0.0f;
			
			return _input;
        }
	}
}

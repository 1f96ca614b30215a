/*
 * Scrolls the renderer's main texture at speed per second, starting from its current offset.
 */
using UnityEngine;

public class AnimateUV : MonoBehaviour
{
    public Renderer renderer;

    public Vector2 speed;

    private Vector2 offset;
    
    void Start ()
	{
	    if (renderer != null)
	    {
	        offset = renderer.material.GetTextureOffset("_MainTex");
	    }
	}

	void Update ()
	{
	    if (renderer == null)
	    {
	        return;
	    }

	    offset += speed * Time.deltaTime;
	    // Wrapping each axis into (-1, 1) keeps the offset small; % keeps the sign for negative
	    // speeds.
	    offset = new Vector2(offset.x%1, offset.y%1);

	    if (renderer != null)
	    {
	        renderer.material.SetTextureOffset("_MainTex", offset);
	    }
	}
}

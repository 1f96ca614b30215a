/*
 * Redraws a line renderer every frame as a smoothed curve through the listed transforms. Update
 * copies their positions into a padded control array, CatmullRom.GetCurve samples that array, and
 * the samples become the line's vertices. When the object is selected in the editor, it also shows
 * the straight links between consecutive transforms.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used to draw a Catmull-Rom curve through the given points
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class Cable : MonoBehaviour 
{
	public List<Transform> transforms;
	public int numberSamples = 3;
	
	private LineRenderer _lineRenderer;
	
	private Vector3[] inPositions;
	private Vector3[] outPositions;
	
	#region MONO
	protected void Awake()
	{
		_lineRenderer = GetComponent<LineRenderer>();
	}
	
	protected void Update ()
	{
		//use Catmull rom to sample and draw our transforms
		ResamplePositions();
	}
	
	private void ResamplePositions()
	{
		// The first and last positions are duplicated, so transforms A, B, C give the five control
		// points A, A, B, C, C. The list must hold at least one transform. The array is
		// reallocated only when this count changes.
		var count = transforms.Count + 2;
		if(inPositions == null || inPositions.Length != count)
		inPositions = new Vector3[count];
		
		inPositions[0] = transforms[0].position;
		for(int i=0 ; i<transforms.Count ; i++)
		{
			inPositions[i+1] =  transforms[i].position;
		}
		inPositions[count-1] = transforms[transforms.Count - 1].position;
		
		// If sampling fails, the line keeps the vertices from the previous frame.
		if(!CatmullRom.GetCurve(inPositions, out outPositions, numberSamples)) return;

		var outCount = outPositions.Length;
		_lineRenderer.SetVertexCount(outCount);
		for(int i=0 ; i<outCount ; i++) 
		{
			_lineRenderer.SetPosition(i, outPositions[i]);
		}
	}
	
	protected void OnDrawGizmosSelected ()
	{
		int count = transforms.Count - 1;
		
		// With fewer than two transforms there is no link to draw.
		if(count <= 0) return;
		
		Gizmos.color = Color.red;
		for(int i=0 ; i<count ; i++)
		{
			Gizmos.DrawLine(transforms[i].position, transforms[i+1].position);
		}
	}
	#endregion
}

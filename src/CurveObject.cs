/*
 * Editor component that keeps a list of control points and builds a cached CompoundedCurve from
 * them: one Bezier between each neighbouring pair, plus a closing segment when circle is set.
 * Edits call MarkDirty to drop the cache, and the curve property rebuilds it on the next read.
 * Fewer than two points yield no curve.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CurveObject : MonoBehaviour
{
	#region Inspector

	private CompoundedCurve curveSequence;
	public bool circle = false;
	public bool drawGizmos = true;

	public List<CurveControlPoint> points = new List<CurveControlPoint>();

// Selected points in Editor: may be null

	public CurveControlPoint current 
	{
		// Any index outside the list, including the default -1, reads as no selection; assigning a
		// point not in the list sets -1.
		get {return (_current >=0 && _current < points.Count) ? points[_current] : null ;}
		set { _current = points.IndexOf(value);}
	}

	public int _current = -1;

	public float handleScale = 1;
	public bool drawRelativeToThis = true;

	#endregion

	#region Curve Construction

	public bool dirty { get { return curveSequence == null; } }

	public Curve curve
	{
		get
		{
			if (dirty)
				curveSequence = GenerateCurve(points);
			return curveSequence;
		}
	}
	
    public void MarkDirty()
	{
		curveSequence = null;
	}

	private Curve CreateCurveFromPoints (CurveControlPoint p1, CurveControlPoint p2)
	{
		// The first point's outgoing handle and the second point's incoming handle become the
		// inner control points.
		return new Bezier(p1.position, p1.outPoint, p2.inPoint, p2.position);
	}

    private CompoundedCurve GenerateCurve(List<CurveControlPoint> ccpl)
	{
		if (ccpl.Count >= 2)
		{
			CompoundedCurve cc = new CompoundedCurve();
			CurveControlPoint ccp = ccpl[0];

			for (int i = 1; i < ccpl.Count; i++)
			{
				cc.Add(CreateCurveFromPoints(ccp, ccpl[i]));
				ccp = ccpl[i];
			}

			if (circle)
			{
				cc.Add(CreateCurveFromPoints(ccp, ccpl[0]));
			}

			// Near-straight segments become Line objects, with tolerance 0.001 on the direction
			// dot products.
			cc.ReplaceStraightBeziersByLines(0.001f);

			return cc;
		}
			
		return null;
	}

	#endregion
	#region Curve Editing
	
	// Gebe gueltige Indices fuer Liste zurueck
    private CurveControlPoint GetPointAtIndex(int index)
    {
		// Out-of-range indices return null for an open path; for a circle they go through
		// Arrays.Cycle with the point count.
		if (index < 0 || index >= points.Count)
		{
			if (!circle)
				return null;
		}

		index = Arrays.Cycle(index, points.Count);
		return points[index];
    }

    private void UpdateTangents(int index)
    {
    }

    public void UpdateTangents(CurveControlPoint pt)
    {
    }

    private void UpdateTangents(CurveControlPoint prev, CurveControlPoint mid, CurveControlPoint next)
    {
    }

	// Drehe Kurve um 
	public void Invert()
	{
		// Each point's outgoing handle becomes its incoming one, and reversing the order makes the
		// path run the other way along the same shape.
		MarkDirty();
		foreach (var c in points)
		{
			c.Invert();
		}
		points.Reverse();
	}

    // Sortiere Kurvenpunkte um Gameobjektmittelpunkt
    public void Center()
    {
		MarkDirty();
		Vector3 total = Vector3.zero;
		foreach (var p in points)
			total += p.position;
		// Shifts every point by one offset so that their average lands on transform.position;
		// points at 0 and 10 with the object at 20 move to 15 and 25.
		total /= points.Count;
		
		Vector3 diff = transform.position - total;
		
		foreach (var p in points)
			p.position += diff;
    }

    // Ziehe Skalierung in Kurve ein
    public void Scale()
    {
		MarkDirty();
        var s = transform.localScale;

		foreach (var p in points)
		{
            p.position = Vector3.Scale(p.position, s);

            // Each handle length is rescaled by scaling its handle vector and keeping its sign;
            // ctrlOut 2 along x with scale (3,1,1) becomes 6, while tangentDirection itself is not
            // rescaled.
            var t = p.tangentDirection * p.ctrlIn;
            var ctrlSign = Mathf.Sign(p.ctrlIn);
            t = Vector3.Scale(t, s);
		    p.ctrlIn = ctrlSign * t.magnitude;
						              

            t = p.tangentDirection * p.ctrlOut;
            ctrlSign = Mathf.Sign(p.ctrlOut);
            t = Vector3.Scale(t, s);
		    p.ctrlOut = ctrlSign * t.magnitude;
		}		
		// Resetting the scale afterwards keeps the object from being scaled twice.
		transform.localScale = Vector3.one;
	}
	
	// Nachfolgender Kurvenpunkt, Werte von vorherigem Punkt
	private CurveControlPoint GetNewPoint(CurveControlPoint from)
	{
		if (from == null && points.Count > 0)
			from = points [points.Count-1];
		
		Vector3 pos, tan;
		
		if (from == null)
		{
			pos = transform.position;
			tan = transform.forward;
		}
		else
		{
			// A new point lies 10 units along world forward from the previous one and takes that
			// direction as its tangent; with no points it uses the object's position and forward.
			pos = from.position + Vector3.forward * 10;

			tan = (pos - from.position).normalized;
		}
		return new CurveControlPoint(pos, tan);
	}
	
	public void AddAfter(CurveControlPoint cp)
	{
		MarkDirty();
		int index = points.IndexOf(cp);
		// Unknown or null points are appended at the end.
		if (index < 0) index = points.Count-1;
		index ++;
		
		points.Insert(index, GetNewPoint(cp));
		UpdateTangents(index);
	}
	
	public void Delete(CurveControlPoint cp)
	{
		MarkDirty();
		int index = points.IndexOf(cp);
		if (index < 0)
			return;

		points.RemoveAt(index);
		UpdateTangents(index);
	}

    #endregion

	void OnDrawGizmos()
	{
		// The offset lets points be stored relative to the object when drawRelativeToThis is set.
		if (drawGizmos && curve != null)
		    curve.DrawGizmos(drawRelativeToThis ? transform.position : Vector3.zero, 100);
    }
}

/*
 * Integer rectangle stored as position plus size, with Rect-style edge accessors, containment
 * tests, aspect fitting and implicit conversions to and from Unity's Rect, each field rounded.
 * Setting a min edge moves that edge while the opposite max edge stays fixed, whereas setting a
 * max edge only changes the size.
 */
using UnityEngine;

public struct IntRect {
	public IntRect(IntRect source) : this( source.x, source.y, source.width, source.height ) {}
	public IntRect(int x, int y, int width, int height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public int x, y, width, height;
	
	public int xMin {
		get { return x; }
		// Uses the old x so the right edge stays put: x 2, width 8, xMin set to 4 gives x 4, width
		// 6, right edge still 10.
		set {
			width = xMax - value;
			x = value;
		}
	}
	
	public int xMax	{
		get { return x + width; }
		set { width = value - x; }
	}
	
	public int yMin {
		get { return y; }
		set {
			height = yMax - value;
			y = value;
		}
	}
	
	public int yMax	{
		get { return y + height; }
		set { height = value - y; }
	}
	
	public Vector2 center {
		get { return new Vector2( x + width * 0.5f, y + height * 0.5f ); }
		set {
			// Keeps the size; the corner is rounded, so with odd sizes the centre can land half a
			// unit off.
			x = Mathf.RoundToInt( value.x - width * 0.5f );
			y = Mathf.RoundToInt( value.y - height * 0.5f );
		}
	}
	
	public bool Contains(Vector2 p ) {
		return Contains( p.x, p.y );
	}
	
	public bool Contains( float x, float y ) {
		// Min edges count as inside, max edges as outside.
		return (x >= xMin && x < xMax) && 
			   (y >= yMin && y < yMax);
	}
	
	/// <summary>
	/// Clips a copy to each overlapping rect in turn, giving the area shared with all of them.
	/// Returns null as soon as one rect does not overlap the running result; edges that only touch
	/// do not overlap.
	/// </summary>
	public IntRect? Intersection( params IntRect[] rects ) {
		IntRect rect = new IntRect(this);
		foreach (var b in rects) {
			if( (b.xMin < rect.xMax && b.xMax > rect.xMin) &&
				(b.yMin < rect.yMax && b.yMax > rect.yMin) ) {

				if( b.xMin > rect.xMin && b.xMin < rect.xMax ) rect.xMin = b.xMin;
				if( b.xMax > rect.xMin && b.xMax < rect.xMax ) rect.xMax = b.xMax;
				if( b.yMin > rect.yMin && b.yMin < rect.yMax ) rect.yMin = b.yMin;
				if( b.yMax > rect.yMin && b.yMax < rect.yMax ) rect.yMax = b.yMax;
			}
			else return default(IntRect?);
		}

		return rect;
	}
	
	public static IntRect MinMaxRect( int left, int top, int right, int bottom) {
		return new IntRect(left, top, right - left, bottom - top);
	}
	
	/// <summary>
	/// Changes this rect in place and returns a copy. E.g. 100x50 into 200x200 with ScaleToFit:
	/// the ratios are 2 and 4, so width 200, height 100, y 50; ScaleAndCrop takes 4 instead.
	/// </summary>
	public IntRect Fit(IntRect tgt, ScaleMode scaleMode) {
		if( scaleMode == ScaleMode.StretchToFill ) {
			x = tgt.x;
			y = tgt.y;
			width = tgt.width;
			height = tgt.height;
		}
		else {
			var targetAspect = tgt.width / (float)width;
			var targetAspectInverted = tgt.height / (float)height;
			if( scaleMode == ScaleMode.ScaleToFit && targetAspect < targetAspectInverted ||
				scaleMode == ScaleMode.ScaleAndCrop && targetAspect >= targetAspectInverted ) {
					width = tgt.width;
					height = Mathf.RoundToInt( height * targetAspect );
					x = tgt.x;
					y = Mathf.RoundToInt( tgt.y + (tgt.height - height) * 0.5f );
			}
			else {
				width = Mathf.RoundToInt( width * targetAspectInverted );
				height = tgt.height;
				x = Mathf.RoundToInt( tgt.x + (tgt.width - width) * 0.5f );
				y = tgt.y;
			}
		}
		return this;
	}
	
	public void Fit(int width, int height, ScaleMode scaleMode ) {
		Fit( new IntRect( 0, 0, width, height ), scaleMode );
	}
	
	public override string ToString() {
		return string.Format("[IntRect: x={0}, y={1}, w={2}, h={3}]",x,y,width,height);
	}
	
	public override int GetHashCode() {
		return base.GetHashCode();
	}
	
	public override bool Equals(object obj) {
		if( obj == null ) return false; 
		if( obj is IntRect ) {
			return this == (IntRect)obj;
		}
		return false;
	}
	
	public static bool operator ==(IntRect a, IntRect b) {
		return a.x == b.x && a.y == b.y && a.width == b.width && a.height ==b.height;
	}
	
	public static bool operator !=(IntRect a, IntRect b) {
		return !(a == b);
	}
	
	public static implicit operator Rect(IntRect r) {
		return new Rect(r.x, r.y, r.width, r.height );
	}
	
	public static implicit operator IntRect(Rect r) {
		return new IntRect( 
			Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), 
			Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height) );
	}
}

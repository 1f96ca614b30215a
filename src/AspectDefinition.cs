/*
 * Keeps a GUI rectangle's place and size consistent when its screen context changes.
 * ConvertRectToNewContext first moves the rect so its anchor point keeps the same relative
 * position in the new context. It then scales the rect around that anchor by a per-axis factor
 * chosen by the aspect type. The anchor is a point in the rect's own 0 to 1 space. The scale grows
 * with the context size at a configurable rate, optionally multiplied by a DPI factor.
 */
using UnityEngine;
    
[System.Serializable]
public class AspectDefinition {
    
	[System.Serializable]
	public class AnchorSettings {
		
		public PivotType anchorType;

		
		/// <summary>
		/// Defaults to the rect's centre; (0,0) maps to the rect's x and y corner and (1,1) to the
		/// opposite one.
		/// </summary>
		[SerializeField]
		private Vector2 _anchorPoint = new Vector2(0.5f,0.5f);
		public Vector2 anchorPoint
        {
            get
            {
                return _anchorPoint;
            }
            set
            {
                Vector2 point = value;
				// Fixed alignment snaps each axis to 0, 0.5 or 1 by doubling, rounding and
				// halving, which turns 0.3 into 0.5, 0.2 into 0 and 0.8 into 1. The type must be
				// set before the point for this to apply.
				if (anchorType == PivotType.fixedAlign) {
					point *= 2;
	                point.x = Mathf.Clamp01(Mathf.Round(point.x) / 2);
					point.y = Mathf.Clamp01(Mathf.Round(point.y) / 2);
				}

                _anchorPoint = point;   
            }
        }
		
		public AnchorSettings()
		{
			
		}
		
		public AnchorSettings(PivotType type, Vector2 point)
		{
			anchorType = type;
			// Assigns the field directly, so a point given here is not snapped.
			_anchorPoint = point;
		}
	}
	
	[System.Serializable]
	public class AspectSettings
	{
		public AspectType aspectType;
		
		/// <summary>
		/// Growth rate per doubling of the context size, used in GetScaleMultiplier: 0 keeps the
		/// pixel size, and 1 scales in step with the resolution.
		/// </summary>
		public float scalePercentage = 1; //zoom is the same as scale..
		/// <summary>
		/// Multiplies every scale factor only when scaleWithDPI is true.
		/// </summary>
		[HideInInspector]
		public float dpiFactor = 1; 
		
		public AspectSettings()
		{
			
		}
		
		public AspectSettings (AspectType type, float perc, float dpiFactor)
		{
			aspectType = type;
			scalePercentage = perc;
			this.dpiFactor = dpiFactor;
 		}
	}
	
	public enum AspectType
	{
		scaleWithResolution,
		keepPixelSize,
		scaleHeight,
		scaleWidth,
		scaleHeightOnly,
		scaleWidthOnly,
		scaleSmart
	}
	
	public enum PivotType
	{
		fixedAlign,
		freeAlign
	}
	
	
	public AnchorSettings anchor = new AnchorSettings();
	
	
	public AspectSettings aspect = new AspectSettings();
	
	public bool scaleWithDPI = false; 
	    
	/// <summary>
	/// Initializes a new instance of the <see cref="AspectDefinition"/> class.
	/// </summary>
	public AspectDefinition()
	{
		
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AspectDefinition"/> class.
	/// </summary>
	/// <param name='anchor'>
	/// Anchor Settings
	/// </param>
	/// <param name='aspect'>
	/// Aspect Settings
	/// </param>
	/// <param name='scale'>
	/// Should we scale with dpi
	/// </param>
	public AspectDefinition( AnchorSettings anchor, AspectSettings aspect, bool scale )
	{
		// Stores the given settings instances, so later changes to them show through in this
		// definition.
		this.anchor = anchor;
		this.aspect = aspect;
		this.scaleWithDPI = scale;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AspectDefinition"/> class.
	/// </summary>
	/// <param  name="def">
 	/// Aspect Definition
	/// </param>
	public AspectDefinition( AspectDefinition def )
	{
		// Builds new settings objects so the copy shares nothing with def. The point goes through
		// the constructor, so it is not snapped again.
		anchor = new AnchorSettings( def.anchor.anchorType, def.anchor.anchorPoint );
		aspect = new AspectSettings( def.aspect.aspectType, def.aspect.scalePercentage, def.aspect.dpiFactor );
		scaleWithDPI = def.scaleWithDPI;
	}
	
	  
	/// <summary>
	/// TransformToRect the give vector to a range 0 to 1 given the rect
	/// </summary>
	/// <param name='vec'>
	/// Vector.
	/// </param>
	/// <param name='bbx'>
	/// Bbx.
	/// </param>
	public static Vector2 TransformToRect( Vector2 vec, Rect bbx ){
		// Maps a point into the rect's 0 to 1 space. A zero width or height gives infinity or NaN
		// rather than an exception.
		return new Vector2( ( vec.x - bbx.x ) / bbx.width, ( vec.y - bbx.y ) / bbx.height );
	}
	
	/// <summary>
	/// TransformFromRect the give vector to a range of the rect
	/// </summary>
	/// <param name='vec'>
	/// Vector.
	/// </param>
	/// <param name='bbx'>
	/// Bbx.
	/// </param>
	public static Vector2 TransformFromRect( Vector2 vec, Rect bbx ){
		// Inverse of TransformToRect: (0.5,0.5) in a rect at (100,100) sized 200 by 100 gives
		// (200,150).
		return new Vector2( bbx.x + vec.x * bbx.width, bbx.y + vec.y * bbx.height );
	}
	
	/// <summary>
    /// Gets the anchor point offset.
    /// </summary>
    /// <returns>The anchor point offset.</returns>
    /// <param name="oldPixelRect">Old pixel rect.</param>
    /// <param name="oldContext">Old context.</param>
    /// <param name="newContext">New context.</param>
    public Vector2 GetAnchorPointOffset(Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
		
        // Example with anchor (0.5,0.5), rect (100,100,200,100), and contexts at the origin sized
        // 800 by 600 (old) and 1600 by 1200 (new). The anchor is at (200,150), which is
        // (0.25,0.25) of the old context and (400,300) in the new one, so the offset is (200,150).
        Vector2 oldPos = TransformFromRect( anchor.anchorPoint, oldPixelRect );
        Vector2 positionInContext = TransformToRect( oldPos, oldContext );
        Vector2 newPos = TransformFromRect( positionInContext, newContext );

        return newPos - oldPos;
    }
	
    
	/// <summary>
	/// Gets the scale multiplier.
	/// </summary>
	/// <returns>The scale multiplier.</returns>
	/// <param name="type">Type.</param>
	/// <param name="oldPixelRect">Old pixel rect.</param>
	/// <param name="oldContext">Old context.</param>
	/// <param name="newContext">New context.</param>
	Vector2 GetScaleMultiplier( AspectType type, Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
        
		// Each factor is (1 + scalePercentage) raised to log2 of the new over the old context
		// size. With rate 1 and a doubled width, 2 to the power 1 gives 2; with 0.5 it gives 1.5;
		// with 0 it is always 1. An axis a case does not set stays 1, and an unlisted type returns
		// (1,1).
		Vector2 scaleMult = new Vector2( 1, 1 );
		
        float originalPixelRatio = oldPixelRect.width / oldPixelRect.height;
        
		switch ( type )
        {
            case AspectType.scaleWithResolution:
                scaleMult.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.width / oldContext.width, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                scaleMult.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.height / oldContext.height, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                break;
            case AspectType.keepPixelSize:
                scaleMult.x *= ( scaleWithDPI ? aspect.dpiFactor : 1 );
                scaleMult.y *= ( scaleWithDPI ? aspect.dpiFactor : 1 );
                break ;
            case AspectType.scaleWidth:
                scaleMult.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.width / oldContext.width, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                // Substituting the ratio reduces this to scaleMult.x, so the rect keeps its aspect
                // while width drives the scale. The scaleHeight case mirrors this.
                scaleMult.y = oldPixelRect.width * scaleMult.x / originalPixelRatio / oldPixelRect.height;
                break;
            case AspectType.scaleHeight:
                scaleMult.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.height / oldContext.height, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                scaleMult.x = oldPixelRect.height * scaleMult.y * originalPixelRatio / oldPixelRect.width;
                break;
            case AspectType.scaleHeightOnly:
                scaleMult.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.height / oldContext.height, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                break;
            case AspectType.scaleWidthOnly:
                scaleMult.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.width / oldContext.width, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                break;
            case AspectType.scaleSmart:
                
				// The new context's ratio is compared with the rect's own ratio, not the old
				// context's. When the context is relatively taller, height drives the scale;
				// otherwise width does, and the other axis follows to keep the rect's aspect.
				float newPixelRatio = newContext.width / newContext.height;
                
				//if we want a keep the height the same we need to back calculate what the horizontal scale matches
                if (newPixelRatio < originalPixelRatio) // tall version
                {
                    scaleMult.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.height / oldContext.height, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                    scaleMult.x = oldPixelRect.height * scaleMult.y * originalPixelRatio / oldPixelRect.width;
                }
                else
                {
                    scaleMult.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log( newContext.width / oldContext.width, 2) ) * ( scaleWithDPI ? aspect.dpiFactor : 1 );
                    scaleMult.y = oldPixelRect.width * scaleMult.x / originalPixelRatio / oldPixelRect.height;
                }
                break;
        }
        
        return scaleMult;
    }
    
	/// <summary>
    /// Scales the around anchor point with the given scale
    /// </summary>
    /// <returns>The rect scaled around the anchor point.</returns>
    /// <param name="r">Rect.</param>
    /// <param name="scale">Scale.</param>
    public Rect ScaleAroundAnchor(Rect r, Vector2 scale)
    {
        // Keeps the anchor fixed in screen space. Example: a 200-wide rect with anchor x 0.5,
        // scaled by 2, moves left 100 and becomes 400 wide, so its anchor stays 100 past the old
        // x.
        r.x -= anchor.anchorPoint.x * (r.width * (scale.x - 1));
        r.y -= anchor.anchorPoint.y * (r.height * (scale.y - 1));
        
        r.width *= scale.x;
        r.height *= scale.y;
        
        return r;
    }
    
    /// <summary>
    /// Moves to the point given in screen space.
    /// </summary>
    /// <returns>The to point.</returns>
    /// <param name="r">Rectangle.</param>
    /// <param name="screenPos">Screen position.</param>
    public Rect MoveToPoint(Rect r, Vector2 screenPos)
    {
        // Shifts the rect without resizing it, so that its anchor point lands on screenPos.
        Vector2 anchorPos = TransformFromRect( anchor.anchorPoint, r );
        Vector2 diff = screenPos - anchorPos;
        
        r.x += diff.x;
        r.y += diff.y;
        
        return r;
    }
    
	/// <summary>
	/// Converts the rectangles from old context to new context.
	/// </summary>
	/// <returns>The Converted Rect</returns>
	/// <param name="oldPixelRect">Old pixel rectangle.</param>
	/// <param name="oldContext">Old context.</param>
	/// <param name="newContext">New context.</param>
	public Rect ConvertRectToNewContext(Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
		
         Rect newRect = oldPixelRect;
        
		// move to anchor point
        Vector2 anchorPointDifference = GetAnchorPointOffset( oldPixelRect, oldContext, newContext );
        newRect.x += anchorPointDifference.x;
        newRect.y += anchorPointDifference.y;
		
        // Scaling runs after the move because it keeps the anchor fixed, and the anchor is now at
        // its new place. The factor depends only on sizes, so it reads oldPixelRect. Continuing
        // the example with scaleWithResolution at rate 1, the rect (300,250,200,100) scales by 2
        // to (200,200,400,200), whose anchor is (400,300).
        Vector2 scaleOnAnchor = GetScaleMultiplier( aspect.aspectType, oldPixelRect, oldContext, newContext );
        newRect = ScaleAroundAnchor( newRect, scaleOnAnchor );
        
        return newRect;
    }
	
}

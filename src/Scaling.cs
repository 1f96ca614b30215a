/*
 * Converts a GUI rect laid out in one context rect into another. ConvertRectToNewContext first
 * moves the rect so its anchor point keeps the same relative position within the new context, then
 * scales it around that anchor by factors chosen from aspectType. TransformToRect and
 * TransformFromRect convert between absolute coordinates and 0–1 fractions of a rect.
 */
using UnityEngine;

[System.Serializable]
public class AnchorSettings
{
    public AspectDefinition.PivotType anchorType = AspectDefinition.PivotType.fixedAlign;
    public Vector2 anchorPoint = new Vector2(0.5f,0.5f);

}

[System.Serializable]
public class AspectSettings
{
    public AspectType aspectType;
    public float scalePercentage = 1;
    [HideInInspector]
    public float dpiFactor = 1;
}

[System.Serializable]
public class Aspect
{
    public static Vector2 TransformToRect(Vector2 vec, Rect bbx)
    {
        return new Vector2((vec.x - bbx.x) / bbx.width, (vec.y - bbx.y) / bbx.height);
    }

    public static Vector2 TransformFromRect(Vector2 vec, Rect bbx)
    {
        return new Vector2(bbx.x + vec.x * bbx.width, bbx.y + vec.y * bbx.height);
    }

    public bool scaleWithDPI;
    public AnchorSettings anchor = new AnchorSettings();
    public AspectSettings aspect = new AspectSettings();

    /// <summary>
    /// Example: anchor (0.5, 0.5) on rect (100, 100, 200, 100) gives pt (200, 150); in old context
    /// (0, 0, 800, 600) that is (0.25, 0.25); in new context (0, 0, 1600, 1200) it becomes (400,
    /// 300), so the offset is (200, 150).
    /// </summary>
    public Vector2 GetAnchorPointOffset(Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
        // anchor point in screen space
        Vector2 pt = TransformFromRect(anchor.anchorPoint, oldPixelRect);

        // old context local
        Vector2 oldLocal = TransformToRect(pt, oldContext);
        // in new context
        Vector2 newCoords = TransformFromRect(oldLocal, newContext);

        return newCoords - pt;
    }

    
    /// <summary>
    /// Each growth factor is (1 + scalePercentage) raised to log2 of the context size ratio,
    /// optionally times dpiFactor. With scalePercentage 1 and a doubled width, this gives 2^1 = 2;
    /// with 0.5 and a fourfold width, 1.5^2 = 2.25; with 0, it is always 1. Any axis left unset
    /// stays 1.
    /// </summary>
    Vector2 GetScaleMultiplier(AspectType type, Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
        Vector2 scale = new Vector2(1, 1);
        float pixelRatio = oldPixelRect.width / oldPixelRect.height;
        switch (type) {
            case AspectType.scaleWithResolution:
                {
                    scale.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.width / oldContext.width, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                    scale.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.height / oldContext.height, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                }
                break;
            case AspectType.keepPixelSize:
                {
                    // Ignores the context size; only the DPI factor, if enabled, changes the size.
                    scale.x *= scaleWithDPI ? aspect.dpiFactor : 1;
                    scale.y *= scaleWithDPI ? aspect.dpiFactor : 1;

                }
                break;
            case AspectType.scaleWidth:
                {
                    scale.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.width / oldContext.width, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                    // This reduces to scale.x, so the rect keeps its aspect ratio.
                    scale.y = (oldPixelRect.width * scale.x / pixelRatio) / oldPixelRect.height;
                }
                break;
            
            case AspectType.scaleHeight:
                {
                    scale.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.height / oldContext.height, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                    // This reduces to scale.y, keeping the aspect ratio.
                    scale.x = (oldPixelRect.height * scale.y * pixelRatio) / oldPixelRect.width;
                }
                break;

            case AspectType.scaleHeightOnly:
                {
                    scale.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.height / oldContext.height, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                }
                break;

            case AspectType.scaleWidthOnly:
                {
                    scale.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.width / oldContext.width, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                }
                break;

            case AspectType.scaleSmart:
                {
                    float newRatio = newContext.width / newContext.height;

                    // When the new context is relatively narrower than the rect, height drives the
                    // scale; otherwise width does, with the other axis following to keep the
                    // aspect ratio.
                    if (newRatio < pixelRatio) {
                        scale.y = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.height / oldContext.height, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                        scale.x = (oldPixelRect.height * scale.y * pixelRatio) / oldPixelRect.width;
                    } else {
                        scale.x = Mathf.Pow(1 + aspect.scalePercentage, Mathf.Log(newContext.width / oldContext.width, 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                        scale.y = (oldPixelRect.width * scale.x / pixelRatio) / oldPixelRect.height;
                    }
                }
                break;
        }
        return scale;
    }

    public Rect ScaleAroundAnchor(Rect r, Vector2 scale)
    {
        // Shifts the origin so the anchor point stays put: anchor x 0.5, width 100 and scale 2
        // move x left by 50 while width becomes 200, leaving the center unchanged.
        r.x -= anchor.anchorPoint.x * (r.width * (scale.x - 1));
        r.y -= anchor.anchorPoint.y * (r.height * (scale.y - 1));
        r.width *= scale.x;
        r.height *= scale.y;
        return r;
    }

    /// <summary>
    /// Translates r without resizing so its anchor point lands on screenPos.
    /// </summary>
    public Rect MoveToPoint(Rect r, Vector2 screenPos)
    {
        Vector2 anchorPnt = TransformFromRect(anchor.anchorPoint, r);
        Vector2 off = screenPos - anchorPnt;
        r.x += off.x;
        r.y += off.y;
        return r;
    }

    /// <summary>
    /// The order matters: the offset is measured on the unscaled rect, and the scaling afterwards
    /// keeps the moved anchor point fixed.
    /// </summary>
    public Rect ConvertRectToNewContext(Rect oldPixelRect, Rect oldContext, Rect newContext)
    {
        Rect newR = oldPixelRect;

        // firstly move to new anchor point
        Vector2 offset = GetAnchorPointOffset(oldPixelRect, oldContext,newContext);
        newR.x += offset.x;
        newR.y += offset.y;

        // then scale
        Vector2 scl = GetScaleMultiplier(aspect.aspectType, oldPixelRect, oldContext, newContext);
        newR = ScaleAroundAnchor(newR,scl); 

        return newR;
    }
    
}

/*
 * Turns a cubic Bezier from (0,0) to (1,1) into an easing curve: Ease passes a progress fraction
 * to Bez2D.BezierFunction, which solves for the curve parameter at that x and returns y. Create
 * maps an EasingType to one of four shared preset instances and returns null for any other value.
 */
using UnityEngine;

public class EasingFunction
{
    Bez2D curve;

    public static readonly EasingFunction easeOut = new EasingFunction(new Vector2(0.4f, 0.9f), new Vector2(0.5f, 0.9f));
    public static readonly EasingFunction easeIn = new EasingFunction(new Vector2(0.9f, 0.4f), new Vector2(0.9f, 0.5f));
    public static readonly EasingFunction easeInOut = new EasingFunction(new Vector2(0.42f, 0.0f), new Vector2(0.58f, 1.0f));
    public static readonly EasingFunction easeInOutMild = new EasingFunction(new Vector2(0.1f, 0.0f), new Vector2(0.9f,1));

    public EasingFunction(Vector2 control1, Vector2 control2)
    {
        curve = new Bez2D(control1, control2);
    }

    public float Ease(float val)
    {
        return curve.BezierFunction(val);
    }

    /// <summary>
    /// The presets are shared, so callers all get the same instance; a null result is treated by
    /// FlyInAnimation as linear progress.
    /// </summary>
    public static EasingFunction Create(EasingType type)
    {
        switch (type) {
            case EasingType.easeIn:
                return easeIn;
            case EasingType.easeOut:
                return easeOut;
            case EasingType.easeInOut:
                return easeInOut;
            case EasingType.easeInOutMild:
                return easeInOutMild;
        }
        return null;
    }

}

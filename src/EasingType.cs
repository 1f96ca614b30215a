/// <summary>
/// Five easing options, valued 0 to 4 in declared order.
/// </summary>
public enum EasingType
{
    none,
    easeIn,
    easeOut,
    easeInOut,
    easeInOutMild
}

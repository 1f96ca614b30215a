/*
 * Base for screen regions: keeps the basis rectangle a region was laid out against, exposes its
 * current and layout rectangles, and raises onContextChanged with a new rectangle so nested
 * regions can follow.
 */
using UnityEngine;

public abstract class GUIContext : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private Rect _basis;

    public Rect basis {
        get { return _basis; }
        protected set { _basis = value; }
    }
    
    public void SetBasis(Rect r){
        basis = r;
    }
    
    public abstract Rect currentRect { get; }
    public abstract Rect basisRect { get; set; }
    protected void OnContextChanged(Rect r)
    {
        if (onContextChanged != null) onContextChanged(r);
    }
    public event System.Action<Rect> onContextChanged;
    
    [SerializeField, HideInInspector]
    public string textureGUID;
}

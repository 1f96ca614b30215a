/*
 * A screen region laid out inside a parent context; its layout rectangle is relative to the parent
 * rectangle recorded as basis. In play mode it listens to the parent's onContextChanged, maps its
 * layout through aspect into the parent's new rectangle, and raises its own event so the change
 * cascades down. In the editor it also rescales each child's stored layout, found by scanning the
 * canvas object list. The canvas is reached by walking up the context chain.
 */
using UnityEngine;

public class GUIRectangle : GUIContext
{
    [SerializeField, HideInInspector]
    public GUIContext context;
    
    public override Rect currentRect{
        get { return calculatedRect; }
    }
    
    public override Rect basisRect{
        get { return _rect; }
        set {
                // Only a real change recomputes, against the parent's current rect.
                if (_rect != value) {
                     _rect = value;
                     UpdateRect(context.currentRect);
            }
        }
    }
    
    private Rect calculatedRect;

    [HideInInspector]
    public int depth;
    
    [HideInInspector]
    public int identifier;
    
    [SerializeField, HideInInspector]
    public AspectDefinition aspect = new AspectDefinition();
    
    [SerializeField, HideInInspector]
    private Rect _rect = new Rect(0,0,100,100);
    
    [HideInInspector]
    public bool visibility = true;
    
    [HideInInspector]
    public bool foldout = false;
    
    protected GUICanvas canvas{
        get { return GetCanvas(); }
    }
    
    /// <summary>
    /// Copying the parent's layout as basis gives later conversions their starting rectangle.
    /// </summary>
    public void Init(GUIContext context)
    {
        this.context = context;
        this.basis = context.basisRect;
    }

    public void Reparent(GUIContext context)
    {
        if (Application.isPlaying) {
            this.context.onContextChanged -= UpdateRect;
            context.onContextChanged += UpdateRect;
        }
        this.context = context;
        this.basis = context.basisRect;
    }
    
    private void Awake(){
        // The context must already be assigned here, and OnDestroy removes the same handler under
        // the same condition.
        if (Application.isPlaying) {
            context.onContextChanged += UpdateRect;
        }
    }
    
    private void OnDestroy(){
        if (Application.isPlaying) {
            context.onContextChanged -= UpdateRect;
        }
    }
        
    private void UpdateRect(Rect newRect)
    {
        
        calculatedRect = aspect.ConvertRectToNewContext(basisRect, basis, newRect);
        OnContextChanged(calculatedRect);
        if (Application.isEditor){
            UpdateKids(basisRect);
        }
    }
    
    private void UpdateKids(Rect newRect){
        foreach(GUIRectangle k in canvas.objects){
            if (k.context == this){
                k.UpdateBasisRect(newRect);
            }
        }
    }
    
    private void UpdateBasisRect(Rect newRect){
        // The conversion reads the old basis, so basis may only be replaced afterwards; the
        // recursion then carries the change to grandchildren.
        _rect = aspect.ConvertRectToNewContext(basisRect,basis, newRect);
        basis = newRect;
        UpdateKids(basisRect);
    }
    
    private GUICanvas GetCanvas(){
        if (context is GUICanvas){
            return context as GUICanvas;
        }
        return (context as GUIRectangle).GetCanvas();
    }
    
    /// <summary>
    /// Also true when rectangle is this region itself; false once the chain reaches the canvas.
    /// </summary>
    public bool HasParent(GUIRectangle rectangle){
        if (rectangle == this){
            return true;
        }
        if (context is GUICanvas){
            return false;
        }
        return (context as GUIRectangle).HasParent(rectangle);
    }
    
    
    public static implicit operator Rect(GUIRectangle o){
        return o.currentRect;
    }
}

/*
 * Holds the GUIRectangles under one GameObject and rebuilds its screen rect when the resolution
 * changes. On Awake, each child is registered with GUIMaster under a member of an enum found by
 * name. Create and Add attach new rectangles as children, and Create also sets their depth and
 * initialises them. The objects and usedIdentifiers properties rebuild their lists on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Used as a group of GUIRectangles and GUITexts, on said gameobject.
/// Allows Add and Create.
/// </summary>
public class GUICanvas : GUIContext
{
	
	/// <summary>
	/// Post initialization - adds child objects to lookup list (GUIMaster)
	/// </summary>
	void Awake() // calls late, so we should be able to add all the children to the GUIMaster using reflection if we do it in awake rather than start...
	{
		// Needs a type named GUILink_ plus the lower-case canvas name, with a member named after
		// the lower-case rectangle name; canvas "Hud" with rectangle "Health" maps to
		// GUILink_hud.health. A missing type or member makes Enum.Parse throw.
		foreach(GUIRectangle rect in objects)
		{
			System.Type type = Assembly.GetExecutingAssembly().GetType(CreateEnumName(name));
			GUIMaster.Add((System.Enum)System.Enum.Parse(type, CreateGUILinkName(rect.name)), rect);    
		}
	}
    
	/// <summary>
	/// Creates the name of the GUI link... (matches the GUILinks.cs structure)
	/// </summary>
	/// <returns>
	/// The GUI link name.
	/// </returns>
	/// <param name='rectangleName'>
	/// Rectangle name.
	/// </param>
	public static string CreateGUILinkName( string rectangleName )
	{
			return rectangleName.ToLower();
	}
	
	/// <summary>
	/// Creates the name of the enum...
	/// </summary>
	/// <returns>
	/// Name of the enum.
	/// </returns>
	/// <param name='canvasName'>
	/// Canvas name.
	/// </param>
	public static string CreateEnumName(string canvasName)
	{
		return "GUILink_" + canvasName.ToLower();
	}
	
	/// <summary>
	/// Creates a GUIRectangle handling the identifiers...
	/// </summary>
	/// <param name='o'>
	/// O.
	/// </param>
	public void Create( GUIRectangle o )
	{
			_usedIdentifiers.Add(o.identifier);
    		o.transform.parent = transform;
			// Each new rectangle gets a depth one below the last listed one; the first keeps its
			// own depth.
			if (objects.Count > 0)
        		o.depth = objects[objects.Count-1].depth - 1;
			objects.Add( o );
			// Init runs last, after the rectangle is parented and listed. Add skips both the depth
			// step and Init.
			o.Init(this);
	    
	}
	
	/// <summary>
	/// Add the specified object.
	/// </summary>
	/// <param name='o'>
	/// O.
	/// </param>
	public void Add( GUIRectangle o )
	{
		_usedIdentifiers.Add(o.identifier);
    	o.transform.parent = transform;
		objects.Add( o );
	}
	
	/// <summary>
	/// Remove the specified item.
	/// </summary>
	/// <param name='r'>
	/// GUIRectangle.
	/// </param>
	public void Remove( GUIRectangle r )
	{
		// Only the list entry is removed; usedIdentifiers is rebuilt from the list when read.
		objects.Remove( r );
	}
	
	[SerializeField] [HideInInspector]
	List<GUIRectangle> _objects = new List<GUIRectangle>();
	/// <summary>
	/// List of GUIObjects
	/// </summary>
	public List<GUIRectangle> objects
	{
		get{
			_del.Clear();
			// Unity's overloaded null checks treat destroyed objects as null, so those entries are
			// pruned. Removal waits for a second loop because changing a list while enumerating it
			// throws.
			foreach(GUIRectangle obj in _objects){
				if ( obj == null || !obj ) {
					_del.Add(obj);
					continue;
				}
			}
			
			foreach(GUIRectangle del in _del){
				_objects.Remove(del);
			}
			
			return _objects;
		}
	}
	
	List<GUIRectangle> _del = new List<GUIRectangle>();
	
	List<int> _usedIdentifiers = new List<int>();
	/// <summary>
	/// The used identifiers.
	/// </summary>
	/// <value>
	/// The used identifiers.
	/// </value>
	public List<int> usedIdentifiers
	{
		get{
			// Rebuilt from objects on each read, so entries added in Create and Add are replaced.
			_usedIdentifiers.Clear();
			foreach(GUIRectangle obj in objects){
				_usedIdentifiers.Add(obj.identifier);
			}
			return _usedIdentifiers;
		}
	}
	
  
	/// <summary>
	/// The current rectangle (overriden)
	/// </summary>
	Rect _currentRect;
	public override Rect currentRect
	{
	    get
	    {
	        // Zero-sized until the first Update sets it.
	        return _currentRect;
	    }
	}

    #region Context Resolution Change Handling
	int currentWidth = 0 ;
    int currentHeight = 0;

    /// <summary>
    /// Gets or sets the basis rect.
    /// </summary>
    /// <value>The basis rect.</value>
    public override Rect basisRect
	{
        get
        {
            return basis;
        }
        // Assigned values are discarded, and the getter always returns basis.
        set
        {

        }
    }
    #endregion

	void Update()
	{
		// The stored sizes start at 0, so the first Update always counts as a change and sets the
		// rect.
		if ( currentWidth != Screen.width || currentHeight != Screen.height )
		{
			currentWidth = Screen.width ;
			currentHeight = Screen.height ;		
			
                // reset current resolution context
    	        _currentRect = new Rect( 0 , 0 , Screen.width , Screen.height );
			
			// inform managers that we've changed
			OnContextChanged(currentRect);
		}
	}
	
}

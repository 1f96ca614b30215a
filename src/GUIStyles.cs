/*
 * Serves named GUIStyle objects from one tagged scene object. The static GetStyle overloads find
 * the first exact identifier match in the list, apply any font or size override to that stored
 * style, and return it; with no tagged object they return a new plain style.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIStyles : MonoBehaviour {

    public List<GUIStyleDefinition> styleDefinitions;

    public GUIStyle defaultStyle;

    public bool sort;

    /// <summary>
    /// Searches the scene by tag on every access, and returns null when no tagged object exists.
    /// </summary>
    static GUIStyles instance {
        get {
            GameObject myInstance = GameObject.FindWithTag("GUIStyles");
            if(myInstance) {
                return myInstance.GetComponent<GUIStyles>();
            } else {
                return null;
            }
        }
    }

    public static GUIStyle GetStyle(string identifier) {
        return GetStyle(identifier, null, -1);
    }

    public static GUIStyle GetStyle(string identifier, int fontSize) {
        return GetStyle(identifier, null, fontSize);
    }
    /// <summary>
    /// Overrides change the shared stored style, so later callers see them. A fontSize of zero or
    /// less, such as the -1 from the shorter overloads, keeps the size.
    /// </summary>
    public static GUIStyle GetStyle(string identifier, Font font, int fontSize) {
        if (instance == null) {
            Debug.Log("No instance!!!");
            return new GUIStyle();
        }
        foreach (var styleDefinition in instance.styleDefinitions) {
            if (styleDefinition.identifier == identifier) {
                if (font != null) {
                    styleDefinition.GUIstyle.font = font;
                }
                if (fontSize > 0) {
                    styleDefinition.GUIstyle.fontSize = fontSize;
                }
                return styleDefinition.GUIstyle;
            }
        }
        Debug.Log("GUIStyle with name '" + identifier + "' does not exist!");
        // The fallback takes only the font override and ignores fontSize.
        if (font != null) {
            instance.defaultStyle.font = font;
        }
        return instance.defaultStyle;
    }

    void OnDrawGizmosSelected() {
        if (sort) {
            // Cleared first, so ticking the flag sorts the list once.
            sort = false;
            styleDefinitions.Sort((a, b) => a.identifier.CompareTo(b.identifier));
        }
    }
}

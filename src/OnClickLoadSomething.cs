/*
 * On click, loads a scene or opens a web page, as chosen by ResourceTypeToLoad.
 */
using UnityEngine;

/// <summary>Use with OnClick to Load a new scene or URL as configured.</summary>
/// <remarks>Ensure that the GameObject has an collider or the Update Raycast call will not find it.</remarks>
public class OnClickLoadSomething : MonoBehaviour
{
    public enum ResourceTypeOption : byte { Scene, Web };

    public ResourceTypeOption ResourceTypeToLoad;
    public string ResourceToLoad;

    /// <summary>
    /// ResourceToLoad holds a scene name for Scene and a URL for Web, so the same string serves
    /// both cases.
    /// </summary>
    public void OnClick()
    {
        switch (this.ResourceTypeToLoad)
        {
            case ResourceTypeOption.Scene:
                Application.LoadLevel(this.ResourceToLoad);
                break;
            case ResourceTypeOption.Web:
                Application.OpenURL(this.ResourceToLoad);
                break;
        }
    }
}

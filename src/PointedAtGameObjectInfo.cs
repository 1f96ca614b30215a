/*
 * Each GUI pass, labels the object under the pointer (as tracked by InputToEvent) with its
 * PhotonView's IDs, prefix and ownership, if it has a PhotonView.
 */
using UnityEngine;

/// <summary>Draws info for a PhotonView (if the pointed at GO has one) to the screen.</summary>
[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    private void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView pv = InputToEvent.goPointedAt.GetPhotonView();

            if (pv != null)
            {
                // Mouse y counts from the bottom while GUI y counts from the top, hence
                // Screen.height minus it.
                GUI.Label(new Rect(Input.mousePosition.x+5, Screen.height - Input.mousePosition.y -15, 300, 30),
                    string.Format("ViewID {0} InstID {1} Lvl {2} {3}", pv.viewID, pv.instantiationId, pv.prefix, (pv.isSceneView) ? "scene" : (pv.isMine ? "mine" : "remote")));
            }
        }
    }
}

/*
 * Each GUI pass, when InputToEvent reports an object under the pointer that has a PhotonView,
 * draws that view's IDs and ownership in a label beside the cursor.
 */
using UnityEngine;

[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : Photon.MonoBehaviour
{
    void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView pv = InputToEvent.goPointedAt.GetPhotonView();
            if (pv != null)
            {
                string label = string.Format("ViewID {0} InstID {1} Lvl {2} {3}", pv.viewID, pv.instantiationId, pv.prefix, pv.isSceneView ? "scene" : (pv.isMine ? "mine" : "owner: " + pv.ownerId));
                // Mouse y counts up from the bottom while GUI rects count down from the top, so y
                // is flipped; the label then sits 5 px right of and 15 px above the cursor.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), label);
            }
        }
    }
}

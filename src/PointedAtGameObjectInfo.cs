/*
 * Draws a label beside the mouse showing the PhotonView details of whatever InputToEvent reports
 * as pointed at.
 */
using UnityEngine;


[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    #region UNITY
    private void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView photonView = InputToEvent.goPointedAt.GetPhotonView();
            if (photonView != null)
            {
                // Screen y is flipped because mouse coordinates start at the bottom and GUI
                // coordinates start at the top.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), string.Format("ViewID {0} InstID {1} Lvl {2} {3}", photonView.viewID, photonView.instantiationId, photonView.prefix, (photonView.isSceneView)?"scene":((photonView.isMine)?"mine":"owner: "+photonView.ownerId)));
            }
        }
    }
    #endregion
}

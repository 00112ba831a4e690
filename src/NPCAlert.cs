/*
 * Shows a marker at the screen's right edge, level with an NPC, while the NPC is not visible, and
 * moves the marker far above the scene once it is.
 */
using UnityEngine;

/// <summary>
/// Optional script attached to npcs that add ! when they are offscreen.
/// </summary>
public class NPCAlert : MonoBehaviour
{
    //alert object  / renderered
    [SerializeField]
    private GameObject AlertObject;
    //npc transform
    [SerializeField]
    private Transform NPC;
    //npc renderer to check if onscreen
    [SerializeField]
    private Renderer NPCRender;

    //world point on the screen's right edge
    private Vector3 screenEdgePos;
    //where on the edge to show alert
    private float screenEdgeOffset = 0.3f;

    /// <summary>
    /// The edge point is computed once, so the marker does not follow later camera movement.
    /// </summary>
    private void Start()
    {
        //get camera position
        screenEdgePos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, NPC.position.y, Camera.main.transform.position.x - AlertObject.transform.position.x));
    }

    private void LateUpdate()
    {
        //update pos
        AlertObject.transform.position = new Vector3(screenEdgePos.x, NPC.position.y, screenEdgePos.z - screenEdgeOffset);
        //if this wasnt offscreen it may have not rendered yet when update was called ebasuse
        //of script order so this code happens later
        if (NPCRender.isVisible)
        {

            // The marker is hidden by moving it to y 1000 rather than deactivating it, so
            // LateUpdate keeps repositioning it every frame.
            AlertObject.transform.position = Vector3.up * 1000;
        }
    }
}

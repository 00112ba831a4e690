/*
 * Close handler hides this popup's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PortalPopup : MonoBehaviour
{
    public void CloseOnClick()
    {
        gameObject.SetActive(false);
    }
    

}

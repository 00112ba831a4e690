/*
 * Coordinates travel through portals between the main game scene and mini-game scenes. PortalHit
 * records the portal, tints the transition image with its color, plays the show transition and
 * pauses the game. PortalEntryComplete then loads the portal's target scene additively and
 * deactivates the listed objects. When the active scene changes back to GameScene, those objects
 * are reactivated and the hide transition plays, and PortalExitComplete unpauses. SpawnPortals and
 * HidePortals place or close the portals.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PortalManager : MonoBehaviour
{
    private Portal currentPortal;

    [SerializeField] private PortalTransition portalTransition;

    [SerializeField] GameObject[] objectsToHideOnPortal;

    [SerializeField] private GameObject[] portalsToSpawn;

    [SerializeField] private Image portalImage;

    private string gameSceneName = "GameScene";

    [SerializeField] private float portalSpawnChance = 100;

    void Start()
    {
        // The scene event is static, so OnDestroy removes the handler to avoid calls into a
        // destroyed component.
        SceneManager.activeSceneChanged += SceneChanged;
    }

    void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneChanged;
    }

    private void SceneChanged(Scene previousScene, Scene newScene)
    {
        if (newScene.name == gameSceneName)
        {
            Debug.Log("BACK ONT GAME BAYBEEE!");
            PortalExit();
        }
    }

    void Update()
    {

    }

    public void PortalHit(Portal portal)
    {
        portalImage.color = portal.PortalColor;
        currentPortal = portal;
        portalTransition.ShowPortal();
        PauseGame(true);
    }

    private void PortalExit()
    {
        foreach (GameObject objectToHide in objectsToHideOnPortal)
        {
            objectToHide.SetActive(true);
        }

        portalTransition.HidePortal();
    }

    public void PortalEntryComplete()
    {
        // Without a prior PortalHit there is no target, and nothing is loaded.
        if (currentPortal != null)
        {
            PluginInterface.GoogleAnalyticsInstance.LogEvent("Portal", "Enter", currentPortal.TargetScene);

            // Additive loading keeps the current scene loaded, with the target scene on top.
            SceneManager.LoadScene(currentPortal.TargetScene, LoadSceneMode.Additive);

            foreach (GameObject objectToHide in objectsToHideOnPortal)
            {
                objectToHide.SetActive(false);
            }
        }
    }

    public void PortalExitComplete()
    {
        PauseGame(false);
    }

    private void PauseGame(bool paused)
    {
        // With no health left, pause state and animations are left untouched in both directions.
        if (GameData.playerHealth > 0)
        {
            GameData.IsPaused = paused;

            if (paused)
            {
                MenuManager.Instance.StopAnimations();
            }
            else
            {
                MenuManager.Instance.ResumeAniations();
            }
        }
    }

    public void SpawnPortals()
    {
        foreach (GameObject spawnObj in portalsToSpawn)
        {
            // An integer roll of 0..99 is compared with the chance: 100 always spawns, 0 never
            // does, and 30 spawns 30 times in 100.
            if (Random.Range(0, 100) < portalSpawnChance)
            {
                RandomlyPosition(spawnObj, 1000);
                spawnObj.GetComponentInChildren<Portal>().ResetPortal();
            }
            else
            {
                spawnObj.GetComponentInChildren<Portal>().HidePortal();
            }
        }
    }

    public void HidePortals()
    {
        foreach (GameObject spawnObj in portalsToSpawn)
        {
            spawnObj.GetComponentInChildren<Portal>().HidePortal();
        }
    }

    private void RandomlyPosition(GameObject objectToPosition, int range)
    {
        // x and z are whole numbers in [-range, range), so -1000..999 for a range of 1000, and y
        // is kept.
        objectToPosition.transform.position = new Vector3(Random.Range(-range, range), objectToPosition.transform.position.y, Random.Range(-range, range));
    }
}

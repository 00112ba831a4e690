/*
 * Ties the mini-game's scene together. On Start it hides the portal, makes the Eyeverwing scene
 * active and listens for the player's death. OnDeath shows the portal and logs the final score to
 * Google Analytics, and SceneTranstionShown unloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller for the eyeverwing game, quite a bit happens here but we need a control class
/// for overall running of the game and links between managers, since some events happen between
/// two disconnected of eyeverwings components.
/// </summary>
public class EyeverwingController : MonoBehaviour
{
    //portal for player to go back through when dead
    [SerializeField]
    private PortalTransition portalTran;
    //player collision script and its triggered a function when they die
    [SerializeField]
    private EyeverwingPlayerCollisions playerCollision;

    //what scene to unload on close
    private string sceneName = "Eyeverwing";

    // Start is called before the first frame update
    void Start()
    {
        //hide portal
        portalTran.HidePortal();

        //set active scene to this scene so skybox and lighting is correct
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        //when player dies
        playerCollision.OnDeath += OnDeath;
    }


    /// <summary>
    /// Physics.Simulate advances physics by one fixed step per FixedUpdate; when Unity's automatic
    /// simulation is also on, physics runs more than once per fixed frame.
    /// </summary>
    private void FixedUpdate()
    {
        //simulate physics faster
        Physics.Simulate(Time.fixedDeltaTime);
    }



    /// <summary>
    /// on player death
    /// </summary>
    public void OnDeath()
    {
        //show portal
        portalTran.ShowPortal();
        //display score by searching for it
        PluginInterface.GoogleAnalyticsInstance.LogEvent("Shooty Mini Game", "Game Over", "Score: " + FindObjectOfType<EyeverwingScore>().GetScore(), 0);
    }

    /// <summary>
    /// The unload is asynchronous and completes over later frames.
    /// </summary>
    public void SceneTranstionShown()
    {
        //unload this scene
        SceneManager.UnloadSceneAsync(sceneName);
    }
}

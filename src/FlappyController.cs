/*
 * Sequences the flappy scene around a portal transition. On start, spawning and scrolling are
 * stopped, the countdown and transition are hidden, and this scene is made active.
 * SceneTransitionHidden shows the countdown and starts spawning and scrolling. OnDeath stops both
 * and shows the transition, and SceneTranstionShown then unloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlappyController : MonoBehaviour
{
    [SerializeField] private ObstacleSpawner obstacleSpawner;
    [SerializeField] private Parallax parallax;
    [SerializeField] private DemonFlap demonFlap;

    [SerializeField] private GameObject countdownTimer;

    [SerializeField] private PortalTransition portalTran;

    private string sceneName = "FlappyDemon";

    void Start()
    {
        obstacleSpawner.Stopped = true;
        parallax.Stopped = true;
        countdownTimer.SetActive(false);

        portalTran.HidePortal();

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }

    public void OnDeath()
    {
        obstacleSpawner.Stopped = true;
        parallax.Stopped = true;

        portalTran.ShowPortal();
    }

    public void SceneTransitionHidden()
    {
        countdownTimer.SetActive(true);
        obstacleSpawner.Stopped = false;
        parallax.Stopped = false;
    }

    public void SceneTranstionShown()
    {
        SceneManager.UnloadSceneAsync(sceneName);
    }
}

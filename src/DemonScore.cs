/*
 * Keeps the run's score by subscribing to the collision component's events. Each ScorePoint adds
 * scorePerGate and refreshes the label. HitDemon sends an analytics game-over event carrying the
 * final score.
 */
using TMPro;
using UnityEngine;

public class DemonScore : MonoBehaviour
{
    [SerializeField] private DemonCollision demonCollision;
    [SerializeField] private TMP_Text scoreText;

    private int currentScore;

    private int scorePerGate = 1;

    void Start()
    {
        // Without an assigned collision component nothing is subscribed, and the score never
        // changes.
        if (demonCollision != null)
        {
            demonCollision.ScorePoint += ScorePoint;
            demonCollision.HitDemon += Death;
        }
    }

    public void ScorePoint()
    {
        currentScore += scorePerGate;

        scoreText.text = "Score: " + currentScore;
    }

    public void Death()
    {
        PluginInterface.GoogleAnalyticsInstance.LogEvent("Flappy Mini Game", "Game Over", "Score: " + currentScore);
    }
}

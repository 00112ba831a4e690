/*
 * Holds the running score and mirrors it to a TextMeshPro label; enemies add points through
 * ScorePoint, and the controller reads the total with GetScore when the player dies.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Eyeverwings score class
/// </summary>
public class EyeverwingScore : MonoBehaviour
{
    //the current score
    private int currentScore;
    //score to award per gate
    private int scorePerGate = 1;
    //score text to update
    [SerializeField]
    private TMP_Text scoreText;

    /// <summary>
    /// Call to update the score text
    /// </summary>
    /// <param name="scoreToAdd"></param>
    public void ScorePoint(int scoreToAdd)
    {
        //add score
        currentScore += scoreToAdd;
        //update text
        scoreText.text = "Score: " + currentScore;
    }
    public int GetScore()
    {
        return currentScore;
    }
}

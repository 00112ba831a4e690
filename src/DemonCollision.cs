/*
 * Turns trigger contacts into events. Layer 23 raises HitDemon on every contact. Layer 24 raises
 * ScorePoint at most once per half second: a flag is cleared on each score, and a coroutine
 * restores it 0.5 s later.
 */
using System;
using System.Collections;
using UnityEngine;

public class DemonCollision : MonoBehaviour
{
    public Action HitDemon;
    public Action ScorePoint;

    private int deathLayer = 23;
    private int scoreLayer = 24;

    private bool canScorePoint = true;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == deathLayer)
        {
            if (HitDemon != null)
            {
                HitDemon.Invoke();
            }
        }
        else if (other.gameObject.layer == scoreLayer)
        {
            // Any further score-layer contact inside that 0.5 s window is dropped, not queued.
            if (canScorePoint)
            {
                canScorePoint = false;
                StartCoroutine(ResetCanScore());

                if (ScorePoint != null)
                {
                    ScorePoint.Invoke();
                }
            }
        }
    }

    private IEnumerator ResetCanScore()
    {
        yield return new WaitForSeconds(0.5f);
        canScorePoint = true;
    }
}

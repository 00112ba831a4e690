using System;
using System.Collections;
using UnityEngine;

public class DemonCollision : MonoBehaviour
{
    public Action HitDemon;
    public Action ScorePoint;

    private int deathLayerMask = 23;
    private int scoreLayerMask = 24;

    private bool canScorePoint = true;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == deathLayerMask)
        {
            if (HitDemon != null)
            {
                HitDemon.Invoke();
            }
        }
        else if (other.gameObject.layer == scoreLayerMask)
        {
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

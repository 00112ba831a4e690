/*
 * Enemy that can be shot and killed. OnAwake subscribes PlayDeathEffect and ScoreUp to NPCHealth's
 * ZeroHP. The death coroutine plays effects, hides the body and collider, waits for the particle
 * duration and returns the enemy to its pool. SpawnedFromPool restores health, visuals and
 * collider for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Poolable enemy for shootable npcs
/// </summary>
[RequireComponent(typeof(NPCHealth))]
[RequireComponent(typeof(EyeverwingNPCMovement))]
public class ShootableEnemyPoolable : EnemyPoolable
{
    //health bar, inherit from this to add more functionality per npc
    protected NPCHealth healthBar;
    //score to award when killed
    [SerializeField]
    private int scoreOnKill = 1;
    //partcles to play on kill
    [SerializeField]
    protected ParticleSystem deathEffect;
    //where we can hide the renderer on death
    [SerializeField]
    protected GameObject hideOnDeath;
    //collider to hide
    [SerializeField]
    private Collider enemyCollider;
    public override void OnAwake()
    {
        //get the health bar
        healthBar = GetComponent<NPCHealth>();

        //if not null
        if (healthBar != null)
        {
            //when health reaches 0 callback playdeath
            healthBar.ZeroHP += PlayDeathEffect;
            //on scoreup
            healthBar.ZeroHP += ScoreUp;

        }
    }

    /// <summary>
    /// The score object is looked up on every kill rather than cached.
    /// </summary>
    public void ScoreUp()
    {
        FindObjectOfType<EyeverwingScore>().ScorePoint(scoreOnKill);
    }

    public override void SpawnedFromPool()
    {
        // base restarts movement before health and visuals are restored.
        base.SpawnedFromPool();
        //start health bar
        healthBar.Setup();
        //unhide visual
        hideOnDeath.SetActive(true);
        enemyCollider.enabled = true;
    }

    /// <summary>
    /// // called on hp  == 0
    /// start waiting for particle to play
    /// </summary>
    public override void PlayDeathEffect()
    {
        // Virtual, so RobotPoolable adds its pickup drop after starting this coroutine.
        StartCoroutine(WaitForParticle());
    }

    IEnumerator WaitForParticle()
    {
        //play particles
        deathEffect.Play();
        //play sound
        AudioManager.Instance.PlaySound(AudioManager.Instance.BulletHit);
        //hide
        hideOnDeath.SetActive(false);
        // Turning the collider off at once stops further bullet hits and player contact while the
        // particles play.
        enemyCollider.enabled = false;

        //wait for perticles to finish
        yield return new WaitForSeconds(deathEffect.main.duration);
        //return to pool
        ReturnToPool();
    }
}

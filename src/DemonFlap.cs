/*
 * Drives the flappy character's vertical motion once an animation event starts it. Each frame it
 * moves by a vertical speed that falls over time and rises with taps, tilts the body to match, and
 * reads touches. A hit from the collision component disables tapping and the animator. Reaching
 * minY marks the character dead and raises DemonDead.
 */
using UnityEngine;
using UnityEngine.Events;

public class DemonFlap : MonoBehaviour
{
    [SerializeField] private float fallPerSecond = 1f;

    [SerializeField] private float velocityPerTap = 0.3f;

    [SerializeField] private float minY = -2.5f;
    [SerializeField] private float maxY = 12f;

    private float fallSpeed;

    [SerializeField] private Transform demonTransform;
    [SerializeField] private DemonCollision demonCollision;

    /// <summary>
    /// Set only when minY is reached; from then on Tap ignores input.
    /// </summary>
    bool dead;

    /// <summary>
    /// Cleared by a hit or by reaching maxY and never set again, so touches are no longer read for
    /// the rest of the run.
    /// </summary>
    private bool canTap = true;

    [SerializeField] private Transform bodyToRotate;

    [SerializeField] private AnimationEventReceiver timerEvent;

    private bool started;
    [SerializeField] private Animator demonAnimator;

    public UnityEvent DemonDead;

    public UnityEvent DemonHit;

    private void Start()
    {
        demonCollision.HitDemon += HitDemon;
        timerEvent.AnimationEvent += StartFlapping;
    }

    public void StartFlapping()
    {
        started = true;
    }

    private void Update()
    {
        if (started)
        {
            if (demonTransform.position.y > minY)
            {
                // Translate is applied per frame, so the ×60 makes fallSpeed mean units per frame
                // at 60 fps: 0.3 at a dt of 1/60 moves 0.3 units.
                demonTransform.Translate(Vector3.up * fallSpeed * Time.deltaTime * 60);

                // Pitch follows speed: 0.3 gives -10 + 60 = 50 degrees, and -0.2 gives -50.
                bodyToRotate.localRotation = Quaternion.Euler(new Vector3(-10 + 200 * fallSpeed, 0, 0));

                // With fallPerSecond at 1, an upward speed of 0.3 turns downward after 0.3 s.
                fallSpeed -= Time.deltaTime * fallPerSecond;

                if (demonTransform.position.y >= maxY)
                {
                    canTap = false;
                }

                CheckTouch();
            }
            else if (demonTransform.position.y <= minY)
            {
                if (!dead)
                {
                    KillDemon();

                    // The hit response runs here only while canTap is still true, so a character
                    // that was already hit does not get it twice.
                    if (canTap)
                    {
                        HitDemon();
                    }
                }
            }
        }
    }

    private void CheckTouch()
    {
        if (canTap && Input.touchCount > 0)
        {
            // Every touch that began this frame calls Tap, so two new touches in one frame add two
            // boosts.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Debug.Log("TAP");
                    Tap();
                }
            }
        }
    }

    public void Tap()
    {
        if (!dead)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.flap);

            // A falling character is reset to exactly velocityPerTap, while a rising one stacks:
            // -0.5 becomes 0.3, and 0.1 becomes 0.4.
            if (fallSpeed < 0)
            {
                fallSpeed = velocityPerTap;
            }
            else
            {
                fallSpeed += velocityPerTap;
            }
        }
    }

    private void HitDemon()
    {
        // The hit does not set dead, so Update keeps moving the body down until minY.
        demonAnimator.enabled = false;
        canTap = false;

        if (DemonHit != null)
        {
            DemonHit.Invoke();
        }

        AudioManager.Instance.PlaySound(AudioManager.Instance.painSound);
    }

    private void KillDemon() 
    {
        dead = true;

        if (DemonDead != null)
        {
            DemonDead.Invoke();
        }
    }
}

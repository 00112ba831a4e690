/*
 * Runs one in-world portal. A collision from the player layer marks it hit once, hands it to the
 * PortalManager found at start, and hides its pointer. The actual close waits for the next
 * OnEnable: after 0.25 s it turns off the render surface and collider and fires the close trigger.
 * ResetPortal reopens the portal and cancels a pending close, while HidePortal closes it at once.
 */
using System.Collections;
using UnityEngine;

public class Portal : MonoBehaviour
{
    private PortalManager portalManager;
    /// <summary>
    /// Guards HitPortal, so repeated contacts reach the manager only once until ResetPortal clears
    /// the flag.
    /// </summary>
    private bool beenHit = false;

    [SerializeField] private Animator portalPlaneAnim;

    [SerializeField] private MeshRenderer portalRenderTexture;

    [SerializeField] private Collider portalCollider;

    [SerializeField] private GameObject portalPointer;

    private bool shouldDisablePortal;

    private Coroutine disablePortalRoutine;

    public Color PortalColor;

    private int collisionLayer = GameLayers.PLAYER_LAYER;

    protected string targetScene = string.Empty;

    private void Start()
    {
        portalManager = FindObjectOfType<PortalManager>();
        HidePortal();
    }

    /// <summary>
    /// The base value is empty; subclasses override it with the scene the manager loads.
    /// </summary>
    public virtual string TargetScene { get { return targetScene; } protected set { targetScene = value; } }

    public void HitPortal()
    {
        Debug.Log("HIT PORTAL 1");
        if (!beenHit)
        {
            Debug.Log("HIT PORTAL 2");
            beenHit = true;

            portalManager.PortalHit(this);

            shouldDisablePortal = true;

            portalPointer.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // The flag is consumed here, so the delayed close runs once per hit.
        if (shouldDisablePortal)
        {
            shouldDisablePortal = false;
            disablePortalRoutine = StartCoroutine(DisablePortal());
        }
    }

    private IEnumerator DisablePortal()
    {
        yield return new WaitForSeconds(0.25f);

        // The render surface is skipped when unassigned, while the animator and collider are used
        // without a check.
        if (portalRenderTexture != null)
        {
            portalRenderTexture.enabled = false;
        }

        portalPlaneAnim.SetTrigger("ClosePortal");

        portalCollider.enabled = false;
    }

    public void HidePortal()
    {
        if (portalRenderTexture != null)
        {
            portalRenderTexture.enabled = false;
        }

        portalPlaneAnim.SetTrigger("ClosePortal");

        portalCollider.enabled = false;

        portalPointer.SetActive(false);
    }

    public void ResetPortal()
    {
        if (disablePortalRoutine != null)
        {
            // Stopping the pending close keeps a just-reopened portal from being shut 0.25 s
            // later.
            StopCoroutine(disablePortalRoutine);
            disablePortalRoutine = null;
        }

        if (portalRenderTexture != null)
        {
            portalRenderTexture.enabled = true;
        }

        portalCollider.enabled = true;

        beenHit = false;

        portalPlaneAnim.SetTrigger("OpenPortal");

        portalPointer.SetActive(true);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("HIT PORTAL " + collision.gameObject.layer);
        if (collision.gameObject.layer == collisionLayer)
        {
            HitPortal();
        }
    }
}

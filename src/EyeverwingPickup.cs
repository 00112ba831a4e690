/*
 * Moves a pickup along world forward at moveSpeed each frame and destroys it once its collider
 * bounds leave the main camera's view. Collect hides the pickup and disables its collider, plays
 * the particle effect, and destroys the object after the effect's duration.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Renderer))]
public class EyeverwingPickup : MonoBehaviour
{
    private Plane[] planes;
    private Collider objCollider;
    private Renderer objRender;

    [SerializeField] private float moveSpeed;
    [SerializeField] private ParticleSystem pickupEffect;

    private void Awake()
    {
        // The frustum is captured only once here, so later camera moves or resizes are not
        // reflected in the off-screen test.
        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        objCollider = GetComponent<Collider>();
        objRender = GetComponent<Renderer>();
    }

    private void Update()
    {
        transform.position = transform.position + Vector3.forward * moveSpeed * Time.deltaTime;

        if (CheckIfOffscreen())
        {
            Destroy(gameObject);
        }
    }

    private bool CheckIfOffscreen()
    {
        // TestPlanesAABB passes while any part of the box is inside or crossing the frustum, so
        // the pickup stays until it has fully left view.
        if (!GeometryUtility.TestPlanesAABB(planes, objCollider.bounds))
        {
            return true;
        }

        return false;
    }

    public virtual void Collect()
    {
        Debug.Log("COLLECTED PICKUP");

        objRender.enabled = false;
        objCollider.enabled = false;

        pickupEffect.Play();
        StartCoroutine(WaitForEffectEnd());
    }

    private IEnumerator WaitForEffectEnd()
    {
        yield return new WaitForSeconds(pickupEffect.main.duration);
        Destroy(gameObject);
    }
}

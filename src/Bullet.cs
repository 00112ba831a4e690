/*
 * Moves a projectile in a straight line and reports when it is finished. Fire records its local
 * pose and sets the rigidbody velocity along its forward axis. Every frame it tests its collider
 * bounds against the main camera's frustum planes. Leaving the view or being struck calls Hit,
 * which raises Disabled and deactivates the object. Reset restores the pose recorded at the last
 * Fire, so an owner can reuse the same bullet.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Bullet : MonoBehaviour, IProjecile
{
    //Reference to rigid body
    private Rigidbody body;
    //List of camera planes, used to check if offscreen
    private Plane[] planes;
    //Reference to collider
    private Collider objCollider;
    //Events to subscribe to when disabled
    public Action Disabled;
    //inital position and rotation
    Vector3 initialPos;
    Quaternion initialRot;
    //Serialised fields
    [SerializeField]
    private float speed = 6f;
    [SerializeField]
    private float damageDeals = 1f;

    /// <summary>
    /// Damage this bullet will cause
    /// </summary>
    public float DamageDeals
    {
        get
        {
            return damageDeals;
        }

        set
        {
            damageDeals = value;
        }
    }

    /// <summary>
    /// this bullets velocity
    /// </summary>
    public float Speed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;
        }
    }

    /// <summary>
    /// Fire the bullet
    /// </summary>
    public void Fire()
    {
        //get inital pos
        initialPos = transform.localPosition;
        // The pose is taken before velocity is set, so Reset returns the bullet to where it sat
        // when fired, not to where it stopped.
        initialRot = transform.localRotation;
        //set velocity
        body.velocity = transform.forward * speed;
    }

    /// <summary>
    /// bullet has been hit by something wetc
    /// </summary>
    public void Hit()
    {
        //if not null execute action disabled
        if (Disabled != null)
        {
            // Subscribers such as EyeverwingAttack.BulletDisabled run before the object is
            // deactivated.
            Disabled();
        }

        //object is not active
        gameObject.SetActive(false);
    }

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        CheckIfOffscreen();
    }
    /// <summary>
    /// Checks if bullet is offscreen
    /// </summary>
    public void CheckIfOffscreen()
    {
        //if offscreen hit
        if (IsOffscreen())
        {
            Hit();
        }
    }

    /// <summary>
    /// if not onscreen then offscreen, if offscreen return true
    /// </summary>
    /// <returns></returns>
    public bool IsOffscreen()
    {
        // TestPlanesAABB is true for bounds inside or crossing the frustum, so a bullet only
        // partly on screen still counts as on screen.
        if (!GeometryUtility.TestPlanesAABB(planes, objCollider.bounds))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// reset back to inital position
    /// </summary>
    public void Reset()
    {
        transform.localRotation = initialRot;
        transform.localPosition = initialPos;
        // Clearing velocity keeps the rigidbody from carrying the bullet away before its next
        // Fire.
        body.velocity = Vector3.zero;
    }
    /// <summary>
    /// The planes are computed once, so later camera movement does not change the offscreen test.
    /// </summary>
    private void Start()
    {
        //Caluclate view frustum planes of camera
        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        //get collider
        objCollider = GetComponent<Collider>();
    }

}

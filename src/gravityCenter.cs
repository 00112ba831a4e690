/*
 * Sets the rigidbody's centre of mass to the marker's local position at start.
 */
using UnityEngine;

public class gravityCenter : MonoBehaviour
{
    public Transform centerOfGravity;

    public Rigidbody rb;

    void Start()
    {
        rb.centerOfMass = centerOfGravity.localPosition;
    }
}

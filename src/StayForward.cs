/*
 * Each frame resets its object's world rotation to identity, which cancels any rotation from its
 * parents.
 */
using UnityEngine;

public class StayForward : MonoBehaviour
{
    private void Update()
    {
        transform.rotation= Quaternion.identity;   
    }
}

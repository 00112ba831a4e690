/*
 * Spins the object by fixed Euler degrees each frame, unscaled by deltaTime: (0, 2, 0) at 60 fps
 * is 120 degrees per second.
 */
using UnityEngine;

/// <summary>
/// Rotate objects
/// </summary>
public class RotateStuff : MonoBehaviour
{
    //rotate amount (x,y,z) degress per update
    [SerializeField]
    private Vector3 rotatePerUpdate;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotatePerUpdate);
    }
}

/*
 * Advances physics manually by one fixed timestep on every FixedUpdate.
 */
using UnityEngine;

public class PhysicsController : MonoBehaviour
{
    private void FixedUpdate()
    {
        Physics.Simulate(Time.fixedDeltaTime);
    }
}

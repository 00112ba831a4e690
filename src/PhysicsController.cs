using UnityEngine;

public class PhysicsController : MonoBehaviour
{
    private void Update()
    {
        Physics.Simulate(Time.fixedDeltaTime);
    }
}

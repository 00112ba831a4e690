/*
 * Relays a parameterless call, such as an animation event, to any subscribed listener.
 */
using UnityEngine.Events;

public class AnimationEventReceiver : UnityEngine.MonoBehaviour
{
    public UnityAction AnimationEvent;

    public void TriggerEvent()
    {
        if (AnimationEvent != null)
        {
            AnimationEvent.Invoke();
        }
    }
}

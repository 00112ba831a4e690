/*
 * Base class for screens; MenuManager calls these empty hooks during transitions.
 */
using UnityEngine;
public abstract class Menu : MonoBehaviour
{
    public virtual void MyUpdate() { }
    public virtual void MyStart() { }
    public virtual void MyEnable() { }
    public virtual void MyDisable() { }
}

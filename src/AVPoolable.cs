/*
 * Base for pooled objects: the owning pool subscribes to returnedToPool when it creates the
 * object, ReturnToPool hands the object back through it, and the pool calls SpawnedFromPool after
 * reactivating it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base class for an object that can be pooled
/// </summary>
public class AVPoolable : MonoBehaviour
{
    //Action to link / subscribe to when an object has returned to pool
    public UnityAction<AVPoolable> returnedToPool;


    /// <summary>
    /// when the object is set to inactive call this on it
    /// </summary>
    public virtual void ReturnToPool()
    {
        //Execute action returnedToPool if it has been set to something
        if (returnedToPool != null)
        {
            // With no subscriber this does nothing and the object stays active.
            returnedToPool(this);
        }
    }

    /// <summary>
    /// Empty hook; EnemyPoolable and its subclasses override it to reset their state on reuse.
    /// </summary>
    public virtual void SpawnedFromPool()
    {

    }
}

/*
 * Generic pool for AVPoolable objects, one instance per pooled prefab. Start creates maxInPool
 * inactive copies. SpawnFromPool takes the first idle copy, activates it and calls SpawnedFromPool
 * so it can reset, and creates a new copy when none is idle. When an object calls ReturnToPool,
 * the subscription made in AddToPool deactivates it and appends it to the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooling class, to be placed on a singular game object per type of object to be pooled
/// </summary>
public class EyeverwingPooling : MonoBehaviour
{
    //Type we want to pool
    [SerializeField]
    private AVPoolable typeToPool;
    //Max pool size
    [SerializeField]
    private int maxInPool = 20;
    //Max pool size property
    public int MaxInPool
    {
        get
        {
            return maxInPool;
        }

        set
        {
            maxInPool = value;
        }
    }
    //Actual object pool
    protected List<AVPoolable> objectPool = new List<AVPoolable>();

    void Start()
    {
        //For each item to add
        for (int i = 0; i < maxInPool; i++)
        {
            //Add a new item
            AddToPool();
        }
    }

    /// <summary>
    /// Add a new item that is a child of typeToPool to the pool (not a child of this object)
    /// </summary>
    protected void AddToPool()
    {
        //Create a new object
        AVPoolable newPoolObj = Instantiate<AVPoolable>(typeToPool);
        //Add on event to check for when object returns to pool
        newPoolObj.returnedToPool += ReturnedToPool;
        //disable it
        newPoolObj.gameObject.SetActive(false);
        //add it to the pool
        objectPool.Add(newPoolObj);

    }

    /// <summary>
    /// Spawn an item from the pool
    /// </summary>
    /// <returns></returns>
    public AVPoolable SpawnFromPool()
    {
        //If the pool has at least one item
        if (objectPool.Count > 0)
        {
            //Take the first item from the pool
            AVPoolable item = objectPool[0];
            //Remove it
            objectPool.RemoveAt(0);
            //enable it
            item.gameObject.SetActive(true);
            //Return the item
            item.SpawnedFromPool();
            // SpawnedFromPool runs after activation and before the caller positions the object, so
            // EnemySpawner's PowerUp call comes after this reset.
            return item;
        }
        //Else there were no items in the pool, add one and return resursive call to spawn from pool
        AddToPool();
        // With the list empty, a new copy is added and the recursive call returns it, so the pool
        // is unbounded; maxInPool only sizes the first fill.
        return SpawnFromPool();
    }

    /// <summary>
    /// Return the object back to the pool
    /// </summary>
    /// <param name="objectReturned"></param>
    private void ReturnedToPool(AVPoolable objectReturned)
    {
        objectReturned.gameObject.SetActive(false);
        // Returned objects join the back of the list, so the one idle longest is reused first.
        objectPool.Add(objectReturned);
    }

}

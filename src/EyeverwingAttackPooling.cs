/*
 * Keeps idle EyeverwingAttack instances in a list and hands them out. Start fills the list with
 * maxInPool copies. SpawnFromPool removes and activates the first copy, creating a new one when
 * the list is empty. The returnedToPool subscription made in AddToPool deactivates a returned
 * attack and appends it to the list. Unlike EyeverwingPooling, it never calls SpawnedFromPool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// New pool class just for eyeverwing attacks to make combining two different types of
/// pool into one class eaiser
/// </summary>
public class EyeverwingAttackPooling : MonoBehaviour
{
    //Type we want to pool
    [SerializeField]
    private EyeverwingAttack typeToPool;
    //Max pool size
    [SerializeField]
    private int maxInPool = 20;
    //Max in pool property
    public int MaxInPool
    {
        get
        {
            return maxInPool;
        }

        // Only Start reads maxInPool, so a value set after Start has no effect on the pool.
        set
        {
            maxInPool = value;
        }
    }
    //Actual object pool
    protected List<EyeverwingAttack> objectPool = new List<EyeverwingAttack>();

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
        EyeverwingAttack newPoolObj = Instantiate<EyeverwingAttack>(typeToPool);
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
    public EyeverwingAttack SpawnFromPool()
    {
        //If the pool has at least one item
        if (objectPool.Count > 0)
        {
            //Take the first item from the pool
            EyeverwingAttack item = objectPool[0];
            //Remove it
            objectPool.RemoveAt(0);
            //enable it
            item.gameObject.SetActive(true);
            //Return the item
            return item;
        }
        //Else there were no items in the pool, add one and return resursive call to spawn from pool
        AddToPool();
        // The list holds only idle items and has no upper bound. When all copies are out, a new
        // one is made and the recursive call takes it at once, so the pool grows past maxInPool on
        // demand.
        return SpawnFromPool();
    }

    /// <summary>
    /// Return the object back to the pool
    /// </summary>
    /// <param name="objectReturned"></param>
    private void ReturnedToPool(AVPoolable objectReturned)
    {
        objectReturned.gameObject.SetActive(false);
        // The cast holds because AddToPool only subscribes EyeverwingAttack instances. Returned
        // items go to the back, so the one idle longest is reused first.
        objectPool.Add((EyeverwingAttack)objectReturned);
    }

}

/*
 * Drops at most one pickup at this object's position, rotated 90° about z, choosing it by
 * cumulative chances out of 100.
 */
using UnityEngine;

public class PickupDropper : MonoBehaviour
{
    [SerializeField] private PickupDrop[] droppablePickups;

    [System.Serializable]
    public class PickupDrop
    {
        public GameObject pickupObj;

        public float dropChance;

    }

    public void DropPickup()
    {
        float roll = Random.Range(0f, 100f);

        float currentDropChance = 0;

        // With chances of 20 and 30, a roll of 10 picks the first, 35 picks the second, and 60
        // picks nothing.
        for (int i = 0; i < droppablePickups.Length; i++)
        {
            currentDropChance += droppablePickups[i].dropChance;
            if (roll < currentDropChance)
            {
                Instantiate(droppablePickups[i].pickupObj, transform.position, Quaternion.Euler(0, 0, 90));
                return;
            }
        }
    }
}

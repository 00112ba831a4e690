/*
 * On every enable, turns leftItems on and rightItems off when SaveData.LeftHand is true, and does
 * the reverse when it is false.
 */
using UnityEngine;

public class LeftHandController : MonoBehaviour
{
    public GameObject[] leftItems;
    public GameObject[] rightItems;

    void OnEnable()
    {
        for(int i = 0; i < leftItems.Length; i++)
        {
            leftItems[i].SetActive(SaveData.LeftHand);
        }
        for (int i = 0; i < rightItems.Length; i++)
        {
            rightItems[i].SetActive(!SaveData.LeftHand);
        }
    }
}

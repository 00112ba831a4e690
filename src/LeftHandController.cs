using UnityEngine;

public class LeftHandController : MonoBehaviour
{
    public GameObject[] leftItems;
    public GameObject[] rightItems;

    void OnEnable()
    {
        for(int a = 0; a < leftItems.Length; a++)
        {
            leftItems[a].SetActive(SaveData.LeftHand);
        }
        for (int a = 0; a < rightItems.Length; a++)
        {
            rightItems[a].SetActive(!SaveData.LeftHand);
        }
    }
}

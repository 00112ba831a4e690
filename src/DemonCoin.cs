/*
 * Counts the coins the player touches. Entering a trigger on layer 20 collects that coin and hides
 * it. Collecting raises the run count and its label and the saved total, plays a sound, and
 * notifies any listener.
 */
using System;
using TMPro;
using UnityEngine;

public class DemonCoin : MonoBehaviour
{
    [SerializeField] private TMP_Text coinText;

    private int currentCoin;

    public Action CollectCoinAction;

    private int coinLayer = 20;

    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == coinLayer)
        {
            CollectCoin();
            // The coin is deactivated rather than destroyed, so its gate can show it again later.
            other.gameObject.SetActive(false);
        }
    }

    public void CollectCoin()
    {
        currentCoin += 1;

        coinText.text = ": " + currentCoin;

        SaveData.Coins += 1;

        AudioManager.Instance.PlaySound(AudioManager.Instance.coinSound);

        if(CollectCoinAction != null)
        {
            CollectCoinAction.Invoke();
        }
    }
}

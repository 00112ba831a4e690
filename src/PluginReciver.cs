/*
 * Collects text passed to its callback methods into a list and draws it on every GUI pass as one
 * label, with a column of buttons below. NonconsumableCallback, ConsumableCallback and
 * SubscriptionCallback all forward their data to MessageReceiver, so every message lands in the
 * same list in arrival order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PluginReciver : MonoBehaviour
{
	private List<string> messages = new List<string>();
	public void Awake()
	{
	}
	public void MessageReceiver(string message)
	{
		messages.Add(message);
	}
	public void OnGUI()
	{
		// Rebuilt on every OnGUI call with one line per message, so the text grows with the list
		// until Clear empties it.
		string text = string.Empty;
		foreach (string message in messages)
		{
			text = text + message + "\n";
		}
		GUI.Label(new Rect(10f, 10f, Screen.width - 20, 600f), text);
		if (GUI.Button(new Rect(10f, 500f, 300f, 100f), "SetUp"))
		{
		}
		if (GUI.Button(new Rect(10f, 600f, 300f, 100f), "RestorePurchases"))
		{
		}
		if (GUI.Button(new Rect(10f, 700f, 300f, 100f), "ConsumableProd"))
		{
		}
		if (GUI.Button(new Rect(10f, 800f, 300f, 100f), "Nonconsumable"))
		{
		}
		if (GUI.Button(new Rect(10f, 900f, 300f, 100f), "Subscription"))
		{
		}
		if (GUI.Button(new Rect(10f, 1000f, 300f, 100f), "Clear"))
		{
			messages.Clear();
		}
	}

    public void NonconsumableCallback(string data)
    {
	    MessageReceiver(data);
    }

    public void ConsumableCallback(string data)
    {
	    MessageReceiver(data);
    }

    public void SubscriptionCallback(string data)
    {
	    MessageReceiver(data);
    }
}

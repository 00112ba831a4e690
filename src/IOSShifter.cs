/*
 * Exposes an inspector-set disableOnIOS array, and its Start body is empty.
 */
using AVSettingsData;
using UnityEngine;

public class IOSShifter : MonoBehaviour
{
    public GameObject[] disableOnIOS;

	void Start()
    {
	}
}

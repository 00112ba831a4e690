/*
 * Exposes an inspector-assigned array of GameObjects and has no methods of its own.
 */
using UnityEngine;

public class DisableOnWeb : MonoBehaviour
{
	public GameObject[] disableOnWeb;
}

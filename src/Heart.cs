/*
 * Holds the two half images of one heart, which HeartHolder swaps between red and white sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour
{
	public Image left;

	public Image right;
}

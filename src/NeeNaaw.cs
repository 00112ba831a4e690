/*
 * Empty component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class NeeNaaw : MonoBehaviour
{

	void Start () {
		
	}
	
	void Update () {
		
	}
}

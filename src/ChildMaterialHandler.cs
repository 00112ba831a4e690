/*
 * Swaps this object's Renderer material to a supplied dark material, or back to the stored
 * StartMaterial.
 */
using UnityEngine;

public class ChildMaterialHandler : MonoBehaviour
{
	public void SetToDestroyedMaterial(Material darkMaterial)
	{
		base.GetComponent<Renderer>().material = darkMaterial;
	}

	public void SetToStartMaterial()
	{
		base.GetComponent<Renderer>().material = this.StartMaterial;
	}

	public Material StartMaterial;
}

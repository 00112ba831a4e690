/*
 * Sets up one character model in the selection menu. SetInfo copies the purchase and display data
 * from a PlayerController and sets the base scale of 0.6. SetUp, run on enable and by ResetShader,
 * adds a tap collider once, sets the tag, picks a shader by unlock state and plays "Walking" or
 * "Shop". UpdateRotation turns the model toward a camera. SetSelected and SetNewSelected switch
 * between the normal and the enlarged look through the shared currentlySelected flag.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelecter : MonoBehaviour 
{
	public int id = 0;

	public string purchaseId = null;
	public Material characterMaterial = null;
	public Vector3 rotationOffset = Vector3.zero;
	public bool timeLimited = false;
	public Vector2 startDate = new Vector2();
	public int durationDays = 3;

	public bool webGLDistro = false;
	public bool webGLOurs = false;
	
	bool currentlySelected = false;
	
	BoxCollider box;



    [HideInInspector]
    public string characterName;
    [HideInInspector]
    public string rarityStr;
	[HideInInspector]
	public PlayerController.Rarity rarity;
	public string[] characterSelectLines;
  
	void OnEnable() 
	{
        SetUp();
	}
	
	public void SetInfo(PlayerController pc)
	{
		purchaseId = pc.unlockReferenceName;
		timeLimited = pc.timeLimited;
		durationDays = pc.durationDays;
		startDate = pc.startDate;
		rotationOffset = pc.characterSelectRotation;
		webGLDistro = pc.inWebGLDISTRIBUTABLE;
		webGLOurs = pc.inWebGLOURS;

		transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
	}

	public void ResetShader() 
	{
		SetUp();
	}
	
	public void SetUp()
	{
		// The collider is added only once; it is 3×4×3 and raised 0.2.
		if(box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(3, 4, 3);
			box.center = new Vector3(0, 0.2f, 0);
		}
		
		gameObject.tag = "MenuCharacter";
		
		// Without a material, nothing changes shader or plays an animation.
		if(characterMaterial != null)
		{
            if (SaveData.CharacterUnlocked(purchaseId))
			{
				characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
                characterMaterial.color = Color.white;
				// StartCoroutine fails on an inactive object, so the animation is started only
				// when the object is active.
				if(gameObject.activeInHierarchy){ StartCoroutine(PlayAnim("Walking")); }	
			}
			else
			{
				if(id != 12)
				{
					characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseBlackWhite");
				}
				else
				{
					characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseBlackWhiteDarker");
				}
				
				if(gameObject.activeInHierarchy){ StartCoroutine(PlayAnim("Shop")); }	
			}
			
			transform.Rotate(-2, 10, 0);
		}
	}
	
	
	/// <summary>
	/// Waits for the end of the frame, then plays the state on every Animator in the hierarchy.
	/// </summary>
	IEnumerator PlayAnim(string animation)
	{
		yield return new WaitForEndOfFrame();
		
		Animator[] anims = GetComponentsInChildren<Animator>();
		
		for (int i = 0; i < anims.Length; i++) 
		{
			anims[i].Play(animation);
		}
	}

	public void UpdateRotation(GameObject camera)
	{
		// LookAt points forward at the camera. The extra 180° yaw plus the per-character offset
		// then sets how the model faces.
		transform.LookAt(camera.transform.position);
		transform.Rotate(rotationOffset.x, 180 + rotationOffset.y, rotationOffset.z);
	}  

	public void SetSelected(bool selected)
	{
		// Selecting disables the collider, scales to 0.8 and moves z to -0.5. Deselecting always
		// restores the 0.6 scale, z 1 and the collider.
		if(selected && !currentlySelected)
		{
			box.enabled = false;
			currentlySelected = true;
			transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.5f);
		}
		else if (!selected)
		{
			box.enabled = true;
			currentlySelected = false;
			transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 1f);
		}
	}
	
	public void SetNewSelected(bool selected)
	{
		// Here y rises by 0.25 and the collider is left as it was. The reverse step runs only when
		// the model is selected, so the 0.25 drop can't repeat.
		if(selected && !currentlySelected)
		{
			currentlySelected = true;
			transform.localScale = new Vector3(1f, 1f, 1f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.25f, 1f);
		}
		else if (!selected && currentlySelected)
		{
			currentlySelected = false;
			box.enabled = true;
			transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.25f, 1f);
		}
	}
}

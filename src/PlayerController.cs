/*
 * The monster the player steers. GameController makes one from a character prefab for each run
 * and drives it with MyUpdate (or TutorialUpdate while a tutorial card is up); the screens that
 * show characters (hatch, buy, try, bought, character select) only instantiate the prefab for its
 * model and read the data fields below.
 *
 * What the prefab must hold:
 * - root: this component; it is moved, never rotated, by the run (the screens rotate and scale it
 *   for display).
 * - controller: a child Transform that turns with the steering; its forward (+z) is the way the
 *   monster faces and walks (vehicles and tiles compare against it through
 *   GetControllerTransform). The model, the body and a UFO's UFOController sit under it.
 * - body: a child of controller on layer 14 (GameLayers.PLAYER_LAYER) with a non-trigger
 *   BoxCollider (about 6 x 12 x 6, centre 0,6,0) and a kinematic Rigidbody. Vehicles explode when
 *   it is within 6 of them (CheckSphere, 1 << 14), missiles hit it (CheckSphere 3, 1 << 14) and
 *   portals take it in OnCollisionEnter (layer 14).
 * - animator: the model's Animator, with the state "Walking" and the triggers "Attack" and "Die".
 * - attackParticleManager: a CharacterAttackParitcleManager on the model where the character has
 *   one; its methods are the attack clip's events, so it makes the attack effects; without one the
 *   attack effect is taken from FXManager here.
 * - beamTo: for the cow-abducting character only, its UFOController's beam object: props are
 *   attacked with it, and a cow (PropPiece ABDUCT) is drawn up into it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public enum Rarity
	{
		COMMON,
		RARE,
		EXOTIC,
		EPIC,
		LEGENDARY
	}

	public enum Environment
	{
		CITY,
		FANTASY
	}

	private const float WALK_SPEED = 12f;

	private const float RAMPAGE_WALK_SPEED = 18f;

	private const float TURN_SPEED = 120f;

	private const float ATTACK_DAMAGE = 50f;

	private const float ATTACK_INTERVAL = 0.4f;

	private const float RAMPAGE_ATTACK_INTERVAL = 0.2f;

	private const float ATTACK_REACH = 6f;

	private const float ATTACK_RADIUS = 7f;

	private const float RAMPAGE_ATTACK_RADIUS = 10f;

	private const float BLOCK_REACH = 4f;

	private const float BLOCK_RADIUS = 2f;

	private const int RAMPAGE_LIMIT = 500000;

	private const float RAMPAGE_DURATION = 10f;

	public string unlockReferenceName;

	public string purchaseReferenceName;

	public string characterName;

	public string[] characterSelectLines = new string[0];

	public PluginInterface.AVIAP IAPDetails = new PluginInterface.AVIAP();

	public PlayerController[] alsoUnlocks = new PlayerController[0];

	public PlayerController.Rarity rarity;

	public bool isInSpecial;

	public bool hatchable = true;

	public float charSelectY;

	public float charSelectZ;

	public Vector3 characterSelectScale = Vector3.one;

	public Vector3 characterSelectRotation;

	public Material material;

	public Sprite spriteicon;

	public PlayerController.Environment environment;

	public bool CanSpawnCows;

	public bool CanSpawnXmas;

	public bool CanSpawnPumpkins;

	public bool hasCoinDoubler;

	public float health = 6f;

	public bool timeLimited;

	public int durationDays = 3;

	public Vector2 startDate;

	public bool inWebGLDISTRIBUTABLE;

	public bool inWebGLOURS;

	public Transform controller;

	public GameObject body;

	public Animator animator;

	public CharacterAttackParitcleManager attackParticleManager;

	public GameObject beamTo;

	private Light gameLight;

	private bool walking;

	private bool dead;

	private float attackTime;

	private void Awake()
	{
		GameData.rampageLimit = PlayerController.RAMPAGE_LIMIT;
		GameData.rampageDuration = PlayerController.RAMPAGE_DURATION;
	}

	public void SetUpIAP()
	{
		// A character that is not sold keeps its own details, named after its purchase reference.
		this.IAPDetails.name = this.purchaseReferenceName;
		for (int i = 0; i < IAPs.InAppPurchases.Length; i++)
		{
			if (IAPs.InAppPurchases[i].name == this.purchaseReferenceName)
			{
				this.IAPDetails = IAPs.InAppPurchases[i];
			}
		}
		this.IAPDetails.onPurchase = this.OnPurchase;
	}

	private void OnPurchase()
	{
		SaveData.UnlockCharacter(this.unlockReferenceName);
		for (int i = 0; i < this.alsoUnlocks.Length; i++)
		{
			SaveData.UnlockCharacter(this.alsoUnlocks[i].unlockReferenceName);
		}
		MenuManager.Instance.GoToBoughtCharacterScreen(this.unlockReferenceName);
	}

	public void ResetShader(Light light)
	{
		this.gameLight = light;
		this.gameLight.color = Color.white;
		this.material.color = Color.white;
	}

	public void SetShaders()
	{
		// The selection screens leave a locked character's shared material in a grey shader.
		this.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
	}

	public void Reset()
	{
		GameData.inRampage = false;
		GameData.rampageTime = 0f;
		if (this.gameLight != null)
		{
			this.gameLight.color = Color.white;
		}
	}

	public void TutorialUpdate()
	{
		// The world is frozen behind the card: the monster stops walking and neither attacks nor
		// counts its rampage down until MyUpdate runs again.
		this.walking = false;
	}

	public void MyUpdate(HUD hud, Light light)
	{
		if (GameData.playerHealth <= 0f)
		{
			if (!this.dead)
			{
				this.Die();
			}
			return;
		}
		if (!MenuManager.Instance.PlayingGame())
		{
			return;
		}
		if (!this.walking)
		{
			this.walking = true;
			if (this.animator != null)
			{
				this.animator.Play("Walking");
			}
		}
		if (hud.ShouldStartRampage())
		{
			GameData.inRampage = true;
			GameData.rampageTime = GameData.rampageDuration;
		}
		if (GameData.inRampage)
		{
			GameData.rampageTime -= Time.deltaTime;
			if (GameData.rampageTime <= 0f)
			{
				GameData.rampageTime = 0f;
				GameData.inRampage = false;
			}
		}
		if (GameData.inRampage)
		{
			light.color = Color.Lerp(Color.white, new Color(1f, 0.5f, 0.5f), Mathf.Abs(Mathf.Sin(Time.time * 3f)));
		}
		else
		{
			light.color = Color.white;
		}
		if (hud.IsLeftDown())
		{
			this.controller.Rotate(0f, -PlayerController.TURN_SPEED * Time.deltaTime, 0f);
		}
		if (hud.IsRightDown())
		{
			this.controller.Rotate(0f, PlayerController.TURN_SPEED * Time.deltaTime, 0f);
		}
		Vector3 blockPoint = base.transform.position + this.controller.forward * PlayerController.BLOCK_REACH + new Vector3(0f, 3f, 0f);
		if (!Physics.CheckSphere(blockPoint, PlayerController.BLOCK_RADIUS, GameLayers.BuildingCollisionMask))
		{
			float speed = GameData.inRampage ? PlayerController.RAMPAGE_WALK_SPEED : PlayerController.WALK_SPEED;
			base.transform.position += this.controller.forward * speed * Time.deltaTime;
		}
		this.attackTime -= Time.deltaTime;
		if (this.attackTime <= 0f && this.Attack())
		{
			this.attackTime = GameData.inRampage ? PlayerController.RAMPAGE_ATTACK_INTERVAL : PlayerController.ATTACK_INTERVAL;
		}
	}

	private bool Attack()
	{
		Vector3 attackPoint = base.transform.position + this.controller.forward * PlayerController.ATTACK_REACH + new Vector3(0f, 3f, 0f);
		float radius = GameData.inRampage ? PlayerController.RAMPAGE_ATTACK_RADIUS : PlayerController.ATTACK_RADIUS;
		bool hit = false;
		Collider[] buildings = Physics.OverlapSphere(attackPoint, radius, GameLayers.BuildingCollisionMask);
		for (int i = 0; i < buildings.Length; i++)
		{
			BuildingPiece building = buildings[i].transform.parent.GetComponent<BuildingPiece>();
			if (building != null)
			{
				building.Attack(PlayerController.ATTACK_DAMAGE);
				hit = true;
			}
		}
		Collider[] props = Physics.OverlapSphere(attackPoint, radius, GameLayers.PropCollisionMask);
		for (int j = 0; j < props.Length; j++)
		{
			PropPiece prop = props[j].GetComponent<PropPiece>();
			if (prop != null && prop.Attack(true, this.beamTo))
			{
				hit = true;
			}
		}
		if (hit)
		{
			if (this.animator != null)
			{
				this.animator.SetTrigger("Attack");
			}
			if (this.attackParticleManager == null)
			{
				FXManager.Instance.GetAttackParticle(true).transform.position = attackPoint;
			}
		}
		return hit;
	}

	private void Die()
	{
		this.dead = true;
		this.walking = false;
		if (this.animator != null)
		{
			this.animator.SetTrigger("Die");
		}
		AudioManager.Instance.PlaySound(AudioManager.Instance.deathSound, false, 1f);
	}

	public Vector3 GetBodyPosition()
	{
		return this.body.transform.position;
	}

	public Vector3 GetPlayerLocation()
	{
		return base.transform.position;
	}

	public Transform GetControllerTransform()
	{
		return this.controller;
	}

	public bool Previewed()
	{
		return PlayerPrefs.GetInt("Previewed " + this.unlockReferenceName, 0) == 1;
	}

	public string GetRarity()
	{
		switch (this.rarity)
		{
			case PlayerController.Rarity.RARE:
				return "Rare";
			case PlayerController.Rarity.EXOTIC:
				return "Exotic";
			case PlayerController.Rarity.EPIC:
				return "Epic";
			case PlayerController.Rarity.LEGENDARY:
				return "Legendary";
			case PlayerController.Rarity.COMMON:
			default:
				return "Common";
		}
	}
}

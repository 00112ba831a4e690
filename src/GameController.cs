/*
 * Runs one play session. It spawns the saved or trial character from a prefab list, copies that
 * character's traits into the static GameData, activates the matching world and drives each frame
 * through MyUpdate. SetUp must run before MyUpdate or GetEnvironment, because worldManager and
 * most methods read playerController. Restart and ChangeCurrentMonster both destroy the current
 * character, repeat the spawn steps and reset the world managers. After death, MyUpdate slows
 * time, eases the camera in and takes a one-off screenshot for the newspaper camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public GameObject gameRoot;

	[SerializeField]
	private PlayerController[] characterPrefabs;

	public GameObject cameraHolder;

	public Camera gameCamera;

	private PlayerController playerController;

	public GameObject screenShotCamera;

	public HUD hud;

	/// <summary>
	/// Local position inside tile (0,0). Tiles are 200 units square, so tile (0,0) spans 0 to 200
	/// on both x and z.
	/// </summary>
	private Vector3 startPosition = new Vector3(100f, 0f, 120f);

	/// <summary>
	/// Orthographic size that MyUpdate grows from 30 to 40 while the player is alive.
	/// </summary>
	private float cameraZoom = 30f;

	private float deathTime;

	/// <summary>
	/// Set on the first dead frame so the screenshot coroutine starts only once per run; Restart
	/// clears it.
	/// </summary>
	private bool takenScreenShot;

	public Material coinMaterial;

	public Texture2D normalCoin;

	public Texture2D doubleCoin;

	public Light gameLight;

	public WorldManager cityManager;

	public WorldManager fantasyManager;

	public GameObject NewspaperCamera;

	/// <summary>
	/// Linear search by unlockReferenceName; an unknown id returns the first prefab rather than
	/// null.
	/// </summary>
	public PlayerController GetCharacterPrefabForId(string characterId)
	{
		for (int i = 0; i < this.characterPrefabs.Length; i++)
		{
			if (characterPrefabs[i].unlockReferenceName == characterId)
			{
				return characterPrefabs[i];
			}
		}
		return characterPrefabs[0];
	}

	public PlayerController[] GetCharacterPrefabs()
	{
		return characterPrefabs;
	}

	/// <summary>
	/// Resolved from the current character's environment on every access, so it follows
	/// playerController as soon as that is replaced; anything other than FANTASY maps to the city
	/// manager.
	/// </summary>
	private WorldManager worldManager
	{
		get
		{
			switch (this.playerController.environment)
			{
				case PlayerController.Environment.FANTASY:
					return this.fantasyManager;
				case PlayerController.Environment.CITY:
				default:
					return this.cityManager;
			}
		}
	}

	public PlayerController.Environment GetEnvironment()
	{
		return this.playerController.environment;
	}

	private void Start()
	{
		// Calls SetUpIAP on the prefab assets themselves, not on spawned copies.
		for (int i = 0; i < characterPrefabs.Length; i++)
		{
			characterPrefabs[i].SetUpIAP();
		}
	}

	/// <summary>
	/// Shared by the first start and by Restart; firstSetup is only passed on to the world manager.
	/// </summary>
	public void SetUp(bool firstSetup)
	{
		if (GameData.InTrial)
		{
			this.playerController = (PlayerController)UnityEngine.Object.Instantiate(this.GetCharacterPrefabForId(GameData.TrialCharacter));
		}
		else
		{
			this.playerController = (PlayerController)UnityEngine.Object.Instantiate(this.GetCharacterPrefabForId(SaveData.CurrentCharacter));
		}
		this.playerController.transform.parent = base.transform;
		this.playerController.ResetShader(this.gameLight);
		this.playerController.SetShaders();
		this.hud.SetCharacter(this.playerController);
		this.SetUpCoinMaterial();
		GameData.CanSpawnCows = this.playerController.CanSpawnCows;
		GameData.CanSpawnXmas = this.playerController.CanSpawnXmas;
        GameData.CanSpawnPumpkins = this.playerController.CanSpawnPumpkins;
		this.deathTime = 0f;
		Time.timeScale = 1f;
		// Cleared before the health write below, since the playerHealth setter ignores assignments
		// during a rampage.
		GameData.inRampage = false;
		GameData.threatLevel = 1f;
		GameData.playerHealth = (GameData.playerMaxHealth = this.playerController.health);
		// Local position, because the character was just parented to this transform.
		this.playerController.transform.localPosition = this.startPosition;
		// Must follow the spawn so that this call and worldManager see the new character's
		// environment.
		this.SetToCorrectWorld();
		this.worldManager.SetUp(firstSetup, this, this.playerController);
		if (!AVConsentForm.HasPickedConsent && AVConsentForm.isInEEAOrUnknown)
		{
			Singleton<AVConsentForm>.Instance.Show();
		}
	}

	private void SetToCorrectWorld()
	{
		if (this.fantasyManager != null)
		{
			this.fantasyManager.gameObject.SetActive(false);
		}
		this.cityManager.gameObject.SetActive(false);
		switch (this.playerController.environment)
		{
			case PlayerController.Environment.FANTASY:
				this.fantasyManager.gameObject.SetActive(true);
				return;
			case PlayerController.Environment.CITY:
			default:
				this.cityManager.gameObject.SetActive(true);
				return;
		}
	}

	/// <summary>
	/// Swaps the texture on a shared material, so every coin using coinMaterial changes at once.
	/// </summary>
	private void SetUpCoinMaterial()
	{
		GameData.CoinDoubler = this.playerController.hasCoinDoubler;
		if (GameData.CoinDoubler)
		{
			this.coinMaterial.SetTexture("_MainTex", this.doubleCoin);
			return;
		}
		this.coinMaterial.SetTexture("_MainTex", this.normalCoin);
	}

	public void ChangeCurrentMonster()
	{
		// Captured before the swap so the world is switched only when the new character lives in a
		// different environment.
		PlayerController.Environment environment = this.playerController.environment;
		Vector3 position = this.playerController.transform.position;
		this.playerController.Reset();
		UnityEngine.Object.Destroy(this.playerController.gameObject);
		if (GameData.InTrial)
		{
			this.playerController = (PlayerController)UnityEngine.Object.Instantiate(this.GetCharacterPrefabForId(GameData.TrialCharacter));
		}
		else
		{
			this.playerController = (PlayerController)UnityEngine.Object.Instantiate(this.GetCharacterPrefabForId(SaveData.CurrentCharacter));
		}
		this.playerController.transform.parent = base.transform;
		this.playerController.ResetShader(this.gameLight);
		this.playerController.SetShaders();
		this.hud.SetCharacter(this.playerController);
		this.SetUpCoinMaterial();

		GameData.CanSpawnCows = this.playerController.CanSpawnCows;
		GameData.CanSpawnXmas = this.playerController.CanSpawnXmas;
        GameData.CanSpawnPumpkins = this.playerController.CanSpawnPumpkins;
        
		if (!GameData.CanSpawnCows)
		{
			this.worldManager.RemoveExistingCows(this.playerController);
		}
		// Both worlds are restarted, whichever one is active.
		if (this.fantasyManager != null)
		{
			this.fantasyManager.Restart(null);
		}
		this.cityManager.Restart(null);
		if (environment != this.playerController.environment)
		{
			this.SetToCorrectWorld();
		}
		// worldManager now resolves from the new character.
		this.worldManager.SetUp(false, this, this.playerController);
		this.playerController.transform.position = this.startPosition;
		GameData.playerHealth = (GameData.playerMaxHealth = this.playerController.health);
        // Characters that spawn pumpkins also clear the non-hostile cars from the world.
        if(this.playerController.CanSpawnPumpkins)
        {
            this.worldManager.RemoveNonHostileCars();
        }
	}

	/// <summary>
	/// Resets run state, destroys the character and restarts the active world before SetUp spawns a
	/// fresh one.
	/// </summary>
	public void Restart()
	{
		GameData.destroyedBuilding = false;
		this.takenScreenShot = false;
		this.NewspaperCamera.SetActive(false);
		GameData.rampageValue = 0;
		this.gameCamera.orthographicSize = 35f;
		this.playerController.Reset();
		UnityEngine.Object.Destroy(this.playerController.gameObject);
		this.worldManager.Restart(this.playerController);
		FXManager.Instance.ClearAllFX();
		this.SetUp(false);
	}

	/// <summary>
	/// Floors the position to a 200-unit tile index. Casting to int truncates toward zero, so
	/// negative coordinates are shifted down one tile first: x = -50 becomes -250, then -1.25, then
	/// tile -1, while x = 350 gives 1.75, then tile 1.
	/// </summary>
	public TileLocation GetUserTileLocation()
	{
		Vector3 localPosition = this.playerController.transform.localPosition;
		if (localPosition.x < 0f)
		{
			localPosition.x -= 200f;
		}
		if (localPosition.z < 0f)
		{
			localPosition.z -= 200f;
		}
		localPosition.x /= 200f;
		localPosition.z /= 200f;
		return new TileLocation((int)localPosition.x, (int)localPosition.z);
	}

	/// <summary>
	/// Returns the centre of a tile, the inverse of GetUserTileLocation: tile (1,-1) gives (300, 0,
	/// -100).
	/// </summary>
	public Vector3 GetLocationFromTilePos(TileLocation location)
	{
		return new Vector3(location.x * 200 + 100, 0f, location.y * 200 + 100);
	}

	public void MyUpdate(bool inGame = true)
	{
		// Physics advances one fixed step per call, so it moves only while MyUpdate is being
		// called.
		Physics.Simulate(Time.fixedDeltaTime);
		// Tutorial frames skip the world, FX, camera and threat updates entirely.
		if (this.hud.inTutorial)
		{
			this.playerController.TutorialUpdate();
			return;
		}
		// Outside a run, scores and threat are zeroed and the camera is held at the base zoom.
		if (!inGame)
		{
			GameData.score = 0;
			GameData.cowScore = 0;
            GameData.pumpkinScore = 0;
			GameData.threatLevel = 0f;
			this.cameraZoom = 30f;
			this.gameCamera.orthographicSize = this.cameraZoom;
		}
		else
		{
			SaveData.GameTime += Time.deltaTime;
			// Cow and pumpkin characters get a threat floor of 8 and all others a floor of 1; the
			// cap of 80 below applies to both branches.
			if (GameData.CanSpawnCows)
			{
				if (GameData.threatLevel < 8f)
				{
					GameData.threatLevel = 8f;
				}
			}
			else if (GameData.CanSpawnPumpkins)
			{
				if(GameData.threatLevel < 8f)
				{
					GameData.threatLevel = 8f;
				}
			}
			else if (GameData.threatLevel < 1f)
			{
				GameData.threatLevel = 1f;
			}
			if (GameData.playerHealth > 0f)
			{
				// Grows at 40 per second, so the zoom goes from 30 to 40 in a quarter second; one
				// frame's step can pass 40 before the next frame clamps it.
				if (this.cameraZoom < 40f)
				{
					this.cameraZoom += Time.deltaTime * 40f;
				}
				else
				{
					this.cameraZoom = 40f;
				}
				this.gameCamera.orthographicSize = this.cameraZoom;
			}
		}
		if (GameData.threatLevel > 80f)
		{
			GameData.threatLevel = 80f;
		}
		TileLocation userTileLocation = this.GetUserTileLocation();
		this.worldManager.MyUpdate(inGame, this, this.playerController);
		FXManager.Instance.MyUpdate(this.playerController.transform.position);
		this.playerController.MyUpdate(this.hud, this.gameLight);
		// While the player is alive, the camera holder tracks the character exactly; everything
		// below runs only after death.
		if (GameData.playerHealth > 0f)
		{
			this.cameraHolder.transform.localPosition = this.playerController.transform.localPosition;
			return;
		}
		if (!this.takenScreenShot)
		{
			this.takenScreenShot = true;
			base.StartCoroutine(this.DisableScreenShotCamera());
		}
		this.deathTime += Time.deltaTime;
		// Time.deltaTime is itself scaled, so the slowdown eases off as timeScale drops and stops
		// once timeScale is at or below 0.5.
		if(Time.timeScale > 0.5)
		{
			Time.timeScale -= Time.deltaTime;
		}
		// Each frame covers 3 × deltaTime of the remaining distance, an easing follow rather than
		// a fixed speed.
		this.cameraHolder.transform.position = Vector3.Lerp(this.cameraHolder.transform.position, this.playerController.GetBodyPosition(), Time.deltaTime * 3f);
		// Zooms in at 25 per second until the size is at or below 25.
		if (this.gameCamera.orthographicSize > 25f)
		{
			this.gameCamera.orthographicSize -= Time.deltaTime * 25f;
		}
	}

	/// <summary>
	/// Waits half a second of scaled time and turns on both cameras. After the frame renders, it
	/// turns the screenshot camera off again so that camera captures one frame; NewspaperCamera
	/// stays on until Restart.
	/// </summary>
	private IEnumerator DisableScreenShotCamera()
	{
		yield return new WaitForSeconds(0.5f);
		this.screenShotCamera.SetActive(true);
		this.NewspaperCamera.SetActive(true);
		yield return new WaitForEndOfFrame();
		this.screenShotCamera.SetActive(false);
	}
}

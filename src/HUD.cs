/*
 * Drives the in-game overlay each frame while it is the active menu. MyUpdate advances the game
 * controller, then copies shared GameData values (health, score, threat level, rampage meter) into
 * hearts, score text, stars and the rage bar, and raises one-time tutorials that are recorded in
 * SaveData. Starting a rampage takes two steps: the button only sets a flag, and
 * ShouldStartRampage consumes that flag and empties the meter. EnterStartMode and EnterGameMode
 * choose which widgets are visible, and the pointer callbacks plus the arrow or A/D keys feed
 * IsLeftDown and IsRightDown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HUD : Menu
{
	public Button rampageBtn;
	/// <summary>
	/// Set by the on-screen button down/up callbacks and combined with keyboard keys in IsLeftDown
	/// and IsRightDown.
	/// </summary>
	private bool leftDown;
	private bool rightDown;

	public TMPro.TextMeshProUGUI scoreTxt;

	public TMPro.TextMeshProUGUI cowScore;

	public TMPro.TextMeshProUGUI pumpkinScore;

	private float deathTime;

	public GameController gameController;

	public GameObject[] threatStars;

	public UnityEngine.UI.Image rageBar;

	public UnityEngine.UI.Image rageBarLeft;

	private RectTransform rageRect;

	private RectTransform rageRectLeft;

	/// <summary>
	/// One-shot request raised by RampageBtn_OnClick and cleared when ShouldStartRampage returns
	/// true; the rampage tutorial also watches it to know the player pressed the button.
	/// </summary>
	private bool startRampage;

	public GameObject damageBuildingsTutorial;

	public GameObject rampageTutorial;

	public GameObject rearDamageTutorial;

	public bool inTutorial;

	public GameObject gameRoot;

	/// <summary>
	/// Countdown in seconds after a tutorial opens. It must reach zero before the tap prompt
	/// appears and before EndTutorial will close anything, so a tap that lands right away is
	/// ignored.
	/// </summary>
	private float tutorialTime;

	public GameObject tapText;

	public GameObject rampageBtn2;

	public GameObject rampageBtn2Left;

	public GameObject pauseBtn;

	public HeartHolder heartHolder;

	public UnityEngine.UI.Image monsterIcon;

	public UnityEngine.UI.Image monsterIconLeft;

	public UnityEngine.UI.Image flashIcon;

	public UnityEngine.UI.Image flashIconLeft;

	public GameObject scoreHolder;

	public GameObject gauge;

	public GameObject gaugeLeft;

	public UnityEngine.UI.Image leftBtnSprite;

	public UnityEngine.UI.Image rightBtnSprite;

	/// <summary>
	/// Score currently shown, which rolls up toward GameData.score instead of jumping to it.
	/// </summary>
	private int displayScore;

	public void SetCharacter(PlayerController playerController)
	{
		monsterIcon.sprite = playerController.spriteicon;
		monsterIconLeft.sprite = playerController.spriteicon;
	}

	private void OnDisable()
	{
		// Clears held-button state so a button still pressed when the HUD hides does not keep
		// steering after it returns.
		leftDown = false;
		rightDown = false;
	}

	private void Start()
	{
		rageRect = rageBar.GetComponent<RectTransform>();
		rageRectLeft = rageBarLeft.GetComponent<RectTransform>();
	}

	public void PauseBtn_OnClick()
	{
		// Pausing is refused once the player is dead and while a tutorial is open; unpausing is
		// not handled here, because this branch only reacts when the flag turns on.
		if (GameData.playerHealth > 0.0f && !inTutorial)
		{
			GameData.IsPaused = !GameData.IsPaused;

			if (GameData.IsPaused)
			{
				MenuManager.Instance.StopAnimations();
				MenuManager.Instance.ShowPause();
				// The movement button graphics are hidden by zeroing their alpha, which keeps the
				// objects active.
				Color c = leftBtnSprite.color;
				c.a = 0.0f;
				leftBtnSprite.color = c;
				rightBtnSprite.color = c;
			}
		}
	}

	public void RampageBtn_OnClick()
	{
		// The request is only accepted once the meter is full and the player is alive; otherwise
		// the click does nothing.
		if (GameData.rampageValue >= GameData.rampageLimit && GameData.playerHealth > 0.0f)
		{
			startRampage = true;
		}
	}

	public bool ShouldStartRampage()
	{
		if (startRampage && GameData.playerHealth > 0.0f)
		{
			// Resetting the meter here, rather than on click, means a click made before death is
			// dropped if health reaches zero before the flag is polled.
			startRampage = false;
			GameData.rampageValue = 0;
			return true;
		}

		return false;
	}

	public void EnterStartMode()
	{
		pauseBtn.SetActive(false);
		gauge.SetActive(false);
		gaugeLeft.SetActive(false);
		scoreHolder.SetActive(false);
		scoreTxt.gameObject.SetActive(false);

		// Makes the movement buttons fully visible on the start screen; EnterGameMode then fades
		// them out.
		Color c = leftBtnSprite.color;
		c.a = 1.0f;
		leftBtnSprite.color = c;
		rightBtnSprite.color = c;

		for (int i = 0; i < threatStars.Length; i++)
		{
			threatStars[i].SetActive(false);
		}
	}

	public void EnterGameMode()
	{
		pauseBtn.SetActive(true);

		// Only the gauge for the saved handedness is shown.
		if (SaveData.LeftHand)
		{
			gaugeLeft.SetActive(true);
		}
		else
		{
			gauge.SetActive(true);
		}

		scoreHolder.SetActive(true);
		heartHolder.SetHearts(GameData.playerHealth, GameData.playerMaxHealth);

		StartCoroutine(FadeButtons());

		// Exactly one score counter is shown. Cows take precedence over pumpkins, and the money
		// text is the fallback.
		if (GameData.CanSpawnCows)
		{
			cowScore.gameObject.SetActive(true);
			scoreTxt.gameObject.SetActive(false);
			pumpkinScore.gameObject.SetActive(false);
		}
		else if (GameData.CanSpawnPumpkins)
		{
			cowScore.gameObject.SetActive(false);
			scoreTxt.gameObject.SetActive(false);
			pumpkinScore.gameObject.SetActive(true);
		}
		else
		{
			cowScore.gameObject.SetActive(false);
			scoreTxt.gameObject.SetActive(true);
			pumpkinScore.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fades the movement button alpha from 1 to 0 over about one second of frame time, then forces
	/// it to exactly 0 because the last step can overshoot below zero.
	/// </summary>
	private IEnumerator FadeButtons()
	{
		float time = 0.0f;
		Color c = leftBtnSprite.color;
		while (time < 1.0f)
		{
			time += Time.deltaTime;
			c.a = 1.0f - time;
			leftBtnSprite.color = c;
			rightBtnSprite.color = c;
			yield return new WaitForEndOfFrame();
		}

		c.a = 0.0f;

		leftBtnSprite.color = c;
		rightBtnSprite.color = c;
	}

	public override void MyEnable()
	{
		base.MyEnable();
		// Restarting the roll-up from zero keeps the previous run's score from showing.
		displayScore = 0;

		scoreTxt.text = "$0";
		cowScore.text = "0";
		pumpkinScore.text = "0";
	}

	public override void MyUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!inTutorial)
			{
				PauseBtn_OnClick();
			}
		}

		if (tutorialTime > 0.0f)
		{
			tutorialTime -= Time.deltaTime;

			if (tutorialTime <= 0.0f)
			{
				tapText.SetActive(true);
			}
		}

		// The HUD drives the game controller's update while it is the active menu.
		gameController.MyUpdate(true);

		if (GameData.playerHealth <= 0.0f)
		{
			// Health at or below zero starts a two-second timer. When it elapses, score progress
			// goes to achievements, the game-over menu opens, coins are saved and the timer
			// resets.
			deathTime += Time.deltaTime;

			if (deathTime > 2.0f)
			{
				AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.GetPoints, GameData.score);
				MenuManager.Instance.ShowGameOverMenu();
				SaveData.SaveCoins();
				deathTime = 0.0f;
			}
		}

		for (int i = 0; i < threatStars.Length; i++)
		{
			// Each star stands for two threat levels. For example, a threat level of 5 gives
			// (int)2.5 = 2, so stars 0 and 1 show.
			threatStars[i].SetActive((i < (int)(GameData.threatLevel / 2.0f)));
		}

		pauseBtn.SetActive(GameData.playerHealth > 0.0f);

		rampageBtn.gameObject.SetActive(GameData.rampageValue >= GameData.rampageLimit);

		rampageBtn2.SetActive(GameData.rampageValue >= GameData.rampageLimit);

		rampageBtn2Left.SetActive(GameData.rampageValue >= GameData.rampageLimit);

		if (GameData.rampageValue >= GameData.rampageLimit)
		{
			// Pulses the flash icons between white and red while the meter is full; |sin(3t)|
			// repeats about every 1.05 seconds.
			float value = Mathf.Abs(Mathf.Sin(Time.time * 3.0f));

			flashIcon.color = Color.Lerp(Color.white, Color.red, value);

			flashIconLeft.color = flashIcon.color;
		}
		else
		{
			flashIcon.color = Color.white;

			flashIconLeft.color = flashIcon.color;
		}

		if (!inTutorial)
		{
			tapText.SetActive(false);
			// Only one tutorial can open per frame, in this priority order. The building tutorial
			// also needs the meter to be more than a tenth full.
			if (GameData.destroyedBuilding && !SaveData.DestroyBuildingTutorial && GameData.rampageValue > GameData.rampageLimit / 10)
			{
				SaveData.DestroyBuildingTutorial = true;
				damageBuildingsTutorial.gameObject.SetActive(true);
				inTutorial = true;
				// Each tutorial is flagged in SaveData before it shows, so it appears at most once
				// per save.
				tutorialTime = 1.0f;
				tapText.SetActive(false);
				MenuManager.Instance.StopAnimations();
				PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Shown", "Destroy buildings", 0);
			}
			else if (GameData.rampageValue >= GameData.rampageLimit && !SaveData.RampageTutorial)
			{
				SaveData.RampageTutorial = true;
				rampageTutorial.gameObject.SetActive(true);
				inTutorial = true;
				MenuManager.Instance.StopAnimations();
				tutorialTime = 1.0f;
				tapText.SetActive(false);
				PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Shown", "Rampage", 0);
			}
			else if (GameData.HitFromBehind && !SaveData.RearDamageTutorial)
			{
				SaveData.RearDamageTutorial = true;
				tutorialTime = 1.0f;
				rearDamageTutorial.gameObject.SetActive(true);
				inTutorial = true;
				MenuManager.Instance.StopAnimations();
				PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Shown", "Rear Damage", 0);
			}
		}
		else
		{
			if (rampageTutorial.gameObject.activeSelf)
			{
				// The rampage tutorial closes when the player presses the rampage button, not
				// through EndTutorial.
				if (startRampage)
				{
					inTutorial = false;
					rampageTutorial.gameObject.SetActive(false);
					PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Completed", "Rampage", 0);
					MenuManager.Instance.ResumeAniations();
				}
			}
		}

		heartHolder.SetHearts(GameData.playerHealth, GameData.playerMaxHealth);

		if (displayScore < GameData.score)
		{
			int difference = GameData.score - displayScore;

			// A small gap snaps straight to the real score; a large one closes a share of itself
			// scaled by frame time. For example, a gap of 1000 at a 0.016 s frame adds 160.
			if (difference < 50)
			{
				displayScore += difference;
			}
			else
			{
				displayScore += (int)((difference) * Time.deltaTime * 10.0f);
			}

			scoreTxt.text = "$" + displayScore.ToString("N0");
		}

		cowScore.text = GameData.cowScore.ToString("N0");
		pumpkinScore.text = GameData.pumpkinScore.ToString("N0");

		if (GameData.inRampage)
		{
			float percent = GameData.rampageTime / GameData.rampageDuration;
			// During a rampage the bar shows the elapsed fraction of its duration, taking its full
			// height from the sprite's native pixel height.
			rageRect.sizeDelta = new Vector2(rageRect.sizeDelta.x, rageBar.sprite.bounds.size.y * rageBar.sprite.pixelsPerUnit * percent);
			rageRectLeft.sizeDelta = new Vector2(rageRectLeft.sizeDelta.x, rageBarLeft.sprite.bounds.size.y * rageBarLeft.sprite.pixelsPerUnit * percent);
		}
		else
		{
			float percent = (float)GameData.rampageValue / GameData.rampageLimit;
			percent = Mathf.Clamp(percent, 0.0f, 1.0f);
			float curHeight = rageRect.sizeDelta.y;
			// Outside a rampage the bar eases toward the meter fraction, clamped to 0–1, and the
			// left-handed bar copies the same height.
			float newHeight = Mathf.Lerp(curHeight, rageBar.sprite.bounds.size.y * rageBar.sprite.pixelsPerUnit * percent, Time.deltaTime * 3.0f);
			rageRect.sizeDelta = new Vector2(rageRect.sizeDelta.x, newHeight);
			rageRectLeft.sizeDelta = new Vector2(rageRectLeft.sizeDelta.x, newHeight);
		}
	}

	public void EndTutorial()
	{
		// Ignored until the tutorial's one-second countdown has run out. It then logs completion
		// for whichever tutorial was open and hides all three.
		if (tutorialTime <= 0.0f)
		{
			inTutorial = false;

			if (rearDamageTutorial.gameObject.activeSelf)
			{
				PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Completed", "Rear Damage", 0);
			}

			if (damageBuildingsTutorial.gameObject.activeSelf)
			{
				PluginInterface.GoogleAnalyticsInstance.LogEvent("Tutorial", "Completed", "Damage Buildings", 0);
			}

			rearDamageTutorial.gameObject.SetActive(false);
			rampageTutorial.gameObject.SetActive(false);
			damageBuildingsTutorial.gameObject.SetActive(false);
			MenuManager.Instance.ResumeAniations();
		}
	}

	public bool IsLeftDown()
	{
		// True while the on-screen button is held or either keyboard key is down.
		return leftDown || Input.GetKey(KeyCode.LeftArrow) || (Input.GetKey(KeyCode.A));
	}

	public bool IsRightDown()
	{
		return rightDown || Input.GetKey(KeyCode.RightArrow) || (Input.GetKey(KeyCode.D));
	}

	public void LeftBtn_OnDown()
	{
		leftDown = true;
	}

	public void LeftBtn_OnUp()
	{
		leftDown = false;
	}

	public void RightBtn_OnDown()
	{
		rightDown = true;
	}

	public void RightBtn_OnUp()
	{
		rightDown = false;
	}
}

/*
 * The screen MenuManager.ShowGameOverMenu switches to two seconds after the monster dies. It shows
 * the run's score (the cow or pumpkin count in those modes) and the best, writes the best for the
 * mode, saves the coins, counts a trial down and ends it, offers hatching while the coins allow
 * and, now and then, the try or buy panel; replay and home leave through MenuManager.RestartGame.
 * The hatch panel lies outside this object: its mainGameOver is this object, hidden while the egg
 * is shown.
 */
using TMPro;
using UnityEngine;

public class GameOver : Menu
{
	private const int HATCH_COST = 100;

	private const int TRY_PANEL_PLAYS = 10;

	private const int BUY_PANEL_PLAYS = 5;

	public GameController gameController;

	public TextMeshProUGUI scoreTxt;

	public TextMeshProUGUI bestScoreTxt;

	public GameObject hatchBtn;

	public HatchCharacterPanel hatchPanel;

	public BuyCharacterPanel buyPanel;

	public TryCharacterPanel tryPanel;

	public override void MyStart()
	{
		this.buyPanel.gameObject.SetActive(false);
		this.tryPanel.gameObject.SetActive(false);
	}

	public override void MyEnable()
	{
		base.MyEnable();
		PluginInterface.GoogleAnalyticsInstance.LogPageView("Game Over");
		SaveData.SaveCoins();
		this.ShowScore();
		this.hatchBtn.SetActive(SaveData.Coins >= GameOver.HATCH_COST);
		this.buyPanel.gameObject.SetActive(false);
		this.tryPanel.gameObject.SetActive(false);
		if (GameData.InTrial)
		{
			GameData.TrialCount--;
			if (GameData.TrialCount <= 0)
			{
				// Set up while the trial is still on, so the panel offers the character just tried.
				if (!SaveData.CharacterUnlocked(GameData.TrialCharacter))
				{
					this.ShowBuyPanel();
				}
				GameData.InTrial = false;
			}
			return;
		}
		int locked = this.LockedCharacters();
		if (locked > 5 && SaveData.TotalPlays - SaveData.LastTryPanelPlays >= GameOver.TRY_PANEL_PLAYS)
		{
			SaveData.LastTryPanelPlays = SaveData.TotalPlays;
			this.tryPanel.gameObject.SetActive(true);
			this.tryPanel.SetUp();
		}
		else if (locked > 0 && SaveData.TotalPlays - SaveData.LastBuyPanelPlays >= GameOver.BUY_PANEL_PLAYS)
		{
			SaveData.LastBuyPanelPlays = SaveData.TotalPlays;
			this.ShowBuyPanel();
		}
	}

	private void ShowScore()
	{
		if (GameData.CanSpawnCows)
		{
			if (GameData.cowScore > SaveData.BestCowScore)
			{
				SaveData.BestCowScore = GameData.cowScore;
			}
			this.scoreTxt.text = GameData.cowScore.ToString("N0");
			this.bestScoreTxt.text = "BEST " + SaveData.BestCowScore.ToString("N0");
		}
		else if (GameData.CanSpawnPumpkins)
		{
			if (GameData.pumpkinScore > SaveData.BestPumpkinScore)
			{
				SaveData.BestPumpkinScore = GameData.pumpkinScore;
			}
			this.scoreTxt.text = GameData.pumpkinScore.ToString("N0");
			this.bestScoreTxt.text = "BEST " + SaveData.BestPumpkinScore.ToString("N0");
		}
		else if (this.gameController.GetEnvironment() == PlayerController.Environment.FANTASY)
		{
			if (GameData.score > SaveData.BestMedievalScore)
			{
				SaveData.BestMedievalScore = GameData.score;
			}
			this.scoreTxt.text = "$" + GameData.score.ToString("N0");
			this.bestScoreTxt.text = "BEST $" + SaveData.BestMedievalScore.ToString("N0");
		}
		else
		{
			if (GameData.score > SaveData.BestScore)
			{
				SaveData.BestScore = GameData.score;
			}
			this.scoreTxt.text = "$" + GameData.score.ToString("N0");
			this.bestScoreTxt.text = "BEST $" + SaveData.BestScore.ToString("N0");
		}
	}

	private int LockedCharacters()
	{
		// As the buy and try panels count them: every character but the first (the free default).
		int locked = 0;
		PlayerController[] characters = this.gameController.GetCharacterPrefabs();
		for (int i = 1; i < characters.Length; i++)
		{
			if (!SaveData.CharacterUnlocked(characters[i].unlockReferenceName))
			{
				locked++;
			}
		}
		return locked;
	}

	private void ShowBuyPanel()
	{
		this.buyPanel.SetUp();
		this.buyPanel.gameObject.SetActive(true);
	}

	public override void MyUpdate()
	{
		this.hatchBtn.SetActive(SaveData.Coins >= GameOver.HATCH_COST);
	}

	public override void MyDisable()
	{
		base.MyDisable();
		this.buyPanel.gameObject.SetActive(false);
		this.tryPanel.gameObject.SetActive(false);
	}

	public void ReplayBtn_OnClick()
	{
		MenuManager.Instance.RestartGame();
		// The start screen's frame, which puts the score, counts, threat and zoom back to their start.
		this.gameController.MyUpdate(false);
		MenuManager.Instance.startScreen.StartGame();
	}

	public void HomeBtn_OnClick()
	{
		MenuManager.Instance.RestartGame();
	}

	public void HatchBtn_OnClick()
	{
		if (SaveData.Coins >= GameOver.HATCH_COST)
		{
			this.hatchPanel.gameObject.SetActive(true);
			this.hatchPanel.MyEnable();
		}
	}

	public void CloseBuyPanelBtn_OnClick()
	{
		this.buyPanel.gameObject.SetActive(false);
	}
}

// J1 boot, J2 start screen, J5 pause, J6 settings, J7 game over, and the rules they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menus played as a player would: boot to the start screen, run, die, read what shows.
public abstract class MenuGame : Game
{
	// The run ends with this score (the monster's hearts gone); the game-over screen follows.
	protected void Die(int score = 0)
	{
		GameData.score = score;
		GameData.playerHealth = 0f;
		Do("wait 5");
	}

	protected static PlayerController[] Characters() => Object.FindObjectOfType<GameController>().GetCharacterPrefabs();
}

public class MenuTests : MenuGame
{
	[Fact]
	public void BootShowsLoadingClimbingThenTheGameScene()
	{
		Start();
		Do("wait 1");
		int first = int.Parse(TextOf("LoadingText").Split(' ', '%')[1]);
		Do("wait 1");
		Assert.True(int.Parse(TextOf("LoadingText").Split(' ', '%')[1]) > first);
		Do("wait 2");
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		Assert.True(Shows("StartScreen"));
		// The game-wide mute that AudioManager starts with is lifted once the scene runs.
		Assert.False((bool)typeof(AudioManager).GetField("muted", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void StartScreenShowsTitleAndMoneyAsksBeforeQuittingAndStartsOnHold()
	{
		Start();
		Do("wait 4");
		Assert.True(Shows("WhatsNewPopup"));
		SaveData.Coins = 150;
		Do("press WhatsNewCloseBtn");
		Assert.Equal("MONSTER CITY", TextOf("Title"));
		Assert.Equal("150", TextOf("MoneyTxt"));
		Do("key Escape");
		Do("release Escape");
		Assert.Equal("Are You Sure You Want To Quit?", TextOf("MsgBoxMessage"));
		Do("press NoBtn");
		Assert.False(Application.quitRequested);
		Assert.False(Shows("MsgBoxPanel"));
		Do("down LeftBtn");
		Do("up LeftBtn");
		Assert.False(Shows("StartScreen"));
		Assert.Equal("$0", TextOf("ScoreTxt"));

		Home(restart: true);
		Assert.False(Shows("WhatsNewPopup"));
		Do("key Escape");
		Do("release Escape");
		Do("press YesBtn");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void PauseStopsTheRunResumesGoesHomeAndKeepsMuteAndQuality()
	{
		Home();
		Play();
		Do("wait 1");
		Do("press PauseBtn");
		Assert.True(Shows("PauseScreen"));
		Vector3 at = Monster().transform.position;
		Do("wait 1");
		Assert.Equal(at, Monster().transform.position);
		Do("press MuteBtn");
		Do("press QualityBtn");
		Assert.True(SaveData.Muted);
		Assert.False(SaveData.HighQuality);
		Do("press ResumeBtn");
		Do("wait 1");
		Assert.NotEqual(at, Monster().transform.position);
		Do("key Escape");
		Do("release Escape");
		Do("press HomeBtn");
		Assert.True(Shows("StartScreen"));
		// A run after going home from the pause screen pauses at the first press.
		Play();
		Do("press PauseBtn");
		Assert.True(Shows("PauseScreen"));

		Home(restart: true);
		Do("press SettingsBtn");
		Assert.Equal("radiobutton", GameObject.Find("SettingsMuteBtn").GetComponent<Image>().sprite.name);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void SettingsToggleSaveResetTutorialsAskConsentAndGoBack()
	{
		Home();
		SaveData.RampageTutorial = true;
		Do("press SettingsBtn");
		Assert.Equal(Application.version, TextOf("VersionTxt"));
		Do("press LeftHandBtn");
		Do("press ResetTutorialBtn");
		Do("press ConsentBtn");
		Do("press ConsentYesBtn");
		Do("press RestoreBtn");
		Assert.True(SaveData.LeftHand);
		Assert.False(SaveData.RampageTutorial);
		Assert.True(AVConsentForm.PersonalisedAdsAllowed);
		Do("press BackBtn");
		Assert.True(Shows("StartScreen"));
		Play();
		Assert.True(Shows("GaugeLeft"));
		Assert.False(Shows("Gauge"));
	}

	[Fact]
	public void GameOverShowsScoreAndBestPerModeThenReplaysOrGoesHome()
	{
		Home();
		SaveData.Coins = 120;
		Play();
		Die(5000);
		string best = GameData.score.ToString("N0");
		Assert.Equal("$" + best, TextOf("FinalScoreTxt"));
		Assert.Equal("BEST $" + best, TextOf("BestScoreTxt"));
		Assert.True(Shows("HatchBtn"));
		Do("press ReplayBtn");
		Assert.True(Shows("HUD") && !Shows("StartScreen"));
		// The replay starts from nothing, as a run from the start screen does; a run's first frame puts threat at 1.
		Assert.Equal((0, 1f), (GameData.score, GameData.threatLevel));
		Die();
		Assert.Equal("$" + GameData.score.ToString("N0"), TextOf("FinalScoreTxt"));
		Assert.Equal("BEST $" + best, TextOf("BestScoreTxt"));

		// A pumpkin character keeps its own best.
		SaveData.CurrentCharacter = Characters().First(c => c.CanSpawnPumpkins).unlockReferenceName;
		Do("press GameOverHomeBtn");
		Assert.True(Shows("StartScreen"));
		Play();
		GameData.pumpkinScore = 7;
		Die(90000);
		Assert.Equal("BEST " + GameData.pumpkinScore, TextOf("BestScoreTxt"));
		Assert.Equal(best, SaveData.BestScore.ToString("N0"));
		Assert.True(SaveData.Coins >= 120);
		Assert.Equal(SaveData.Coins, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void EveryFifthRunOffersTheBuyPanelWhichTheStoreLeavesUnpaid()
	{
		Home();
		SaveData.TotalPlays = 4;
		Play();
		Die();
		Assert.True(Shows("BuyPanel"));
		string id = GameData.TrialCharacter;
		Assert.Equal(Characters().First(c => c.unlockReferenceName == id).characterName, TextOf("BuyNameTxt").Split(" & ")[0]);
		Do("press BuyBtn");
		Assert.False(SaveData.CharacterUnlocked(id));
		Assert.False(GameData.MadeAnIAP);
		Do("press BuyCloseBtn");
		Assert.False(Shows("BuyPanel"));
	}
}

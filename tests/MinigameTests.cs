// J13 Flappy Demon and J14 Eyeverwing, reached from a run through their portals and played with
// taps and holds; then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Shared steps for the minigame tests: EnterPortal must run first, since it boots, starts the run
/// and records stoppedAt; FlapThroughGaps then plays the Flappy Demon scene that the portal opens.
/// </summary>
public abstract class MinigameGame : Game
{
	/// <summary>
	/// The monster's position once the portal transition has stopped the run; a later test expects
	/// the run to be at exactly this point when the minigame ends.
	/// </summary>
	protected Vector3 stoppedAt;

	// Boots, starts a run and steers the monster into the portal (placed in its way): the run stops
	// under the portal transition and the minigame's scene loads over it.
	protected void EnterPortal<T>() where T : Portal
	{
		Home();
		Play();
		Transform monster = Monster().transform;
		// The portal's parent is moved, so the portal and everything under that parent move
		// together. They land 8 units ahead of the monster along world forward, and the 1.5
		// seconds of play that follow carry the monster into it.
		UnityEngine.Object.FindObjectOfType<T>().transform.parent.position = monster.position + Vector3.forward * 8f;
		Do("wait 1.5");
		// Read after the wait, so this is where the transition froze the monster, not where the
		// run started.
		stoppedAt = monster.position;
	}

	/// <summary>
	/// The minigame scene is loaded on top of the run's scene, so two or more loaded scenes means
	/// the minigame is still open. When it unloads, the count falls back to 1 and the loops below
	/// stop.
	/// </summary>
	protected static bool InMinigame => SceneManager.sceneCount > 1;

	// Taps whenever the demon sinks below the next gap's middle, as a player watching it would.
	protected void FlapThroughGaps(Func<bool> until)
	{
		Transform demon = GameObject.Find("Demon").transform;
		float last = demon.position.y;
		// There are at most 1500 steps, so a demon that never meets the condition cannot hang the
		// test. The loop also ends as soon as the minigame closes.
		for (int i = 0; i < 1500 && InMinigame && !until(); i++)
		{
			// The next gap is the obstacle with the smallest z that is still above -1.5, which
			// skips those already left behind. First needs at least one such obstacle.
			FlappyObstacle next = UnityEngine.Object.FindObjectsOfType<FlappyObstacle>().Where(o => o.transform.position.z > -1.5f).OrderBy(o => o.transform.position.z).First();
			bool sinking = demon.position.y < last;
			last = demon.position.y;
			// The demon is tapped only when it is falling and more than 1.2 below the gap's
			// middle. For example, with last 2.0, y 1.8 and the gap at 3.2, 1.8 < 2.0 on both
			// counts, so it taps. Setting last to negative infinity makes the next step's sinking
			// check false, so one dip never gets two taps in a row.
			if (sinking && last < next.transform.position.y - 1.2f) { Do("down"); Do("up"); last = float.NegativeInfinity; }
			else Do("wait 0.03");
		}
	}
}

/// <summary>
/// These tests play each minigame from its portal back to the run, checking what the HUD and
/// SaveData show at both ends.
/// </summary>
public class MinigameTests : MinigameGame
{
	[Fact]
	public void FlappyDemonTapsFlapPassingScoresCoinsAddToMoneyAndDeathReturnsToTheRun()
	{
		EnterPortal<PortalFlappyDemon>();
		Assert.Equal("FlappyDemon", SceneManager.GetActiveScene().name);
		Assert.True(GameData.IsPaused);
		Assert.False(Shows("HUD"));
		int money = SaveData.Coins;
		// Stops once the coin text is past ": 0" and the score is neither 0 nor 1, i.e. at least
		// one coin and a score of 2 or more.
		FlapThroughGaps(() => TextOf("DemonCoinTxt") != ": 0" && TextOf("DemonScoreTxt") != "Score: 1" && TextOf("DemonScoreTxt") != "Score: 0");
		// Substring(2) drops the ": " before the coin count, and Substring(7) drops "Score: ".
		int coins = int.Parse(TextOf("DemonCoinTxt").Substring(2));
		Assert.True(coins > 0 && int.Parse(TextOf("DemonScoreTxt").Substring(7)) > 1);
		// The coins are already in SaveData while the minigame is still open, before it returns to
		// the run.
		Assert.Equal(money + coins, SaveData.Coins);
		// With no more taps the demon falls; this allows up to ten seconds for that and for the
		// scene to unload.
		for (int i = 0; i < 10 && InMinigame; i++) Do("wait 1");
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		// The run is still paused right after the unload, so this gives it one more second before
		// the checks.
		Do("wait 1");
		Assert.False(GameData.IsPaused);
		Assert.Equal((money + coins).ToString(), TextOf("MoneyTxt"));
		Assert.True(Shows("HUD"));
	}

	[Fact]
	public void EyeverwingShipFiresByItselfKillsForScoreMovesWhileHeldAndAHitReturnsToTheRun()
	{
		EnterPortal<PortalEyeverwing>();
		Assert.Equal("Eyeverwing", SceneManager.GetActiveScene().name);
		Transform ship = GameObject.Find("Ship").transform;
		// The ship's height before any hold, used to show that firing and killing happen without
		// input and that only a hold moves it.
		float lane = ship.position.y;
		for (int i = 0; i < 20 && TextOf("EyeverwingScoreTxt") == "Score: 0"; i++) Do("wait 0.5");
		Assert.Equal("Score: 1", TextOf("EyeverwingScoreTxt"));
		Assert.Equal(lane, ship.position.y);
		Do("down");
		Do("wait 1");
		Assert.True(ship.position.y > lane);
		// The button stays held while this runs up to 30 seconds of play, until a hit ends the
		// minigame. The log is captured only for this stretch.
		string log = Logged(() => { for (int i = 0; i < 60 && InMinigame; i++) Do("wait 0.5"); });
		Do("up");
		Assert.Contains("logEvent(Shooty Mini Game, Game Over, Score: ", log);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		Assert.True(Shows("HUD"));
	}
}

public class MinigameRuleTests : MinigameGame
{
	[Fact]
	public void DemonScoresOnceForGatesPassedWithinHalfASecond()
	{
		EnterPortal<PortalFlappyDemon>();
		Do("wait 1.5");
		// The spawner is stopped so that no new gates appear and the only ScoreGate is the one
		// that gets moved.
		UnityEngine.Object.FindObjectOfType<ObstacleSpawner>().Stopped = true;
		Transform demon = GameObject.Find("Demon").transform;
		Transform gate = GameObject.Find("ScoreGate").transform;
		// One pass puts the gate's parent so the gate sits on the demon, waits 0.1 s, then pushes
		// it 10 units ahead and waits again. Two passes lie about 0.2 s apart, inside half a
		// second, so together they score once. The third pass comes after a 0.5 s wait and scores
		// again.
		Action pass = () => { gate.parent.position += demon.position - gate.position; Do("wait 0.1"); gate.parent.position += Vector3.forward * 10f; Do("wait 0.1"); };
		pass();
		pass();
		Assert.Equal("Score: 1", TextOf("DemonScoreTxt"));
		Do("wait 0.5");
		pass();
		Assert.Equal("Score: 2", TextOf("DemonScoreTxt"));
	}

	[Fact]
	public void EveryFifthWaveToughensNewEnemiesAndAmmoLevelsTheGunUp()
	{
		EnterPortal<PortalEyeverwing>();
		// The maximum of every slider in the scene.
		Func<float[]> bars = () => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Slider>().Select(s => s.maxValue).ToArray();
		Assert.All(bars(), v => Assert.Contains(v, new[] { 5f, 10f }));
		Assert.False(Shows("Attack2(Clone)"));
		for (int i = 0; i < 120 && !Shows("Attack2(Clone)"); i++) Do("wait 0.5");
		Assert.True(Shows("Attack2(Clone)"));
		for (int i = 0; i < 40 && !bars().Any(v => v != 5f && v != 10f); i++) Do("wait 0.5");
		// Each allowed value is 2 above a starting one (5 to 7, 10 to 12).
		Assert.Contains(bars(), v => v == 7f || v == 12f);
	}

	// A pickup drops as often as its chance says: one with no chance never does.
	[Fact]
	public void APickupWithNoChanceNeverDrops()
	{
		Start();
		PickupDropper dropper = new GameObject("Robot").AddComponent<PickupDropper>();
		// The single entry, with chance 0, is put into the field named droppablePickups.
		Kit.Set(dropper, "droppablePickups", new[] { new PickupDropper.PickupDrop { pickupObj = new GameObject("Ammo"), dropChance = 0f } });
		for (int i = 0; i < 1000; i++) dropper.DropPickup();
		// Unity names copies of an object with the original name followed by "(Clone)", so any
		// dropped Ammo would show up under a name starting "Ammo(".
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Ammo("));
	}

	[Fact]
	public void AFallEndsTheMinigameLoggedAndTheRunGoesOnWhereItStoppedPastAClosedPortal()
	{
		EnterPortal<PortalFlappyDemon>();
		// Up to 600 steps of 0.03 s (about 18 s) pass with no tap, so the demon falls and the
		// minigame ends on its own.
		string log = Logged(() => { for (int i = 0; i < 600 && InMinigame; i++) Do("wait 0.03"); });
		Assert.Contains("logEvent(Flappy Mini Game, Game Over, Score: 0", log);
		Assert.Equal(stoppedAt, Monster().transform.position);
		Do("wait 1.5");
		Assert.False(GameData.IsPaused);
		Assert.NotEqual(stoppedAt, Monster().transform.position);
		// With its collider off, the used portal cannot be entered a second time.
		Assert.False(UnityEngine.Object.FindObjectOfType<PortalFlappyDemon>().GetComponent<Collider>().enabled);
		Assert.True(Shows("PortalEyeverwingPointer"));
		GameData.playerHealth = 0f;
		Do("wait 5");
		Assert.True(Shows("GameOver"));
		Assert.False(Shows("PortalEyeverwingPointer"));
	}
}

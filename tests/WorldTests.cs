// J3 city run, J4 the fantasy world and the pumpkin and cow modes, and the rules the runs rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Game
{
	// Boots to the start screen as the first character that fits (owned) and answers the
	// first-start popups.
	private void HomeAs(System.Func<PlayerController, bool> which)
	{
		Start();
		Do("wait 4");
		string id = Character(which).unlockReferenceName;
		SaveData.UnlockCharacter(id);
		SaveData.CurrentCharacter = id;
		Home(restart: true);
	}

	private static PlayerController Character(System.Func<PlayerController, bool> which) => Object.FindObjectOfType<GameController>().GetCharacterPrefabs().First(which);

	// What the run has shown so far (and shows now), how often a tutorial card came up, the tiles
	// it has placed, and when the monster died and the game-over screen came.
	private readonly HashSet<string> seen = new HashSet<string>(), showing = new HashSet<string>(), places = new HashSet<string>();
	private int cards;
	private float deadAt, overAt;

	private void Note(string what, bool now)
	{
		if (!now)
		{
			showing.Remove(what);
			return;
		}
		seen.Add(what);
		if (showing.Add(what) && what.EndsWith("Tutorial")) cards++;
	}

	// Plays on for a while, glancing at the screen every quarter second: a tutorial card is tapped
	// away once it can be, a lit rampage button is pressed.
	private void Tick(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.25f)
		{
			Do("wait 0.25");
			VehicleManager army = Object.FindObjectOfType<VehicleManager>();
			foreach (string what in new[] { "ThreatStar1", "DamageBuildingsTutorial", "RearDamageTutorial", "RampageTutorial", "RampageBtn" })
				Note(what, Shows(what));
			Note("military", army != null && army.activeHostileVehicles.Count > 0);
			Note("helicopter", army != null && army.activeHelicopters.Count > 0);
			Note("rampage", GameData.inRampage);
			Note("hurt", Shows("HUD") && GameObject.Find("HeartHolder").GetComponentsInChildren<Image>().Any(i => i.sprite.name == "heartWhite"));
			places.UnionWith(Object.FindObjectOfType<WorldManager>().tiles.Select(x => x.name));
			if (GameData.playerHealth <= 0f && deadAt == 0f) deadAt = Time.time;
			if (Shows("GameOver") && overAt == 0f) overAt = Time.time;
			Do("press DamageBuildingsTutorialBtn");
			Do("press RearDamageTutorialBtn");
			Do("press RampageBtn");
		}
	}

	// A standing building some way off the monster.
	private static BuildingPiece Standing() => Object.FindObjectsOfType<BuildingPiece>().First(b =>
		b.boxColliderHolder.activeSelf && (b.transform.position - Monster().transform.position).magnitude is > 40f and < 200f);

	private void Hold(string key, float seconds)
	{
		Do("key " + key);
		Tick(seconds);
		Do("release " + key);
	}

	// Turns the monster towards a point it sees, then walks on for a second.
	private void SteerTo(Vector3 target)
	{
		Transform c = Monster().controller;
		Vector3 to = target - c.position, f = c.forward;
		float angle = Mathf.Atan2(f.z * to.x - f.x * to.z, f.x * to.x + f.z * to.z) * Mathf.Rad2Deg;
		if (Mathf.Abs(angle) > 10f) Hold(angle < 0f ? "LeftArrow" : "RightArrow", Mathf.Abs(angle) / 120f);
		Tick(1f);
	}

	// Steers for the nearest of what the run is after (coins, pumpkins, cows), smashing what
	// stands in the way, or walks on while there is none.
	private void Hunt<T>(System.Func<T, bool> which = null) where T : Component
	{
		T prize = Object.FindObjectsOfType<T>().Where(which ?? (x => true)).OrderBy(k => (k.transform.position - Monster().transform.position).sqrMagnitude).FirstOrDefault();
		if (prize != null) SteerTo(prize.transform.position);
		else Tick(1f);
	}

	[Fact]
	public void CityRunSmashesScoresCollectsDrawsTheArmyRampagesAndEnds()
	{
		Home();
		Hold("LeftArrow", 0.3f);
		Assert.False(Shows("StartScreen"));
		while (SaveData.Coins == 0 && Time.time < 100f) Hunt<Coin>();
		Assert.Equal("1", TextOf("MoneyTxt"));
		Assert.NotEqual("$0", TextOf("ScoreTxt"));
		Assert.True(GameObject.Find("RageBar").GetComponent<RectTransform>().sizeDelta.y > 0f);

		while (overAt == 0f && Time.time < 300f) Hunt<Coin>();
		Assert.Equal(new[] { "DamageBuildingsTutorial", "RampageBtn", "RampageTutorial", "RearDamageTutorial", "ThreatStar1", "helicopter", "hurt", "military", "rampage" }, seen.OrderBy(x => x, System.StringComparer.Ordinal));
		Assert.Equal(3, cards);
		Assert.True(places.Count > 9);
		Assert.InRange(overAt - deadAt, 1.5f, 2.5f);
		Assert.Equal("$" + GameData.score.ToString("N0"), TextOf("FinalScoreTxt"));
	}

	[Fact]
	public void FantasyPumpkinAndCowCharactersRunTheirOwnWorldsAndCounts()
	{
		HomeAs(c => c.environment == PlayerController.Environment.FANTASY);
		Assert.True(Shows("FantasyWorld") && !Shows("CityWorld"));
		Hold("LeftArrow", 0.3f);
		while (GameData.score == 0 && Time.time < 100f) Hunt<Coin>();
		Assert.All(Object.FindObjectsOfType<GroundPiece>(), g => Assert.StartsWith("Fantasy", g.name));

		HomeAs(c => c.CanSpawnPumpkins);
		Assert.True(Shows("CityWorld") && !Shows("FantasyWorld"));
		Hold("LeftArrow", 0.3f);
		while (GameData.pumpkinScore == 0 && Time.time < 100f) Hunt<Pumpkin>();
		Assert.Equal("1", TextOf("PumpkinScoreTxt"));
		Assert.False(Shows("ScoreTxt"));
		while (overAt == 0f && Time.time < 300f) Hunt<Pumpkin>();
		int pumpkins = GameData.pumpkinScore;
		Assert.Equal("BEST " + pumpkins, TextOf("BestScoreTxt"));

		overAt = 0f;
		HomeAs(c => c.CanSpawnCows);
		Hold("LeftArrow", 0.3f);
		while (overAt == 0f && Time.time < 300f) Hunt<PropPiece>(p => p.IsCow && p.transform.parent.name == "Props");
		Assert.True(GameData.cowScore > 0);
		Assert.Equal(GameData.cowScore.ToString(), TextOf("FinalScoreTxt"));
		Assert.Equal("BEST " + GameData.cowScore, TextOf("BestScoreTxt"));
		Assert.Equal(pumpkins, SaveData.BestPumpkinScore);
		Assert.Equal(0, SaveData.BestScore);
	}

	// The monster hit from behind by a rammer, or by a missile, loses health (the first hit from
	// behind shows its card); a ram from the front costs nothing, nor does anything in a rampage.
	// At no health it dies where it stands.
	[Fact]
	public void RamsFromBehindAndMissilesHurtFrontRamsAndRampagesDoNotAndNoHealthKills()
	{
		Home();
		Play();
		VehicleManager army = Object.FindObjectOfType<VehicleManager>();
		while (army.activeHostileVehicles.Count < 4 && Time.time < 60f) Tick(0.25f);
		Assert.Equal(8f, GameData.playerHealth);
		Ram(5f);
		Assert.Equal(8f, GameData.playerHealth);
		Ram(-5f);
		Assert.Equal(7f, GameData.playerHealth);
		Assert.True(Shows("RearDamageTutorial"));
		Tick(1.2f);
		Shoot(1f);
		Assert.Equal(6f, GameData.playerHealth);

		GameData.rampageValue = GameData.rampageLimit;
		Tick(0.5f);
		Assert.True(GameData.inRampage);
		Shoot(1f);
		Ram(-5f);
		Assert.Equal(6f, GameData.playerHealth);

		Tick(10f);
		Shoot(8f);
		Assert.True(GameData.playerHealth <= 0f);
		Vector3 at = Monster().transform.position;
		Tick(1f);
		Assert.Equal(at, Monster().transform.position);
		Assert.False(Shows("PauseBtn"));
	}

	// Puts a rammer of the army (one not yet blown up) just in front of (or behind) the monster.
	private void Ram(float ahead)
	{
		Vehicle v = Object.FindObjectOfType<VehicleManager>().activeHostileVehicles.First(x => x.GetComponent<Renderer>().sharedMaterial != x.darkMaterial);
		v.transform.position = Monster().transform.position + Monster().controller.forward * ahead;
		Do("wait 0.1");
	}

	// A missile that lands on the monster's body.
	private void Shoot(float damage)
	{
		Missile missile = FXManager.Instance.GetMissile();
		missile.SetDamage(damage);
		missile.SetTarget(Monster().GetBodyPosition() + Vector3.up * 6f, Monster().GetBodyPosition());
		Do("wait 0.5");
	}

	// Rampage: the button lights only with a full gauge; pressing it starts ten seconds in which
	// the monster walks faster, fells a building at one blow and the gauge stays empty. (For a
	// player past the tutorials, whose cards would stop the clock.)
	[Fact]
	public void RampageNeedsAFullGaugeFellsAtOneBlowAndEndsAfterTenSeconds()
	{
		Home();
		SaveData.DestroyBuildingTutorial = SaveData.RearDamageTutorial = true;
		Play();
		GameData.rampageValue = GameData.rampageLimit - 1;
		Do("wait 0.1");
		Assert.Equal("no active button RampageBtn", Do("press RampageBtn"));
		GameData.rampageValue = GameData.rampageLimit;
		Do("wait 0.1");
		Do("press RampageBtn");
		Do("wait 0.1");
		Assert.True(GameData.inRampage);
		Assert.Equal(0, GameData.rampageValue);
		Vector3 from = Monster().transform.position;
		Do("wait 1");
		Assert.InRange((Monster().transform.position - from).magnitude, 17f, 19f);
		BuildingPiece building = Standing();
		int score = GameData.score;
		Assert.True(building.Attack(1f));
		Assert.Equal(score + building.score, GameData.score);
		Assert.Equal(0, GameData.rampageValue);

		Do("wait 8.5");
		Assert.True(GameData.inRampage);
		Do("wait 1");
		Assert.False(GameData.inRampage);
		Assert.False(Standing().Attack(50f));
	}

	// A building falls at its second blow, adding its score to the run and the gauge and its
	// threat, sinks and leaves rubble. A gas tank's blast fells the buildings, props and vehicles
	// around it, each scoring once, the buildings adding no threat. (Paused: the world stands
	// still while what falls goes on falling.)
	[Fact]
	public void ABuildingFallsAtTheSecondBlowAndABlastFellsWhatIsAroundOnce()
	{
		Home();
		Play();
		Do("wait 1");
		Do("press PauseBtn");
		BuildingPiece building = Standing();
		int score = GameData.score, gauge = GameData.rampageValue;
		float threat = GameData.threatLevel;
		Assert.False(building.Attack(50f));
		Assert.True(building.Attack(50f));
		Assert.Equal(score + building.score, GameData.score);
		Assert.Equal(gauge + building.score, GameData.rampageValue);
		Assert.Equal(threat + building.threatValue, GameData.threatLevel, 4);
		Do("wait 5.2");
		Assert.False(building.gameObject.activeSelf);
		Assert.True(building.rubble.activeSelf);

		PropPiece tank = Object.FindObjectsOfType<PropPiece>().Where(p => p.name == "GasTank").OrderBy(p => (p.transform.position - Monster().transform.position).magnitude).First();
		Vector3 at = tank.transform.position;
		BuildingPiece[] buildings = Physics.OverlapSphere(at, 60f, GameLayers.BuildingCollisionMask).Select(c => c.transform.parent.GetComponent<BuildingPiece>()).ToArray();
		PropPiece[] props = Physics.OverlapSphere(at, 60f, GameLayers.PropCollisionMask).Select(c => c.GetComponent<PropPiece>()).Where(p => p != tank).ToArray();
		Vehicle[] vehicles = Physics.OverlapSphere(at, 60f, GameLayers.VehicleCollisionMask).Select(c => c.GetComponent<Vehicle>()).ToArray();
		score = GameData.score;
		threat = GameData.threatLevel;
		tank.Attack();
		Do("wait 1");
		Assert.NotEmpty(buildings);
		Assert.All(buildings, b => Assert.False(b.boxColliderHolder.activeSelf));
		Assert.Equal(score + tank.score + buildings.Sum(b => b.score) + props.Sum(p => p.score) + vehicles.Sum(v => v.score), GameData.score);
		Assert.Equal(threat + tank.threatValue + props.Sum(p => p.threatValue) + vehicles.Sum(v => v.threatValue), GameData.threatLevel, 3);
		score = GameData.score;
		foreach (Vehicle v in vehicles) v.BlowUp(at);
		Do("wait 1");
		Assert.Equal(score, GameData.score);
	}

	// The army grows with the threat: rammers alone at first, five at most, then tanks and up to
	// threat - 5 helicopters; none comes up on the monster's own tile. A pumpkin hunter meets
	// ghosts alone, with no traffic.
	[Fact]
	public void TheArmyGrowsWithTheThreatAndPumpkinHuntersMeetGhostsAlone()
	{
		Home();
		Play();
		VehicleManager army = Object.FindObjectOfType<VehicleManager>();
		Assert.Equal(new[] { "Jeep(Clone)" }, Watch(5f));
		Assert.Empty(army.activeHelicopters);
		GameData.threatLevel = 7f;
		Assert.Contains("Tank(Clone)", Watch(6f));
		Assert.NotEmpty(army.activeHelicopters);

		HomeAs(c => c.CanSpawnPumpkins);
		Play();
		army = Object.FindObjectOfType<VehicleManager>();
		Assert.Equal(new[] { "Ghost(Clone)" }, Watch(4f));
		Assert.Empty(army.activeNonHostileVehicles);
		Assert.Empty(army.activeHelicopters);
	}

	// Runs frame by frame, taking note of the kinds of hostile vehicle that come up (and where).
	private HashSet<string> Watch(float seconds)
	{
		HashSet<string> kinds = new HashSet<string>();
		VehicleManager manager = Object.FindObjectOfType<VehicleManager>();
		HashSet<Vehicle> known = new HashSet<Vehicle>(manager.activeHostileVehicles.Concat(manager.activeGhostVehicles));
		for (float t = 0f; t < seconds; t += Engine.FrameTime)
		{
			Do("wait 0.0333");
			VehicleManager army = Object.FindObjectOfType<VehicleManager>();
			TileLocation home = Object.FindObjectOfType<GameController>().GetUserTileLocation();
			List<MilitaryVehicle> hostile = army.activeHostileVehicles.Concat(army.activeGhostVehicles).ToList();
			foreach (MilitaryVehicle v in hostile.Where(v => !known.Contains(v)))
			{
				kinds.Add(v.name);
				Vector3 p = v.transform.position;
				Assert.False((int)((p.x < 0 ? p.x - 200 : p.x) / 200) == home.x && (int)((p.z < 0 ? p.z - 200 : p.z) / 200) == home.y);
			}
			known = new HashSet<Vehicle>(hostile);
			Assert.True(hostile.Count <= (int)GameData.threatLevel * 5);
			Assert.True(army.activeHelicopters.Count <= Mathf.Max(0, Mathf.CeilToInt(GameData.threatLevel - 5f)));
			Do("press RearDamageTutorialBtn");
		}
		return kinds;
	}

	// A city tile takes neighbours with the same roads, and is a start tile only unturned or turned
	// half round; a fantasy tile takes a 5 beside a 4. As the monster walks, tiles stream in ahead
	// and out beyond 300, and every pair of fantasy neighbours meets 4 to 5.
	[Fact]
	public void TilesFitTheirNeighboursAndStreamAroundTheMonster()
	{
		HomeAs(c => c.environment == PlayerController.Environment.FANTASY);
		GameController gc = Object.FindObjectOfType<GameController>();
		List<TileData> city = gc.cityManager.tileLoader.tileInfo, fantasy = gc.fantasyManager.tileLoader.tileInfo;
		Assert.True(gc.cityManager.TileFits(true, 1, -1, 1, -1, city[1]));
		Assert.False(gc.cityManager.TileFits(true, -1, -1, -1, -1, city[2]));
		Assert.False(gc.cityManager.TileFits(false, 2, -1, -1, -1, city[0]));
		Assert.True(gc.fantasyManager.TileFits(false, 5, 5, -1, 5, fantasy.First(t => t.northRoads == 4)));
		Assert.False(gc.fantasyManager.TileFits(false, 4, -1, -1, -1, fantasy.First(t => t.northRoads == 4)));

		Play();
		for (int i = 0; i < 25; i++)
		{
			Tick(1f);
			List<Tile> tiles = gc.fantasyManager.tiles;
			Assert.All(tiles, t => Assert.True((t.transform.position - Monster().transform.position).magnitude < 301f));
			foreach (Tile a in tiles)
				foreach (Tile b in tiles)
				{
					if (a.location.IsNorthOf(b.location)) Assert.Equal(9, a.GetTileData().southRoads + b.GetTileData().northRoads);
					if (a.location.IsEastOf(b.location)) Assert.Equal(9, a.GetTileData().westRoads + b.GetTileData().eastRoads);
				}
		}
		Assert.True(places.Count > 9);
	}

	// A tile recycled while still placing its pieces and set up again at once (as a tile left
	// behind and the next one ahead in the same frame) holds only its new layout.
	[Fact]
	public void ATileSetUpAgainWhileStillPlacingHoldsOnlyItsNewLayout()
	{
		Home();
		WorldManager world = Object.FindObjectOfType<GameController>().cityManager;
		Tile tile = world.tileLoader.GetTile(new TileLocation(3, 3), world.transform, world.tiles, false, false, world);
		Do("wait 1");
		world.tileLoader.RecycleTile(tile);
		Assert.Same(tile, world.tileLoader.GetTile(new TileLocation(3, 3), world.transform, world.tiles, true, false, world));
		Do("wait 4");
		TileData td = tile.GetTileData();
		Assert.Equal((td.groundInfo.Count, td.buildingInfo.Count, td.propInfo.Count), (tile.groundPieces.Count, tile.buildings.Count, tile.props.Count));
	}

	// A coin recycled twice (collected, then recycled with its tile) is handed out once.
	[Fact]
	public void ACoinRecycledTwiceIsHandedOutOnce()
	{
		Home();
		FXManager fx = FXManager.Instance;
		Coin coin = fx.GetMoney();
		fx.RecycleCoin(coin);
		fx.RecycleCoin(coin);
		Assert.Equal(40, Enumerable.Range(0, 40).Select(i => fx.GetMoney()).Distinct().Count());
	}
}

// The world half of GameScene: the game root with the GameController, its camera and light, the
// city and fantasy worlds (world manager, tile loader and vehicle manager on one object each), the
// effects manager with its effect prefabs, the audio manager with blank clips, and the prefabs the
// worlds place: the tile, ground, building and prop pieces named as Resources/JSON/LevelData*.json
// names them, and the vehicles. The character prefabs are built in GameWorldCharacters.cs. The
// Amazon flavour's scene holds the same world.
using System.Reflection;
using UnityEngine;

public partial class GameWorld
{
	public GameObject gameRoot;
	public GameController controller;
	public PlayerController[] characters;
	public Camera gameCamera;

	public static GameWorld Build(bool amazon)
	{
		GameWorld world = new GameWorld();
		world.characters = BuildCharacters();

		GameObject root = world.gameRoot = Kit.Obj("GameRoot");
		GameController gc = world.controller = Kit.Add<GameController>("GameController", root.transform);
		gc.gameRoot = root;
		Kit.Set(gc, "characterPrefabs", world.characters);

		// The camera looks down on the monster from behind; the holder follows it.
		gc.cameraHolder = Kit.Obj("CameraHolder", root.transform);
		Camera camera = world.gameCamera = gc.gameCamera = Kit.Add<Camera>("GameCamera", gc.cameraHolder.transform);
		camera.tag = "MainCamera";
		camera.orthographicSize = 30f;
		camera.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
		camera.transform.localPosition = camera.transform.localRotation * new Vector3(0f, 0f, -150f);
		camera.gameObject.AddComponent<AudioListener>();
		gc.screenShotCamera = Kit.Obj("ScreenShotCamera", gc.cameraHolder.transform, 0, false);
		gc.screenShotCamera.AddComponent<Camera>();
		gc.NewspaperCamera = Kit.Obj("NewspaperCamera", gc.cameraHolder.transform, 0, false);
		gc.NewspaperCamera.AddComponent<Camera>();
		gc.gameLight = Kit.Add<Light>("GameLight", root.transform);
		gc.coinMaterial = Kit.Material("coin");
		gc.normalCoin = new Texture2D(2, 2) { name = "coinNormal" };
		gc.doubleCoin = new Texture2D(2, 2) { name = "coinDouble" };

		// Pieces both worlds place.
		PropPiece tree = Prop("Tree", PropPiece.DestroyType.BUILDING, new Vector3(3f, 10f, 3f), 1000, 0.1f);
		PropPiece cow = Prop("Cow", PropPiece.DestroyType.ABDUCT, new Vector3(2f, 2f, 4f), 1000, 0.1f);
		MilitaryVehicle ghost = Military("Ghost", 0f, false, 3000, 1f);

		WorldCityManager city = World<WorldCityManager, CityTileLoader>("CityWorld", root.transform,
			new[] { Ground("CrossRoad"), Ground("SmallRoad") },
			new[] { Building("House", new Vector3(20f, 12f, 20f), 30000, 0.3f), Building("Office", new Vector3(28f, 40f, 28f), 60000, 0.6f), Building("Tower", new Vector3(22f, 60f, 22f), 100000, 0.6f) },
			new[] { tree, cow, Prop("Bench", PropPiece.DestroyType.FLATTEN, new Vector3(4f, 2f, 2f), 500, 0.05f), Prop("GasTank", PropPiece.DestroyType.EXPLODES, new Vector3(4f, 6f, 4f), 2000, 0.3f, true), Prop("Fountain", PropPiece.DestroyType.FOUNTAIN, new Vector3(8f, 4f, 8f), 2000, 0.2f) });
		Vehicles(city.vehicleManager, new[] { Civilian("Car", 8f, 500), Civilian("Bus", 6f, 1000) },
			new[] { Military("Jeep", 1f, false, 2000, 0.2f), Military("Tank", 3f, true, 5000, 0.3f) }, ghost, "Helicopter");
		gc.cityManager = city;

		FantasyWorldManager fantasy = World<FantasyWorldManager, FantasyTileLoader>("FantasyWorld", root.transform,
			new[] { Ground("FantasyCrossRoad"), Ground("FantasyRoad") },
			new[] { Building("Cottage", new Vector3(20f, 12f, 20f), 30000, 0.3f), Building("Hall", new Vector3(28f, 30f, 28f), 60000, 0.6f), Building("Keep", new Vector3(22f, 50f, 22f), 100000, 0.6f) },
			new[] { tree, cow, Prop("Haystack", PropPiece.DestroyType.FLATTEN, new Vector3(4f, 3f, 4f), 500, 0.05f), Prop("Barrel", PropPiece.DestroyType.EXPLODES, new Vector3(3f, 4f, 3f), 2000, 0.3f, true), Prop("Well", PropPiece.DestroyType.FOUNTAIN, new Vector3(6f, 4f, 6f), 2000, 0.2f) });
		fantasy.red = Kit.Material("flagRed");
		fantasy.blue = Kit.Material("flagBlue");
		Vehicles(fantasy.vehicleManager, new[] { Civilian("Cart", 6f, 500), Civilian("Wagon", 5f, 1000) },
			new[] { Military("Rider", 1f, false, 2000, 0.2f), Military("Catapult", 3f, true, 5000, 0.3f) }, ghost, "Dragon");
		gc.fantasyManager = fantasy;

		BuildEffects(root.transform, camera, gc.coinMaterial);
		BuildAudio(root);
		return world;
	}

	// A world: its manager, tile loader and vehicle manager on one object; the tiles it places and
	// the pieces the loader keeps for reuse become its children.
	private static M World<M, L>(string name, Transform parent, GroundPiece[] ground, BuildingPiece[] buildings, PropPiece[] props)
		where M : WorldManager where L : TileLoader
	{
		GameObject go = Kit.Obj(name, parent);
		M manager = go.AddComponent<M>();
		L loader = go.AddComponent<L>();
		loader.tilePrefab = TilePrefab();
		loader.groundPrefabs = ground;
		loader.buildingPrefabs = buildings;
		loader.propPrefabs = props;
		manager.tileLoader = loader;
		manager.vehicleManager = go.AddComponent<VehicleManager>();
		return manager;
	}

	private static GameObject TilePrefab()
	{
		Tile tile = Kit.Add<Tile>("Tile");
		tile.buildingHolder = Kit.Obj("Buildings", tile.transform);
		tile.groundHolder = Kit.Obj("Ground", tile.transform);
		tile.vehicleHolder = Kit.Obj("Vehicles", tile.transform);
		tile.propHolder = Kit.Obj("Props", tile.transform);
		return Kit.Prefab(tile.gameObject);
	}

	private static GroundPiece Ground(string name)
	{
		GroundPiece piece = Kit.Add<GroundPiece>(name, null, GameLayers.GROUND_LAYER);
		piece.name = name;
		return Kit.Prefab(piece);
	}

	// A building: the piece on layer 8 and its collider on a child (the holder it switches off).
	private static BuildingPiece Building(string name, Vector3 size, int score, float threat)
	{
		BuildingPiece piece = Kit.Add<BuildingPiece>(name, null, GameLayers.BUILDING_LAYER);
		piece.name = name;
		piece.score = score;
		piece.threatValue = threat;
		piece.fallDuration = 2f;
		piece.boxColliderHolder = Kit.Obj("Collider", piece.transform, GameLayers.BUILDING_LAYER);
		piece.boxCollider = piece.boxColliderHolder.AddComponent<BoxCollider>();
		piece.boxCollider.size = size;
		piece.boxCollider.center = new Vector3(0f, size.y / 2f, 0f);
		return Kit.Prefab(piece);
	}

	private static PropPiece Prop(string name, PropPiece.DestroyType type, Vector3 size, int score, float threat, bool collidable = false)
	{
		PropPiece piece = Kit.Add<PropPiece>(name, null, collidable ? GameLayers.COLLIDABLE_PROP_LAYER : GameLayers.PROPS_LAYER);
		piece.name = name;
		piece.destroyType = type;
		piece.score = score;
		piece.threatValue = threat;
		piece.collidable = collidable;
		piece.fallDuration = 2f;
		piece.destroySound = Kit.Clip(name + "Smash");
		piece.boxCollider = piece.gameObject.AddComponent<BoxCollider>();
		piece.boxCollider.size = size;
		piece.boxCollider.center = new Vector3(0f, size.y / 2f, 0f);
		return Kit.Prefab(piece);
	}

	// A vehicle: its collider and kinematic body on the root (it drives along its -z), a renderer
	// whose material turns dark when it explodes.
	private static T Vehicle<T>(string name, int layer, Vector3 size, float speed, int score, float threat, AVAchievementID.AchievementType achievement) where T : Vehicle
	{
		T v = Kit.Add<T>(name, null, layer);
		v.speed = speed;
		v.score = score;
		v.threatValue = threat;
		v.achievementType = achievement;
		v.boxCollider = v.gameObject.AddComponent<BoxCollider>();
		v.boxCollider.size = size;
		v.boxCollider.center = new Vector3(0f, size.y / 2f, 0f);
		Rigidbody body = v.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.mass = 1500f;
		v.startMaterial = Kit.Material(name);
		v.darkMaterial = Kit.Material(name + "Burnt");
		v.gameObject.AddComponent<MeshRenderer>().sharedMaterial = v.startMaterial;
		return v;
	}

	private static GameObject Civilian(string name, float speed, int score) =>
		Kit.Prefab(Vehicle<NonHostileVehicle>(name, GameLayers.NON_HOSTILE_VEHICLE_LAYER, new Vector3(3.5f, 3f, 7f), speed, score, 0.05f, AVAchievementID.AchievementType.DestroyCars).gameObject);

	// A military vehicle: ranged ones stop at range and fire missiles, the rest ram the monster.
	private static MilitaryVehicle Military(string name, float minThreat, bool ranged, int score, float threat)
	{
		MilitaryVehicle v = Vehicle<MilitaryVehicle>(name, GameLayers.HOSTILE_VEHICLE_LAYER, new Vector3(4f, 3f, 8f), 12f, score, threat, AVAchievementID.AchievementType.DestroyMilitaryVehicles);
		v.isHostile = true;
		v.minThreatValue = minThreat;
		v.ranged = ranged;
		v.shootsMissile = ranged;
		v.canTurnOnSpot = ranged;
		v.range = ranged ? 45f : 40f;
		v.ramDamage = 1f;
		v.missileDamage = 1f;
		v.spawnPoint = Kit.Obj("MissileSpawn", v.transform);
		v.spawnPoint.transform.localPosition = new Vector3(0f, 4f, 0f);
		return Kit.Prefab(v);
	}

	private static Helicopter Chopper(string name)
	{
		Helicopter h = Vehicle<Helicopter>(name, GameLayers.HOSTILE_VEHICLE_LAYER, new Vector3(4f, 3f, 10f), 15f, 5000, 0.3f, AVAchievementID.AchievementType.DestroyHelicopters);
		h.isHostile = true;
		h.minThreatValue = 0f;
		h.rotor = Kit.Obj("Rotor", h.transform);
		h.spawnPoint = Kit.Obj("MissileSpawn", h.transform);
		h.missileDamage = 1f;
		return Kit.Prefab(h);
	}

	private static void Vehicles(VehicleManager vm, GameObject[] civilians, MilitaryVehicle[] military, MilitaryVehicle ghost, string flyer)
	{
		vm.nonHostilePrefabs = civilians;
		vm.hostilePrefabs = military;
		vm.ghostPrefabs = new[] { ghost };
		vm.helicopterPrefabs = new[] { Chopper(flyer) };
	}

	// The effects: particle systems (FXManager adds their FXControl), the falling-building dust,
	// rubble, fountain spray, coins and pumpkins.
	private static void BuildEffects(Transform root, Camera camera, Material coinMaterial)
	{
		FXManager fx = Kit.Add<FXManager>("FXManager", root);
		fx.gameCamera = camera;
		fx.carExplosionPrefab = Particles("CarExplosion");
		fx.carExplosionPrefab.AddComponent<AudioClipOnAwake>().clip = Kit.Clip("explosion");
		fx.attackParticlesPrefab = Particles("AttackParticles");
		fx.attackParticlesPrefab.AddComponent<RandomAudioClipOnAwake>().clips = new[] { Kit.Clip("punch1"), Kit.Clip("punch2") };
		fx.missileExplosionPrefab = Particles("MissileExplosion");
		fx.missilePrefab = Particles("Missile");
		fx.bigExplosionPrefab = Particles("BigExplosion");
		fx.fountainPrefab = Particles("FountainSpray");
		fx.rubblePrefab = new[] { Kit.Prefab(Kit.Obj("RubbleA")), Kit.Prefab(Kit.Obj("RubbleB")) };
		FallingBuildingParticle dust = Kit.Add<FallingBuildingParticle>("FallingBuildingDust");
		dust.particle1 = Kit.Add<ParticleSystem>("Dust1", dust.transform);
		dust.particle2 = Kit.Add<ParticleSystem>("Dust2", dust.transform);
		fx.fallingBuildingPrefab = Kit.Prefab(dust.gameObject);
		Coin coin = Kit.Add<Coin>("Coin");
		coin.gameObject.AddComponent<MeshRenderer>().sharedMaterial = coinMaterial;
		fx.moneyPrefab = Kit.Prefab(coin.gameObject);
		fx.pumpkinPrefab = Kit.Prefab(Kit.Add<Pumpkin>("Pumpkin").gameObject);
	}

	private static GameObject Particles(string name) => Kit.Prefab(Kit.Add<ParticleSystem>(name).gameObject);

	// The audio manager (outside the game root, so muting the game leaves its own source on).
	private static void BuildAudio(GameObject gameRoot)
	{
		AudioManager audio = Kit.Add<AudioManager>("AudioManager");
		audio.gameRoot = gameRoot;
		foreach (FieldInfo f in typeof(AudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Kit.Clip(f.Name));
	}
}

// Eyeverwing: the shooter behind the violet portal, loaded over the run. A side view (an
// orthographic camera looking down -x, so +z is the screen's right): the ship sits on the left,
// moves up or down towards a held pointer and fires to the right by itself; three attack pools
// (one, two and three bullets a shot) are its gun's levels. Enemies come from the right in waves
// from pools: eyes and robots that can be shot (health bars, off-screen alerts; a robot may drop an
// ammo or a coin pickup) on layer 27, and choppers that cannot on layer 29. The controller steps
// the physics; its portal transition uncovers the scene at the start and covers it at the end.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class EyeverwingScene
{
	public static void Build()
	{
		// First, so that it makes this scene the active one before the pools make their copies.
		EyeverwingController controller = Kit.Add<EyeverwingController>("EyeverwingController");
		Camera camera = Kit.Add<Camera>("EyeverwingCamera");
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 16f;
		camera.transform.position = new Vector3(20f, 0f, 0f);
		camera.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		Transform canvas = Kit.UiObj("EyeverwingCanvas", null).transform;
		Transform healthBars = Kit.UiObj("HealthBarCanvas", null).transform;

		EyeverwingScore score = Kit.Add<EyeverwingScore>("EyeverwingScore");
		Kit.Set(score, "scoreText", Kit.Tmp("EyeverwingScoreTxt", canvas, "Score: 0"));

		TutorialFinger finger = Kit.Add<TutorialFinger>("TutorialFinger");
		Kit.Set(finger, "fingerObject", Kit.Image("Finger", canvas).gameObject);

		// The gun's levels: a pool of one-, two- and three-bullet shots.
		EyeverwingAttackPooling[] pools = new EyeverwingAttackPooling[3];
		for (int level = 0; level < pools.Length; level++)
		{
			EyeverwingAttack attack = Kit.Add<EyeverwingAttack>("Attack" + (level + 1));
			Bullet[] bullets = new Bullet[level + 1];
			for (int i = 0; i < bullets.Length; i++)
			{
				GameObject go = Kit.Obj("Bullet", attack.transform);
				go.transform.localPosition = new Vector3(0f, (i - level * 0.5f) * 0.8f, 0f);
				BoxCollider box = go.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(0.4f, 0.4f, 0.4f);
				go.AddComponent<Rigidbody>().useGravity = false;
				bullets[i] = go.AddComponent<Bullet>();
				bullets[i].Speed = 15f;
			}
			Kit.Set(attack, "projectiles", bullets);
			Kit.Set(attack, "shootClip", Kit.Clip("shoot"));
			pools[level] = Kit.Add<EyeverwingAttackPooling>("AttackPool" + (level + 1));
			Kit.Set(pools[level], "typeToPool", Kit.Prefab(attack));
			pools[level].MaxInPool = 10;
		}

		// The ship: a trigger box on a kinematic body, so that enemies and pickups touch it.
		GameObject ship = Kit.Obj("Ship");
		ship.transform.position = new Vector3(0f, -6f, -6f);
		BoxCollider shipBox = ship.AddComponent<BoxCollider>();
		shipBox.isTrigger = true;
		shipBox.size = new Vector3(1.5f, 1.5f, 1.5f);
		Rigidbody shipBody = ship.AddComponent<Rigidbody>();
		shipBody.isKinematic = true;
		shipBody.useGravity = false;
		ship.AddComponent<EyeverwingMovements>();
		GameObject shipModel = Kit.Obj("ShipModel", ship.transform);
		shipModel.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("ship");
		GameObject fireFrom = Kit.Obj("FireFrom", ship.transform);
		fireFrom.transform.localPosition = new Vector3(0f, 0f, 1.2f);
		EyeverwingShoot shoot = ship.AddComponent<EyeverwingShoot>();
		Kit.Set(shoot, "fireFrom", fireFrom.transform);
		Kit.Set(shoot, "attackPools", pools);
		EyeverwingPlayerCollisions collisions = ship.AddComponent<EyeverwingPlayerCollisions>();
		Kit.Set(collisions, "playerShoot", shoot);
		Kit.Set(collisions, "shooter", shoot);
		Kit.Set(collisions, "disableOnDeath", shipModel);
		Kit.Set(collisions, "deathEffect", Effect("ShipExplosion", ship.transform, 1f));

		// What a robot may leave behind: ammo that levels the gun up, or a coin.
		GameObject ammo = Pickup<AmmoPickup>("AmmoPickup");
		GameObject coin = Pickup<CoinPickup>("CoinPickup");

		EyeverwingPooling eyes = Pool(Enemy<ShootableEnemyPoolable>("Eye", 27, -3f, 5f));
		RobotPoolable robotPrefab = Enemy<RobotPoolable>("Robot", 27, -3f, 10f);
		Kit.Set(robotPrefab.GetComponent<PickupDropper>(), "droppablePickups", new[]
		{
			new PickupDropper.PickupDrop { pickupObj = ammo, dropChance = 50f },
			new PickupDropper.PickupDrop { pickupObj = coin, dropChance = 30f }
		});
		EyeverwingPooling robots = Pool(robotPrefab);
		EyeverwingPooling choppers = Pool(Enemy<ChopperPoolable>("Chopper", 29, -5f, 0f));

		// Waves enter from the right: a robot in the ship's lane with an eye above, or two eyes (one
		// in the ship's lane), and later a chopper through the middle.
		EnemySpawner spawner = Kit.Add<EnemySpawner>("EnemySpawner");
		spawner.transform.position = new Vector3(0f, 0f, 12f);
		Kit.Set(spawner, "healthBarCanvasTransform", healthBars);
		Kit.Set(spawner, "spawnPositions", new[]
		{
			Wave(2f, 0f, (robots, -6f), (eyes, 6f)),
			Wave(1f, 0f, (eyes, -6f), (eyes, 2f)),
			Wave(2f, 6f, (choppers, 0f))
		});
		Kit.Set(spawner, "timeBetweenSpawns", 3f);
		Kit.Set(spawner, "spawnsToPowerup", 5);
		Kit.Set(spawner, "amountToPowerupHealth", 2f);
		Kit.Set(spawner, "amountToPowerupSpeed", 0.5f);
		Kit.Set(spawner, "amountToPowerupSpawnRate", 0.25f);

		Kit.Set(controller, "playerCollision", collisions);
		Kit.Set(controller, "portalTran", GamePortals.Transition(canvas, controller.SceneTranstionShown, null));
	}

	private static EnemySpawner.SpawnPosition Wave(float chance, float after, params (EyeverwingPooling pool, float y)[] spawns)
	{
		EnemySpawner.EnemySpawn[] list = new EnemySpawner.EnemySpawn[spawns.Length];
		for (int i = 0; i < spawns.Length; i++)
			list[i] = new EnemySpawner.EnemySpawn { position = new Vector3(0f, spawns[i].y, 0f), poolToSpawnFrom = spawns[i].pool };
		return new EnemySpawner.SpawnPosition { chance = chance, timeBeforeCanSpawn = after, spawns = list };
	}

	private static EyeverwingPooling Pool(AVPoolable prefab)
	{
		EyeverwingPooling pool = Kit.Add<EyeverwingPooling>(prefab.name + "Pool");
		Kit.Set(pool, "typeToPool", prefab);
		pool.MaxInPool = 6;
		return pool;
	}

	// An enemy prefab: a box on its layer moving left, its model, and its off-screen alert; a
	// shootable one (health above zero) also has its health, health bar and death effect.
	private static T Enemy<T>(string name, int layer, float speed, float health) where T : EnemyPoolable
	{
		GameObject go = Kit.Obj(name, null, layer);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(2f, 2f, 2f);
		GameObject model = Kit.Obj(name + "Model", go.transform);
		MeshRenderer renderer = model.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = Kit.Material(name);
		EyeverwingNPCMovement movement = go.AddComponent<EyeverwingNPCMovement>();
		movement.MoveSpeed = speed;
		Kit.Set(movement, "offscreenz", -12f);
		NPCAlert alert = go.AddComponent<NPCAlert>();
		Kit.Set(alert, "AlertObject", Kit.Obj(name + "Alert", go.transform));
		Kit.Set(alert, "NPC", go.transform);
		Kit.Set(alert, "NPCRender", renderer);
		if (health > 0f)
		{
			Slider bar = Kit.Ui<Slider>(name + "HealthBar", go.transform);
			NPCHealth npcHealth = go.AddComponent<NPCHealth>();
			Kit.Set(npcHealth, "maxHealth", health);
			Kit.Set(npcHealth, "healthBar", bar);
			npcHealth.HealthBarOffset = new Vector3(0f, 1.5f, 0f);
			Shootable shootable = go.AddComponent<Shootable>();
			NPCManager manager = go.AddComponent<NPCManager>();
			manager.shootable = shootable;
			Kit.Set(manager, "health", npcHealth);
			Kit.Set(manager, "movement", movement);
			Kit.Set(manager, "healthBar", bar);
		}
		T enemy = go.AddComponent<T>();
		if (enemy is ShootableEnemyPoolable)
		{
			Kit.Set(enemy, "deathEffect", Effect(name + "Explosion", go.transform, 0.5f));
			Kit.Set(enemy, "hideOnDeath", model);
			Kit.Set(enemy, "enemyCollider", box);
		}
		return Kit.Prefab(enemy);
	}

	// A pickup prefab on layer 28 drifting left, with its collect effect.
	private static GameObject Pickup<T>(string name) where T : EyeverwingPickup
	{
		GameObject go = Kit.Obj(name, null, 28);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material(name);
		T pickup = go.AddComponent<T>();
		Kit.Set(pickup, "moveSpeed", -4f);
		Kit.Set(pickup, "pickupEffect", Effect(name + "Effect", go.transform, 0.5f));
		return Kit.Prefab(go);
	}

	private static ParticleSystem Effect(string name, Transform parent, float duration)
	{
		ParticleSystem effect = Kit.Add<ParticleSystem>(name, parent);
		effect.playOnAwake = false;
		effect.duration = duration;
		return effect;
	}
}

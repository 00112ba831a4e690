// FlappyDemon: the minigame behind the fire portal, loaded over the run. The demon falls and a tap
// flaps it up, after a countdown whose clip's event starts it; pipe pairs (death layer 23) with a
// score gate in their gap (layer 24) and sometimes a coin (layer 20) scroll past over a scrolling
// background and above a deadly floor. Its PhysicsController steps the physics, as the run's
// physics settings leave that to the game. Its own portal transition uncovers it at the start and
// covers it at the end, when the scene unloads.
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;

public static class FlappyDemonScene
{
	public static void Build()
	{
		// First, so that it makes this scene the active one before the others make their copies.
		FlappyController controller = Kit.Add<FlappyController>("FlappyController");
		Kit.Add<PhysicsController>("PhysicsController");
		Camera camera = Kit.Add<Camera>("FlappyCamera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(-30f, 5f, 8f);
		camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Transform canvas = Kit.UiObj("FlappyCanvas", null).transform;

		// The demon: a trigger box on a kinematic body, its model turning with its speed.
		GameObject demon = Kit.Obj("Demon");
		demon.transform.position = new Vector3(0f, 5f, 0f);
		demon.AddComponent<BoxCollider>().isTrigger = true;
		Rigidbody body = demon.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		DemonCollision collision = demon.AddComponent<DemonCollision>();
		DemonCoin coins = demon.AddComponent<DemonCoin>();
		Kit.Set(coins, "coinText", Kit.Tmp("DemonCoinTxt", canvas, ": 0"));
		GameObject model = Kit.Obj("DemonModel", demon.transform);
		model.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("demon");

		// The countdown: its clip's event starts the demon.
		GameObject countdown = Kit.UiObj("Countdown", canvas, false);
		Kit.Image("CountdownNumbers", countdown.transform);
		countdown.AddComponent<Animator>().clips[""] = Kit.Clip(3.2f, (3f, "TriggerEvent"));
		AnimationEventReceiver timer = countdown.AddComponent<AnimationEventReceiver>();

		DemonFlap flap = demon.AddComponent<DemonFlap>();
		Kit.Set(flap, "demonTransform", demon.transform);
		Kit.Set(flap, "demonCollision", collision);
		Kit.Set(flap, "bodyToRotate", model.transform);
		Kit.Set(flap, "timerEvent", timer);
		Kit.Set(flap, "demonAnimator", model.AddComponent<Animator>());
		flap.DemonDead = new UnityEvent();
		flap.DemonHit = new UnityEvent();
		UnityEventTools.AddPersistentListener(flap.DemonDead, controller.OnDeath);

		DemonScore score = Kit.Add<DemonScore>("DemonScore");
		Kit.Set(score, "demonCollision", collision);
		Kit.Set(score, "scoreText", Kit.Tmp("DemonScoreTxt", canvas, "Score: 0"));

		// The floor kills as the pipes do.
		Box("Floor", null, 23, new Vector3(0f, -2f, 0f), Vector3.zero, new Vector3(4f, 1f, 200f));

		// The pipe pair the spawner copies, waiting out of sight.
		FlappyObstacle obstacle = Kit.Add<FlappyObstacle>("Obstacle");
		obstacle.transform.position = new Vector3(0f, 5f, 300f);
		Kit.Set(obstacle, "UpperObstacle", Box("UpperPipe", obstacle.transform, 23, new Vector3(0f, 3f, 0f), new Vector3(0f, 5f, 0f), new Vector3(1f, 10f, 1f)));
		Kit.Set(obstacle, "LowerObstacle", Box("LowerPipe", obstacle.transform, 23, new Vector3(0f, -3f, 0f), new Vector3(0f, -5f, 0f), new Vector3(1f, 10f, 1f)));
		Box("ScoreGate", obstacle.transform, 24, new Vector3(0f, 0f, 2f), Vector3.zero, new Vector3(1f, 5f, 0.5f));
		Kit.Set(obstacle, "coin", Box("Coin", obstacle.transform, 20, Vector3.zero, Vector3.zero, Vector3.one));
		Kit.Set(obstacle, "minUpperPipeMoveY", 3f);
		Kit.Set(obstacle, "maxUpperPipeMoveY", 4f);
		Kit.Set(obstacle, "minLowerPipeMoveY", -4f);
		Kit.Set(obstacle, "maxLowerPipeMoveY", -3f);

		ObstacleSpawner spawner = Kit.Add<ObstacleSpawner>("ObstacleSpawner");
		Kit.Set(spawner, "farLeft", -15f);
		Kit.Set(spawner, "obstacle", obstacle.gameObject);
		Kit.Set(spawner, "obstaclesInPool", 4);
		Kit.Set(spawner, "distanceBetweenObstacles", 15f);
		Kit.Set(spawner, "minObstacleY", 4f);
		Kit.Set(spawner, "maxObstacleY", 6f);
		Kit.Set(spawner, "scrollSpeed", 0.1f);

		// The background: three tiles scrolling by, the last one first to follow.
		Parallax parallax = Kit.Add<Parallax>("Background");
		GameObject[] tiles = new GameObject[3];
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i] = Kit.Obj("BackgroundTile" + i, parallax.transform);
			tiles[i].transform.localPosition = new Vector3(10f, 0f, i * 40f);
			tiles[i].AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("background");
		}
		Kit.Set(parallax, "tilesInParallax", tiles);
		Kit.Set(parallax, "endTile", tiles[2]);
		parallax.tileLength = 40f;
		parallax.scrollSpeed = 0.05f;

		Kit.Set(controller, "obstacleSpawner", spawner);
		Kit.Set(controller, "parallax", parallax);
		Kit.Set(controller, "demonFlap", flap);
		Kit.Set(controller, "countdownTimer", countdown);
		Kit.Set(controller, "portalTran", GamePortals.Transition(canvas, controller.SceneTranstionShown, controller.SceneTransitionHidden));
	}

	// A trigger box on the given layer.
	private static GameObject Box(string name, Transform parent, int layer, Vector3 position, Vector3 center, Vector3 size)
	{
		GameObject go = Kit.Obj(name, parent, layer);
		go.transform.localPosition = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		return go;
	}
}

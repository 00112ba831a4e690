// Registers the game's scenes, built in code as the Unity scenes and prefabs held them, in the
// plainest form that makes the scripts run.
using TMPro;
using UnityEngine;

public static class Scenes
{
	public static void Register(bool amazon)
	{
		GameData.CompileForAmazon = amazon;
		// The project's physics settings: the game steps the physics itself.
		Physics.autoSimulation = false;
		// The project's script execution order: these start before the rest.
		Engine.ExecutionOrder.AddRange(new[] { typeof(FXManager), typeof(AudioManager), typeof(GameController) });
		Engine.RegisterScene("LoadingScene", BuildLoadingScene);
		Engine.RegisterScene(amazon ? "GameSceneAmazonOld" : "GameScene", () => GameScene.Build(amazon));
		Engine.RegisterScene("LevelExport", LevelExportScene.Build);
		Engine.RegisterScene("FlappyDemon", FlappyDemonScene.Build);
		Engine.RegisterScene("Eyeverwing", EyeverwingScene.Build);
	}

	private static void BuildLoadingScene()
	{
		GameObject canvas = Kit.UiObj("Canvas", null);
		Kit.Image("Background", canvas.transform);
		LoadingScene loading = Kit.Obj("LoadingScene").AddComponent<LoadingScene>();
		loading.loadingText = Kit.Tmp("LoadingText", canvas.transform, "LOADING");
	}
}

// GameScene (and the Amazon flavour's GameSceneAmazonOld): the run's world, built by GameWorld,
// and the menus over it, built by GameUi.
public static class GameScene
{
	public static void Build(bool amazon)
	{
		GameWorld world = GameWorld.Build(amazon);
		GamePortals.Build(world, GameUi.Build(world, amazon));
		Kit.Add<AudioEnabler>("AudioEnabler");
	}
}

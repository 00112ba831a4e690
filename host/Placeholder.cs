// Placeholder until the GameScene builders land.
using UnityEngine;
public class GameWorld { public static GameWorld Build(bool amazon) => new GameWorld(); }
public static class GameUi { public static void Build(GameWorld w, bool a) { } }

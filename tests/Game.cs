// What every test starts from: a fresh engine and data folder, the game's scenes built by the
// host's own builders, and the host's commands to play them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected Player player;
	// A test may play a device of another culture or time zone; both are set back afterwards.
	private readonly CultureInfo culture = CultureInfo.CurrentCulture;
	private readonly string zone = Environment.GetEnvironmentVariable("TZ");

	protected Game() { Debug.Quiet = true; }

	// Starts the host as a player would, on the given first scene.
	protected Player Start(string scene = "LoadingScene", bool amazon = false) => player = Player.Start(data, amazon, scene);

	// A restart of the host on the same data folder.
	protected Player Restart(string scene = "LoadingScene") => Start(scene);

	protected string Do(string command) => player.Execute(command);

	// Boots (or reboots) to the start screen and answers the first-start popups.
	protected void Home(bool restart = false)
	{
		if (restart) Restart(); else Start();
		Do("wait 4");
		Do("press WhatsNewCloseBtn");
		Do("press ConsentNoBtn");
	}

	// Holds left for a moment: the run starts.
	protected void Play() { Do("key LeftArrow"); Do("release LeftArrow"); }

	// The run's monster.
	protected static PlayerController Monster() => UnityEngine.Object.FindObjectOfType<GameController>().GetComponentInChildren<PlayerController>();

	// The text of the active object with this name, or null.
	protected static string TextOf(string name)
	{
		Component c = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(x => x.name == name && (x is Text || x is TMP_Text));
		return c is Text t ? t.text : (c as TMP_Text)?.text;
	}

	protected static bool Shows(string name) => GameObject.Find(name) != null;

	// What the game wrote to its log (analytics events included) while the action ran.
	protected static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Debug.Quiet = false;
		try { action(); }
		finally { Debug.Quiet = true; Console.SetOut(console); }
		return log.ToString();
	}

	// The purchase name the game's IAP table gives the character whose name ends so.
	protected static string Sku(string ending) => IAPs.InAppPurchases.First(p => p.name.EndsWith(ending)).name;

	public void Dispose()
	{
		Exception[] errors = Engine.Exceptions.ToArray();
		Engine.Reset();
		CultureInfo.CurrentCulture = culture;
		Environment.SetEnvironmentVariable("TZ", zone);
		TimeZoneInfo.ClearCachedData();
		if (Directory.Exists(data)) Directory.Delete(data, true);
		Assert.Empty(errors);
	}
}

// J17: what SaveData writes outlives a restart; J18: the helpers' rules.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SavedProgressTests : Game
{
	[Fact]
	public void CoinsBestScoresUnlocksAndSettingsSurviveARestart()
	{
		// Every value below is written through SaveData, then checked after a restart on the same
		// data folder.
		Start("LoadingScene");
		SaveData.Coins = 250;
		// Coins are written to disk only by this call; the next test shows that coins set without
		// it are lost.
		SaveData.SaveCoins();
		SaveData.BestScore = 1200;
		SaveData.BestCowScore = 7;
		SaveData.UnlockCharacter("monsterx");
		SaveData.CurrentCharacter = "monsterx";
		SaveData.Muted = true;
		SaveData.LeftHand = true;
		SaveData.RampageTutorial = true;

		Restart("LoadingScene");
		// Called before the checks so that the tutorial flag is read from storage into
		// SaveData.RampageTutorial.
		SaveData.LoadTutorialValues();
		Assert.Equal(250, SaveData.Coins);
		Assert.Equal(1200, SaveData.BestScore);
		Assert.Equal(7, SaveData.BestCowScore);
		Assert.True(SaveData.CharacterUnlocked("monsterx"));
		// Unlocking one character must leave another locked.
		Assert.False(SaveData.CharacterUnlocked("monstery"));
		Assert.Equal("monsterx", SaveData.CurrentCharacter);
		Assert.True(SaveData.Muted && SaveData.LeftHand && SaveData.RampageTutorial);
	}

	[Fact]
	public void CoinsGainedAreKeptOnlyOnceSaved()
	{
		Start("LoadingScene");
		SaveData.Coins = 40;
		Restart("LoadingScene");
		Assert.Equal(0, SaveData.Coins);
	}
}

public class HelperTests : Game
{
	/// <summary>
	/// Two public fields, enough to show that a round trip keeps both a number and a string.
	/// </summary>
	public class Data { public int Coins; public string Name; }
	/// <summary>
	/// Its getter throws, so serializing it fails; the test expects Serialize to report that with
	/// false rather than throw.
	/// </summary>
	public class Broken { public int Coins { get => throw new InvalidOperationException(); set { } } }

	[Fact]
	public void XmlSerializerRoundTripsAndAnswersDefaultForNoFile()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		// The longer XML is written first and the shorter one second, to the same path. Reading
		// back exactly 3 and "short" shows that the second write replaces the file, with no
		// leftover tail from the first.
		Assert.True(XmlSerializer.Serialize(new Data { Coins = 12345, Name = "a much longer name than the next" }, path));
		Assert.True(XmlSerializer.Serialize(new Data { Coins = 3, Name = "short" }, path));
		Data back = XmlSerializer.Deserialize<Data>(path);
		Assert.Equal(3, back.Coins);
		Assert.Equal("short", back.Name);
		Assert.False(XmlSerializer.Serialize(new Broken(), path));
		File.Delete(path);
		// Once the file is gone, Deserialize answers null.
		Assert.Null(XmlSerializer.Deserialize<Data>(path));
	}

	[Fact]
	public void MathFunctionsGroupDigitsRotateAndCurve()
	{
		// Digits are grouped in threes from the right with the given separator; a number of three
		// digits or fewer is returned unchanged.
		Assert.Equal("1,234,567", AVMathFunctions.NumberCoder(1234567, ","));
		Assert.Equal("123", AVMathFunctions.NumberCoder(123, ","));
		// Rotating (2,1) about (1,1) by 90 degrees: the offset (1,0) turns to (0,1), and adding
		// the centre back gives (1,2).
		Vector2 p = AVMathFunctions.RotatePoint(new Vector2(2, 1), new Vector2(1, 1), 90);
		Assert.Equal(1f, p.x, 3);
		Assert.Equal(2f, p.y, 3);
		Assert.Equal(90.0, AVMathFunctions.AngleBetweenTwoPoints(new Vector2(0, 1), Vector2.zero), 3);
		// Two identical points give an angle of 0.
		Assert.Equal(0.0, AVMathFunctions.AngleBetweenTwoPoints(Vector2.one, Vector2.one));
		Assert.Equal(5f, AVMathFunctions.DistanceBetweenPoints(new Vector2(3, 4), Vector2.zero), 3);
		// The 50 acts as 50 percent, i.e. t = 0.5: x = 2·0.5·0.5·1 + 0.25·2 = 1, and y =
		// 2·0.5·0.5·2 = 1.
		Vector2 b = AVMathFunctions.bezierCurvePoint(Vector2.zero, new Vector2(1, 2), new Vector2(2, 0), 50);
		Assert.Equal(1f, b.x, 3);
		Assert.Equal(1f, b.y, 3);
	}

	// Written and read back on a device whose numbers take a decimal comma.
	[Fact]
	public void JsonPairsReadBackAsTheTileDataReadsThem()
	{
		// In de-DE the decimal separator is a comma, so a float formatted with the current culture
		// would not be valid JSON; parsing the text below proves the pairs are written with a
		// point.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		StringBuilder sb = new StringBuilder("{");
		REUtility.JSONParsing.AppendKeyValueJSONPair("name", "Tower", sb);
		sb.Append(',');
		REUtility.JSONParsing.AppendKeyValueJSONPair("rot", 90, sb);
		sb.Append(',');
		REUtility.JSONParsing.AppendKeyValueJSONPair("scale", 1.5f, sb);
		sb.Append(',');
		REUtility.JSONParsing.AppendKeyValueJSONPair("pos", new Vector3(10.256f, 0f, -3.5f), sb);
		sb.Append(',');
		REUtility.JSONParsing.AppendKeyValueJSONPair("flip", true, sb);
		sb.Append('}');
		JSONNode node = JSONNode.Parse(sb.ToString());
		Assert.Equal("Tower", (string)node["name"]);
		Assert.Equal(90, REUtility.JSONParsing.SafeParse(node, "rot", 0));
		Assert.Equal(1.5f, REUtility.JSONParsing.SafeParse(node, "scale", 0f));
		// 10.256 comes back as 10.26, so position components go through rounding to two decimals.
		Assert.Equal(new Vector3(10.26f, 0f, -3.5f), REUtility.JSONParsing.SafeParse(node, "pos", Vector3.zero));
		Assert.True(REUtility.JSONParsing.SafeParse(node, "flip", false));
		// A missing key gives back the default that was passed in.
		Assert.Equal(4, REUtility.JSONParsing.SafeParse(node, "missing", 4));
	}

	[Fact]
	public void ColliderBoundsSpanTheCollidersWhereverTheyLie()
	{
		GameObject crate = new GameObject("Crate");
		crate.transform.position = new Vector3(100f, 50f, 100f);
		crate.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		REUtility.CalculateColliderBounds(crate, out Vector3 min, out Vector3 max);
		// The bounds are in world space: the centre (100,50,100) plus or minus half of the size 2.
		Assert.Equal((new Vector3(99f, 49f, 99f), new Vector3(101f, 51f, 101f)), (min, max));
	}

	[Fact]
	public void DateWindowCountsLastYearsWindowAcrossTheYearEnd()
	{
		DateTime tomorrow = DateTime.Now.AddDays(1);
		// The Vector2 holds (day, month). The 29th of February becomes the 28th so that the date
		// also exists in a year that is not a leap year.
		Vector2 start = new Vector2(tomorrow.Day == 29 && tomorrow.Month == 2 ? 28 : tomorrow.Day, tomorrow.Month);
		// This year's window starts tomorrow, so today can only fall in the window that started on
		// the same date last year. A length of 366 reaches today across the year end; a length of
		// 1 does not.
		Assert.True(DateEnabled.IsOnPeriod(start, 366));
		Assert.False(DateEnabled.IsOnPeriod(start, 1));
		DateTime before = DateTime.Now.AddDays(-2);
		// A window that began two days ago and lasts five days includes today.
		Assert.True(DateEnabled.IsOnPeriod(new Vector2(before.Day == 29 && before.Month == 2 ? 28 : before.Day, before.Month), 5));
	}
}

// J15 Level export: the export scene's JSON, put where the exporter stores it and read by the city
// loader, gives back the built tiles (on a device whose numbers take a decimal comma too); an
// export of more than fifty tiles keeps them all; and the rule a turned tile rests on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class LevelExportTests : Game
{
	[Fact]
	public void ExportedTilesLoadBackAsBuilt()
	{
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		string output = Logged(() => { Start("LevelExport"); Do("wait 1"); });

		LevelExporter exporter = UnityEngine.Object.FindObjectOfType<LevelExporter>();
		string json = output.Split('\n').Single(l => l.StartsWith("{\"Tiles\":[{\"Name\":\"" + exporter.tiles[0].name + "\""));
		Assert.Equal(json, AVFile.ReadAllText("Assets/Resources/JSON/LevelDataCity.json"));
		string resources = Resources.Folder;
		Resources.Folder = Path.Combine(data, "Assets", "Resources");
		Directory.CreateDirectory(Path.Combine(Resources.Folder, "JSON"));
		File.WriteAllText(Path.Combine(Resources.Folder, "JSON", "LevelDataCity.json"), json);
		GameObject go = new GameObject("CityTileLoader");
		go.SetActive(false);
		CityTileLoader loader = go.AddComponent<CityTileLoader>();
		loader.groundPrefabs = new GroundPiece[0];
		loader.buildingPrefabs = new BuildingPiece[0];
		loader.propPrefabs = new PropPiece[0];
		go.SetActive(true);
		Resources.Folder = resources;

		Assert.Equal(exporter.tiles.Count * 4, loader.tileInfo.Count);
		for (int i = 0; i < loader.tileInfo.Count; i++)
		{
			TilePrefab tile = exporter.tiles[i / 4];
			TileData read = loader.tileInfo[i];
			Assert.Equal((tile.name, new[] { 0f, 180f, 90f, 270f }[i % 4], tile.isStartTile && i % 4 < 2), (read.name, read.tileRotation, read.isStartTile));
			if (i % 4 == 0) Assert.Equal((tile.northRoads, tile.southRoads, tile.eastRoads, tile.westRoads), (read.northRoads, read.southRoads, read.eastRoads, read.westRoads));
			Same(tile.GetComponentsInChildren<GroundPiece>().Select(p => (p.name, p.transform)), read.groundInfo.Select(p => (p.name, p.location, p.rotation, p.scale)));
			Same(tile.GetComponentsInChildren<BuildingPiece>().Select(p => (p.name, p.transform)), read.buildingInfo.Select(p => (p.name, p.location, p.rotation, p.scale)));
			Same(tile.GetComponentsInChildren<PropPiece>().Select(p => (p.name, p.transform)), read.propInfo.Select(p => (p.name, p.location, p.rotation, p.scale)));
		}
	}

	// Fifty tiles a file: the first file is the one the loader reads, the rest follow it numbered.
	[Fact]
	public void AnExportOfMoreThanFiftyTilesKeepsEveryTile()
	{
		Start("LevelExport");
		LevelExporterFantasy exporter = UnityEngine.Object.FindObjectOfType<LevelExporterFantasy>();
		exporter.tiles = Enumerable.Repeat(exporter.tiles[0], 60).ToList();
		Do("wait 1");
		Assert.Equal(50, JSONNode.Parse(AVFile.ReadAllText("Assets/Resources/JSON/LevelDataFantasy.json"))["Tiles"].Count);
		Assert.Equal(10, JSONNode.Parse(AVFile.ReadAllText("Assets/Resources/JSON/LevelDataFantasy1.json"))["Tiles"].Count);
	}

	private static void Same(IEnumerable<(string, Transform)> built, IEnumerable<(string, Vector3, Vector3, Vector3)> read)
	{
		Assert.Equal(built.Count(), read.Count());
		foreach (((string name, Transform t), (string readName, Vector3 at, Vector3 turn, Vector3 scale)) in built.Zip(read))
			Assert.True(name == readName && t.localPosition == at && t.localRotation == Quaternion.Euler(turn) && t.localScale == scale, name);
	}

	// Turned by 90, 180 or 270 degrees (Tile.SetUp turns the holders by tileRotation, the pieces
	// keep their places on the tile), each side's road count goes with the pieces on that side.
	[Fact]
	public void TurnedTileKeepsRoadCountsWithTheirSides()
	{
		string ground = string.Join(",", new[] { (1, 0, 100), (2, 100, 0), (3, 0, -100), (4, -100, 0) }.Select(p =>
			"{\"Name\":\"" + p.Item1 + "\",\"X\":" + p.Item2 + ",\"Y\":0,\"Z\":" + p.Item3 + ",\"RX\":0,\"RY\":0,\"RZ\":0,\"SX\":1,\"SY\":1,\"SZ\":1}"));
		JSONNode node = JSONNode.Parse("{\"Name\":\"Sides\",\"StartTile\":\"False\",\"NorthRoads\":1,\"EastRoads\":2,\"SouthRoads\":3,\"WestRoads\":4,"
			+ "\"Ground\":[" + ground + "],\"Buildings\":[],\"Props\":[]}");
		foreach (int rotation in new[] { 90, 180, 270 })
		{
			TileData td = new TileData(node, rotation);
			foreach (TileData.GroundData piece in td.groundInfo)
			{
				Vector3 at = Quaternion.Euler(0f, td.tileRotation, 0f) * piece.location;
				int roads = at.z > 50f ? td.northRoads : at.x > 50f ? td.eastRoads : at.z < -50f ? td.southRoads : td.westRoads;
				Assert.Equal(piece.name, roads.ToString());
			}
		}
	}
}

// LevelExport: the level designer's scene. Tile prefabs laid out in code (ground, buildings and
// props placed and turned inside each, the tile's road counts per side), left inactive as the
// exporters find them, and the two exporters that write them as the tile loaders' JSON (city and
// fantasy).
using System.Collections.Generic;
using UnityEngine;

public static class LevelExportScene
{
	public static void Build()
	{
		TilePrefab cross = Tile("CrossTile", TileData.TileArea.City, true, 0f, 1, 1, 1, 1);
		Ground(cross, "CrossRoad", 0f, 0f, 0f);
		Ground(cross, "SmallRoad", 10f, 60f, 90f);
		Ground(cross, "SmallRoad", 10f, -60f, 90f);
		Ground(cross, "SmallRoad", 60f, 10f, 0f);
		Ground(cross, "SmallRoad", -60f, 10f, 0f);
		Building(cross, "Office", 55f, 55f, 0f);
		Building(cross, "Office", -55f, 55f, 90f, 1.5f);
		Building(cross, "Shop", -55f, -55f, 180f);
		Building(cross, "Shop", 55f, -55f, 270f);
		Prop(cross, "Tree", 25f, 25f, 0f);
		Prop(cross, "Lamp", -25f, -25f, 45f);

		TilePrefab tee = Tile("TJunctionTile", TileData.TileArea.Industrial, false, 2f, 0, 1, 1, 1);
		Ground(tee, "TJunction", 0f, 0f, 0f);
		Ground(tee, "SmallRoad", 10f, -60f, 90f);
		Ground(tee, "SmallRoad", 60f, 10f, 0f);
		Ground(tee, "SmallRoad", -60f, 10f, 0f);
		Building(tee, "Factory", 0f, 55f, 0f, 2f);
		Building(tee, "Warehouse", 55f, -55f, 90f);
		Prop(tee, "Tree", -40f, -40f, 0f);

		TilePrefab corner = Tile("CornerTile", TileData.TileArea.Suburb, false, 0f, 1, 0, 0, 1);
		Ground(corner, "Corner", 0f, 0f, 0f);
		Ground(corner, "SmallRoad", 10f, 60f, 90f);
		Ground(corner, "SmallRoad", -60f, 10f, 0f);
		Building(corner, "House", 55f, 55f, 0f);
		Building(corner, "House", 55f, -55f, 90f);
		Building(corner, "House", -55f, -55f, 180f);
		Prop(corner, "Palm", 30f, -20f, 120f, 0.8f);

		TilePrefab fantasy = Tile("FantasyCrossTile", TileData.TileArea.Suburb, true, 0f, 1, 1, 1, 1);
		Ground(fantasy, "FantasyCrossRoad", 0f, 0f, 0f);
		Ground(fantasy, "FantasyRoad", 0f, 60f, 90f);
		Ground(fantasy, "FantasyRoad", 0f, -60f, 90f);
		Ground(fantasy, "FantasyRoad", 60f, 0f, 0f);
		Ground(fantasy, "FantasyRoad", -60f, 0f, 0f);
		Building(fantasy, "FantasyHouse", 55f, 55f, 0f);
		Building(fantasy, "FantasyTower", -55f, -55f, 180f);
		Prop(fantasy, "FantasyTree", 25f, -25f, 0f);

		Kit.Add<LevelExporter>("LevelExporter").tiles = new List<TilePrefab> { cross, tee, corner };
		Kit.Add<LevelExporterFantasy>("LevelExporterFantasy").tiles = new List<TilePrefab> { fantasy };
	}

	private static TilePrefab Tile(string name, TileData.TileArea zone, bool start, float minThreat, int north, int south, int east, int west)
	{
		TilePrefab tile = Kit.Obj(name, null, 0, false).AddComponent<TilePrefab>();
		tile.zone = zone;
		tile.isStartTile = start;
		tile.minThreatLevel = minThreat;
		tile.northRoads = north;
		tile.southRoads = south;
		tile.eastRoads = east;
		tile.westRoads = west;
		return tile;
	}

	// A piece inside a tile: its place on the tile (y up), its turn about y and its size.
	private static GameObject Place(TilePrefab tile, string name, float x, float z, float turn, float scale)
	{
		GameObject go = Kit.Obj(name, tile.transform);
		go.transform.localPosition = new Vector3(x, 0f, z);
		go.transform.localEulerAngles = new Vector3(0f, turn, 0f);
		go.transform.localScale = new Vector3(scale, scale, scale);
		return go;
	}

	private static void Ground(TilePrefab tile, string name, float x, float z, float turn) =>
		Place(tile, name, x, z, turn, 1f).AddComponent<GroundPiece>().name = name;

	private static void Building(TilePrefab tile, string name, float x, float z, float turn, float scale = 1f) =>
		Place(tile, name, x, z, turn, scale).AddComponent<BuildingPiece>().name = name;

	private static void Prop(TilePrefab tile, string name, float x, float z, float turn, float scale = 1f) =>
		Place(tile, name, x, z, turn, scale).AddComponent<PropPiece>().name = name;
}

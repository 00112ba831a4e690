/*
 * Builds one map tile from parsed TileData. SetUp rotates the holder objects by the tile rotation
 * and starts the SpawnItems coroutine, which places ground, buildings and props taken from
 * per-name pools or newly instantiated. At the same time SetUp derives a list of road junctions,
 * with their open directions, in tile-root coordinates. Pumpkin placement, vehicle spawn spots and
 * neighbour lookups all read that list. ResetTile clears the alive flag, which halts a spawn still
 * in progress, and resets placed pieces. TileData parses a tile's JSON layout and remaps its road
 * counts for the rotation, and TileLocation is the integer grid address of a tile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class Tile : MonoBehaviour {
	public TileLocation location;
	public List<BuildingPiece> buildings = new List<BuildingPiece>();
	public List<PropPiece> props = new List<PropPiece>();
	public List<GroundPiece> groundPieces = new List<GroundPiece>();
	/// <summary>
	/// Filled by SetUp. Each entry's location already includes the tile root offset, so entries can
	/// be compared directly with the player position in GetVechileSpawnSpot.
	/// </summary>
	public List<RoadInfo> junctions = new List<RoadInfo>();
	public GameObject buildingHolder, groundHolder, vehicleHolder, propHolder;
	public int minThreatLevel;

	[SerializeField]
	private TileData td;

	/// <summary>
	/// Name sets for each road shape, one entry per theme. SetUp matches ground piece names against
	/// them exactly to decide a piece's junction shape.
	/// </summary>
	private string[] crossRoads = { "CrossRoad", "DesertCrossRoad", "FantasyCrossRoad" };
	private string[] tJunction = { "TJunction", "DesertTJunction", "FantasyTJunction" };
	private string[] corner = { "Corner", "DesertCorner", "FantasyCorner" };
	private string[] straight = { "SmallRoad", "SmallDesertRoad", "FantasyRoad" };

	/// <summary>
	/// Cleared by ResetTile. SpawnItems checks it before each piece, so a tile reset mid-spawn
	/// stops placing pieces after its current wait.
	/// </summary>
	private bool alive;

	/// <summary>
	/// Target spacing between pumpkins along a road. The real spacing is stretched so that a whole
	/// number of gaps fits between two junctions.
	/// </summary>
	private const int PUMPKIN_GAP = 40;

	public TileData GetTileData () {
		return td;
	}

	/// <summary>
	/// Exact, case-sensitive match, so a name such as "crossroad" will not match "CrossRoad".
	/// </summary>
	private bool stringInArray (string[] array, string test) {
		for (int i = 0; i < array.Length; i++) {
			if (array[ i ].Equals(test)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires location to be set first through SetLocation, because junction positions add
	/// GetRootLocation. With firstRun true the coroutine has no waits, so every piece is placed
	/// before StartCoroutine returns. Otherwise spawning continues over later frames while the
	/// junction list below is already complete.
	/// </summary>
	public void SetUp (TileData td, Dictionary<string, GameObject> prefabDictionary, Dictionary<string, List<GameObject>> recycleDictionary, bool firstRun, bool startTile) {
		alive = true;
		junctions.Clear();
		buildingHolder.transform.localRotation = Quaternion.Euler(0, td.tileRotation, 0);
		groundHolder.transform.localRotation = Quaternion.Euler(0, td.tileRotation, 0);
		propHolder.transform.localRotation = Quaternion.Euler(0, td.tileRotation, 0);
		this.td = td;

		StartCoroutine(SpawnItems(td, prefabDictionary, recycleDictionary, firstRun, startTile));

		//setup the juction list
		for (int i = 0; i < td.groundInfo.Count; i++) {
			string name = td.groundInfo[ i ].name;
			if (stringInArray(crossRoads, name)) { // The search for a cross roads. this opens up 4 ways
				// RoadInfo is a reference type (it is compared with null), so the Rotate call and
				// root offset applied after Add still change the stored entry.
				RoadInfo roadInfo = new RoadInfo();
				roadInfo.location = td.groundInfo[ i ].location;
				roadInfo.north = true;
				roadInfo.south = true;
				roadInfo.east = true;
				roadInfo.west = true;
				junctions.Add(roadInfo);
				roadInfo.Rotate(td.tileRotation);
				roadInfo.location += GetRootLocation();
				continue; //we move onto another search
			} else if (stringInArray(tJunction, name)) {
				RoadInfo roadInfo = new RoadInfo();
				roadInfo.location = td.groundInfo[ i ].location;
				// Normalises e.g. 450 to 90 before the exact comparisons; GroundData already snaps
				// angles to 0, 90, 180 or 270. At rotation 0 the closed side is north, and each 90
				// degree step moves it: 90 closes east, 180 south, 270 west.
				td.groundInfo[ i ].rotation.y = td.groundInfo[ i ].rotation.y % 360;
				if (td.groundInfo[ i ].rotation.y == 0) {
					roadInfo.north = false;
					roadInfo.south = true;
					roadInfo.east = true;
					roadInfo.west = true;
				} else if (td.groundInfo[ i ].rotation.y == 90) {
					roadInfo.north = true;
					roadInfo.south = true;
					roadInfo.east = false;
					roadInfo.west = true;
				} else if (td.groundInfo[ i ].rotation.y == 180) {
					roadInfo.north = true;
					roadInfo.south = false;
					roadInfo.east = true;
					roadInfo.west = true;
				} else if (td.groundInfo[ i ].rotation.y == 270) {
					roadInfo.north = true;
					roadInfo.south = true;
					roadInfo.east = true;
					roadInfo.west = false;
				}
				junctions.Add(roadInfo);
				roadInfo.Rotate(td.tileRotation);
				roadInfo.location += GetRootLocation();
				continue;
			} else if (stringInArray(corner, name)) {
				RoadInfo roadInfo = new RoadInfo();
				roadInfo.location = td.groundInfo[ i ].location;
				td.groundInfo[ i ].rotation.y = td.groundInfo[ i ].rotation.y % 360;
				// At rotation 0 the corner opens north and west. Each 90 degree step turns the
				// open pair: 90 gives north-east, 180 south-east, 270 south-west.
				if (td.groundInfo[ i ].rotation.y == 0) {
					roadInfo.north = true;
					roadInfo.south = false;
					roadInfo.east = false;
					roadInfo.west = true;
				} else if (td.groundInfo[ i ].rotation.y == 90) {
					roadInfo.north = true;
					roadInfo.south = false;
					roadInfo.east = true;
					roadInfo.west = false;
				} else if (td.groundInfo[ i ].rotation.y == 180) {
					roadInfo.north = false;
					roadInfo.south = true;
					roadInfo.east = true;
					roadInfo.west = false;
				} else if (td.groundInfo[ i ].rotation.y == 270) {
					roadInfo.north = false;
					roadInfo.south = true;
					roadInfo.east = false;
					roadInfo.west = true;
				}
				junctions.Add(roadInfo);
				roadInfo.Rotate(td.tileRotation);
				roadInfo.location += GetRootLocation();
				continue;
			} else if (stringInArray(straight, name)) {
				RoadInfo roadInfo = new RoadInfo();
				roadInfo.location = td.groundInfo[ i ].location;
				td.groundInfo[ i ].rotation.y = td.groundInfo[ i ].rotation.y % 360;
				// Rotations 90 and 270 run the road north-south, while 0 and 180 run it east-west.
				// Any other angle leaves the flags unset here.
				if (td.groundInfo[ i ].rotation.y == 90 || td.groundInfo[ i ].rotation.y == 270) {
					roadInfo.north = true;
					roadInfo.south = true;
					roadInfo.east = false;
					roadInfo.west = false;
				} else if (td.groundInfo[ i ].rotation.y == 180 || td.groundInfo[ i ].rotation.y == 0) {
					roadInfo.north = false;
					roadInfo.south = false;
					roadInfo.east = true;
					roadInfo.west = true;
				}
				if (!name.Contains("Fantasy")) {
					//offset general roads by 10, to line up with junctions
					if (td.groundInfo[ i ].rotation.y == 0) {
						roadInfo.location.z -= 10f;
					} else if (td.groundInfo[ i ].rotation.y == 180) {
						roadInfo.location.z += 10f;
					} else if (td.groundInfo[ i ].rotation.y == 270) {
						roadInfo.location.x += 10f;
					} else if (td.groundInfo[ i ].rotation.y == 90) {
						roadInfo.location.x -= 10f;
					}
				}
				junctions.Add(roadInfo);
				roadInfo.Rotate(td.tileRotation);
				roadInfo.location += GetRootLocation();
				continue;
			}
		}
		// Runs only after the junction list is complete, because pumpkins are placed from it.
		if (GameData.CanSpawnPumpkins) {
			SpawnPumpkins();
		}
	}

	//The pumpkin spots are relative to the juctions. As juctions are located as neightbours little check is requried
	private void SpawnPumpkins () {
		// Places one pumpkin on every junction. It then places a row along each open direction, up
		// to half way to the nearest aligned junction, so two facing junctions fill the road
		// between them.
		foreach (RoadInfo junction in junctions) {
			Pumpkin pumpkin = FXManager.Instance.GetPumpkin();
			pumpkin.transform.position = junction.location;
			// Parent is assigned after position, and assigning Transform.parent keeps the world
			// position just set.
			pumpkin.transform.parent = this.transform;
			if (junction.north) {
				RoadInfo neighbour = GetNextJunction(RoadInfo.Direction.NORTH, junction);
				if (neighbour != null) {
					//cal dist and work out how many spaces we need
					float dist = (junction.location - neighbour.location).magnitude;
					int gaps = (int)(dist / PUMPKIN_GAP);
					float offset = dist / gaps;
					dist /= 2;
					// Example: junctions 160 units apart give gaps 4, offset 40 and a half
					// distance of 80. This loop is bounded by 80 + 20, so it places pumpkins at 40
					// and 80, and the midpoint is covered from the north side.
					for (float i = offset; i < dist + offset / 2; i += offset) {
						pumpkin = FXManager.Instance.GetPumpkin();
						pumpkin.transform.position = junction.location + new Vector3(0, 0, i);
						pumpkin.transform.parent = this.transform;
					}
				}
			}

			if (junction.south) {
				RoadInfo neighbour = GetNextJunction(RoadInfo.Direction.SOUTH, junction);
				if (neighbour != null) {
					//cal dist and work out how many spaces we need
					float dist = (junction.location - neighbour.location).magnitude;
					int gaps = (int)(dist / PUMPKIN_GAP);
					float offset = dist / gaps;
					dist /= 2;
					// The bound here is exactly the half distance. For the 160 unit example only
					// 40 is placed, and the midpoint pumpkin comes from the facing junction's
					// north row.
					for (float i = offset; i < dist; i += offset) {
						pumpkin = FXManager.Instance.GetPumpkin();
						pumpkin.transform.position = junction.location + new Vector3(0, 0, -i);
						pumpkin.transform.parent = this.transform;
					}
				}
			}

			if (junction.east) {
				RoadInfo neighbour = GetNextJunction(RoadInfo.Direction.EAST, junction);
				if (neighbour != null) {
					//cal dist and work out how many spaces we need
					float dist = (junction.location - neighbour.location).magnitude;
					int gaps = (int)(dist / PUMPKIN_GAP);
					float offset = dist / gaps;
					dist /= 2;
					// Same midpoint rule as the north loop: east rows include the halfway point.
					for (float i = offset; i < dist + offset / 2; i += offset) {
						pumpkin = FXManager.Instance.GetPumpkin();
						pumpkin.transform.position = junction.location + new Vector3(i, 0, 0);
						pumpkin.transform.parent = this.transform;
					}
				}
			}

			if (junction.west) {
				RoadInfo neighbour = GetNextJunction(RoadInfo.Direction.WEST, junction);
				if (neighbour != null) {
					//cal dist and work out how many spaces we need
					float dist = (junction.location - neighbour.location).magnitude;
					int gaps = (int)(dist / PUMPKIN_GAP);
					float offset = dist / gaps;
					dist /= 2;
					// As with south, west rows stop short of the halfway point, which the facing
					// junction's east row places.
					for (float i = offset; i < dist; i += offset) {
						pumpkin = FXManager.Instance.GetPumpkin();
						pumpkin.transform.position = junction.location + new Vector3(-i, 0, 0);
						pumpkin.transform.parent = this.transform;
					}
				}
			}
		}
	}

	/// <summary>
	/// Places ground, then buildings, then props. Each piece is taken from the front of
	/// recycleDictionary's list for its name, or instantiated from prefabDictionary when that list
	/// is empty. Every name must be a key in recycleDictionary, or the indexer throws. Outside the
	/// first run it waits loadTime / totalPieces seconds after each piece; for example, 60 pieces
	/// wait 0.05 s each, spreading the tile over about 3 seconds.
	/// </summary>
	private IEnumerator SpawnItems (TileData td, Dictionary<string, GameObject> prefabDictionary, Dictionary<string, List<GameObject>> recycleDictionary, bool firstRun, bool startTile) {

		float totalPieces = td.groundInfo.Count + td.buildingInfo.Count + td.propInfo.Count;
		float loadTime = 3;

		for (int i = 0; i < td.groundInfo.Count && alive; i++) {
			string groundType = td.groundInfo[ i ].name;
			GameObject go;
			if (recycleDictionary[ groundType ].Count > 0) {
				go = recycleDictionary[ groundType ][ 0 ];
				recycleDictionary[ groundType ].RemoveAt(0);
			} else {
				go = Instantiate(prefabDictionary[ groundType ]);
			}
			GroundPiece gp = go.GetComponent<GroundPiece>();
			groundPieces.Add(gp);
			Transform tf = gp.transform;
			tf.parent = groundHolder.transform;
			tf.localPosition = td.groundInfo[ i ].location;
			tf.localRotation = Quaternion.Euler(td.groundInfo[ i ].rotation);
			if (tf.localScale != td.groundInfo[ i ].scale) {
				tf.localScale = td.groundInfo[ i ].scale;
			}
			if (!firstRun) {
				yield return new WaitForSeconds(loadTime / totalPieces);
			}
		}

		for (int i = 0; i < td.buildingInfo.Count && alive; i++) {
			string buildingType = td.buildingInfo[ i ].name;
			GameObject go;
			if (recycleDictionary[ buildingType ].Count > 0) {
				go = recycleDictionary[ buildingType ][ 0 ];
				recycleDictionary[ buildingType ].RemoveAt(0);
			} else {
				go = Instantiate(prefabDictionary[ buildingType ]);
			}
			BuildingPiece bp = go.GetComponent<BuildingPiece>();
			buildings.Add(bp);
			Transform tf = bp.transform;
			tf.parent = buildingHolder.transform;
			tf.localPosition = td.buildingInfo[ i ].location;
			tf.localRotation = Quaternion.Euler(td.buildingInfo[ i ].rotation);
			// Runs on every placement, pooled or newly instantiated.
			bp.AddCoin();
			bp.EnableCollider();
			if (!firstRun) {
				yield return new WaitForSeconds(loadTime / totalPieces);
			}
		}

		for (int i = 0; i < td.propInfo.Count && alive; i++) {
			string treeType = td.propInfo[ i ].name;
			// Christmas mode turns every tree or palm into an XmasTree. That name still contains
			// "Tree", so it remains eligible for the cow swap below.
			if (treeType.Contains("Tree") || treeType.Contains("Palm")) {
				if (GameData.CanSpawnXmas) {
					treeType = "XmasTree";
				}
			}
			// Never applies on the start tile. About one in three eligible trees becomes a cow,
			// since Random.Range(0, 3) returns 0, 1 or 2. A cow gets a random heading and unit
			// scale instead of the stored rotation and scale.
			if (!startTile && GameData.CanSpawnCows) {
				if (treeType.Contains("Tree") || treeType.Contains("tree") || treeType.Contains("Palm")) {
					if (Random.Range(0, 3) == 0) {
						treeType = "Cow";
						GameObject go;
						if (recycleDictionary[ treeType ].Count > 0) {
							go = recycleDictionary[ treeType ][ 0 ];
							recycleDictionary[ treeType ].RemoveAt(0);
						} else {
							go = Instantiate(prefabDictionary[ treeType ]);
						}
						PropPiece pp = go.GetComponent<PropPiece>();
						pp.IsCow = true;
						pp.Reset();
						props.Add(pp);
						Transform tf = pp.transform;
						tf.parent = propHolder.transform;
						tf.localPosition = td.propInfo[ i ].location;
						tf.localRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
						tf.localScale = Vector3.one;
						if (!firstRun) {
							yield return new WaitForSeconds(loadTime / totalPieces);
						}
						// Skips the normal prop placement for this entry, so the cow replaces the
						// tree rather than standing beside it.
						continue;
					}
				}
			}
			GameObject go2;
			if (recycleDictionary[ treeType ].Count > 0) {
				go2 = recycleDictionary[ treeType ][ 0 ];
				recycleDictionary[ treeType ].RemoveAt(0);
			} else {
				go2 = Instantiate(prefabDictionary[ treeType ]);
			}
			PropPiece pp2 = go2.GetComponent<PropPiece>();
			// Set explicitly for every normal prop as well, so a reused piece never keeps the
			// value from an earlier placement.
			pp2.IsCow = false;
			pp2.Reset();
			props.Add(pp2);
			Transform tf2 = pp2.transform;
			tf2.parent = propHolder.transform;
			tf2.localPosition = td.propInfo[ i ].location;
			tf2.localRotation = Quaternion.Euler(td.propInfo[ i ].rotation);
			if (tf2.localScale != td.propInfo[ i ].scale) {
				tf2.localScale = td.propInfo[ i ].scale;
			}
			if (!firstRun) {
				yield return new WaitForSeconds(loadTime / totalPieces);
			}
		}
	}

	/// <summary>
	/// Names the object after its grid cell, e.g. "x2 , y-1", and moves it to the cell's root
	/// position.
	/// </summary>
	public void SetLocation (TileLocation location) {
		gameObject.name = "x" + location.x + " , y" + location.y;
		this.location = location;
		transform.localPosition = GetRootLocation();
	}

	/// <summary>
	/// Tiles are 200 units square and the root sits at the cell centre: grid (2, -1) maps to (500,
	/// 0, -100). Grid y becomes world z.
	/// </summary>
	private Vector3 GetRootLocation () {
		return new Vector3(location.x * 200 + 100, 0, location.y * 200 + 100);
	}

	/// <summary>
	/// Stops any running SpawnItems, then resets every building and prop placed so far. The piece
	/// lists themselves are left as they are.
	/// </summary>
	public void ResetTile () {
		alive = false;
		StopAllCoroutines();
		for (int i = 0; i < buildings.Count; i++) {
			buildings[ i ].Reset();
		}
		for (int i = 0; i < props.Count; i++) {
			props[ i ].Reset();
		}
	}

	/// <summary>
	/// Chooses uniformly among this tile's junctions whose distance from playerLocation is at most
	/// range, equal included. Returns null when none qualify.
	/// </summary>
	public RoadInfo GetVechileSpawnSpot (Vector3 playerLocation, float range) {
		List<RoadInfo> validSpots = new List<RoadInfo>();
		for (int i = 0; i < junctions.Count; i++) {
			float dist = (junctions[ i ].location - playerLocation).magnitude;
			if (dist <= range) {
				validSpots.Add(junctions[ i ]);
			}
		}
		if (validSpots.Count > 0) {
			return validSpots[ Random.Range(0, validSpots.Count) ];
		}
		return null;
	}

	public bool IsInFrontOfPlayer (Transform playerTransform) {
		// InverseTransformPoint expresses the tile root in the player's local space, so positive z
		// means ahead along the player's forward axis. A tile exactly level with the player counts
		// as behind.
		return playerTransform.InverseTransformPoint(transform.position).z > 0;
	}

	/// <summary>
	/// Searches only this tile's junctions. Candidates must share the current x (for north and
	/// south) or z (for east and west) exactly, as floats, and lie strictly in the given direction.
	/// The nearest one is returned, or null if there is none. For example, going north from
	/// (0,0,0), (0,0,40) beats (0,0,120), and (10,0,60) is ignored.
	/// </summary>
	public RoadInfo GetNextJunction (RoadInfo.Direction direction, RoadInfo currentJunction) {
		List<RoadInfo> validCrosses = new List<RoadInfo>();
		if (direction == RoadInfo.Direction.NORTH) {
			for (int i = 0; i < junctions.Count; i++) {
				if (junctions[ i ].location.x == currentJunction.location.x && junctions[ i ].location.z > currentJunction.location.z && junctions[ i ] != currentJunction) {
					validCrosses.Add(junctions[ i ]);
				}
			}
		} else if (direction == RoadInfo.Direction.SOUTH) {
			for (int i = 0; i < junctions.Count; i++) {
				if (junctions[ i ].location.x == currentJunction.location.x && junctions[ i ].location.z < currentJunction.location.z && junctions[ i ] != currentJunction) {
					validCrosses.Add(junctions[ i ]);
				}
			}
		} else if (direction == RoadInfo.Direction.EAST) {
			for (int i = 0; i < junctions.Count; i++) {
				if (junctions[ i ].location.x > currentJunction.location.x && junctions[ i ].location.z == currentJunction.location.z && junctions[ i ] != currentJunction) {
					validCrosses.Add(junctions[ i ]);
				}
			}
		} else if (direction == RoadInfo.Direction.WEST) {
			for (int i = 0; i < junctions.Count; i++) {
				if (junctions[ i ].location.x < currentJunction.location.x && junctions[ i ].location.z == currentJunction.location.z && junctions[ i ] != currentJunction) {
					validCrosses.Add(junctions[ i ]);
				}
			}
		}
		//all the valid junctions have been found. return the closest
		if (validCrosses.Count == 0) {
			return null;
		}
		RoadInfo crossInfo = validCrosses[ 0 ];
		float smallestDist = (crossInfo.location - currentJunction.location).magnitude;
		// On equal distances the earlier entry in junctions is kept, since the comparison is
		// strict.
		for (int i = 1; i < validCrosses.Count; i++) {
			float newDist = (validCrosses[ i ].location - currentJunction.location).magnitude;
			if (newDist < smallestDist) {
				crossInfo = validCrosses[ i ];
				smallestDist = newDist;
			}
		}
		return crossInfo;
	}
}

/// <summary>
/// Parsed layout of one tile for a given rotation. Numbers are read from strings, so int.Parse and
/// float.Parse throw on text that is not a number.
/// </summary>
[System.Serializable]
public class TileData {
	public enum TileArea { Suburb, Industrial, City }

	public float tileRotation;
	public string name;
	public TileArea zone;
	/// <summary>
	/// Range only limits values edited in the Inspector; the JSON constructor does not clamp them.
	/// </summary>
	[Range(0, 7)]
	public int northRoads, southRoads, eastRoads, westRoads;
	public List<GroundData> groundInfo = new List<GroundData>();
	public List<BuildingData> buildingInfo = new List<BuildingData>();
	public List<PropData> propInfo = new List<PropData>();

	public bool isStartTile;

	public TileData (JSONNode jsonNode, int rotation) {
		this.tileRotation = rotation;
		name = jsonNode["Name"];
		isStartTile = bool.Parse(jsonNode["StartTile"]);
		//since 90,property settings need to be swapped around
		if (rotation == 0) {
			northRoads = int.Parse(jsonNode["NorthRoads"]);
			eastRoads = int.Parse(jsonNode["EastRoads"]);
			southRoads = int.Parse(jsonNode["SouthRoads"]);
			westRoads = int.Parse(jsonNode["WestRoads"]);
		} else if (rotation == 90) {
			eastRoads = int.Parse(jsonNode["NorthRoads"]);
			southRoads = int.Parse(jsonNode["EastRoads"]);
			westRoads = int.Parse(jsonNode["SouthRoads"]);
			northRoads = int.Parse(jsonNode["WestRoads"]);
		} else if (rotation == 180) {
			southRoads = int.Parse(jsonNode["NorthRoads"]);
			westRoads = int.Parse(jsonNode["EastRoads"]);
			northRoads = int.Parse(jsonNode["SouthRoads"]);
			eastRoads = int.Parse(jsonNode["WestRoads"]);
		} else {
			westRoads = int.Parse(jsonNode["NorthRoads"]);
			northRoads = int.Parse(jsonNode["EastRoads"]);
			eastRoads = int.Parse(jsonNode["SouthRoads"]);
			southRoads = int.Parse(jsonNode["WestRoads"]);
		}

		//setup ground
		var ground = jsonNode["Ground"];
		for (int i = 0; i < ground.Count; i++) {
			groundInfo.Add(new GroundData(ground[ i ], rotation));
		}

		//setup building
		var buildings = jsonNode["Buildings"];
		for (int i = 0; i < buildings.Count; i++) {
			buildingInfo.Add(new BuildingData(buildings[ i ]));
		}

		//setup props
		var props = jsonNode["Props"];
		for (int i = 0; i < props.Count; i++) {
			propInfo.Add(new PropData(props[ i ]));
		}
	}

	//inner data classes
	public class GroundData {
		public string name;
		public Vector3 location, rotation, scale;

		//constructor
		public GroundData (JSONNode jsonNode, float rot) {
			this.name = jsonNode["Name"];
			this.location = new Vector3(float.Parse(jsonNode["X"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Y"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Z"], CultureInfo.InvariantCulture));
			this.rotation = new Vector3(float.Parse(jsonNode["RX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RZ"], CultureInfo.InvariantCulture));
			this.rotation.x = ClampRotation(this.rotation.x);
			this.rotation.y = ClampRotation(this.rotation.y);
			this.rotation.z = ClampRotation(this.rotation.z);
			this.scale = new Vector3(float.Parse(jsonNode["SX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SZ"], CultureInfo.InvariantCulture));
		}

		//helper
		private float ClampRotation (float val) {
			if (val > 80 && val < 100) {
				return 90;
			} else if (val > 170 && val < 190) {
				return 180;
			} else if (val > 260 && val < 280) {
				return 270;
			} else {
				return 0;
			}
		}
	}

	/// <summary>
	/// Same fields as GroundData, but the rotation is kept as parsed, without snapping.
	/// </summary>
	public class BuildingData {
		public string name;
		public Vector3 location, rotation, scale;

		//constructor
		public BuildingData (JSONNode jsonNode) {
			this.name = jsonNode["Name"];
			this.location = new Vector3(float.Parse(jsonNode["X"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Y"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Z"], CultureInfo.InvariantCulture));
			this.rotation = new Vector3(float.Parse(jsonNode["RX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RZ"], CultureInfo.InvariantCulture));
			this.scale = new Vector3(float.Parse(jsonNode["SX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SZ"], CultureInfo.InvariantCulture));
		}
	}

	public class PropData {
		public string name;
		public Vector3 location, rotation, scale;

		//constructor
		public PropData (JSONNode jsonNode) {
			this.name = jsonNode["Name"];
			this.location = new Vector3(float.Parse(jsonNode["X"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Y"], CultureInfo.InvariantCulture), float.Parse(jsonNode["Z"], CultureInfo.InvariantCulture));
			this.rotation = new Vector3(float.Parse(jsonNode["RX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["RZ"], CultureInfo.InvariantCulture));
			this.scale = new Vector3(float.Parse(jsonNode["SX"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SY"], CultureInfo.InvariantCulture), float.Parse(jsonNode["SZ"], CultureInfo.InvariantCulture));
		}
	}
}

[System.Serializable]
public class TileLocation {
	public int x, y;

	public TileLocation (int x, int y) {
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Two locations are equal when both coordinates match. An instance of a derived type never
	/// equals a base instance, because the runtime types must be identical.
	/// </summary>
	public override bool Equals (object obj) {
		if (obj == null || GetType() != obj.GetType())
			return false;
		TileLocation other = (TileLocation)obj;
		return this.x == other.x && this.y == other.y;
	}

	/// <summary>
	/// Returns a new instance and leaves both operands unchanged, e.g. (2,3).Add((1,-1)) gives
	/// (3,2).
	/// </summary>
	public TileLocation Add (TileLocation tileLocation) {
		return new TileLocation(tileLocation.x + this.x, tileLocation.y + this.y);
	}

	/// <summary>
	/// True only for the directly adjacent cell, e.g. (4,6) is north of (4,5).
	/// </summary>
	public bool IsNorthOf (TileLocation location) {
		return x == location.x && y == location.y + 1;
	}

	public bool IsSouthOf (TileLocation location) {
		return x == location.x && y == location.y - 1;
	}

	public bool IsEastOf (TileLocation location) {
		return y == location.y && x == location.x + 1;
	}

	public bool IsWestOf (TileLocation location) {
		return y == location.y && x == location.x - 1;
	}
}

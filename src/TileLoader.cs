/*
 * Builds and recycles the world's tiles. On Awake it reads a JSON resource chosen by the subclass
 * and turns each tile entry into four rotated TileData variants. It also registers every ground,
 * building and prop prefab under its name, each with an empty reuse list. GetTile picks a random
 * variant that fits the existing neighbours, using the WorldManager's TileFits rule, and reuses a
 * spent Tile before making a new one. Recycling puts a tile's pieces back into the per-name lists
 * and the tile into the spent pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;

public abstract class TileLoader : MonoBehaviour
{
    public GameObject tilePrefab;
    
    public GroundPiece[] groundPrefabs;
    public BuildingPiece[] buildingPrefabs;
    public PropPiece[] propPrefabs;
    
	/// <summary>
	/// Maps a piece name to its prefab, and the recycle map holds pieces parked for reuse under the
	/// same names. Names come from the prefab objects, so two prefabs with one name make Add throw
	/// in Awake.
	/// </summary>
	Dictionary<string, GameObject> prefabDictionary;
	Dictionary<string, List<GameObject>> recycleDictionary;
	/// <summary>
	/// Detached Tile objects waiting for GetTile, which takes from the front while recycling
	/// appends at the back, so the oldest is reused first.
	/// </summary>
	protected List<Tile> spentTiles = new List<Tile>();
    
	public List<TileData> tileInfo = new List<TileData>();

	protected abstract string GetJSONFILE();

    void Awake()
    {
        TextAsset asset = Resources.Load(GetJSONFILE()) as TextAsset;
        
        Debug.Log(asset.text);
        
        JSONNode info = JSONNode.Parse(asset.text);
        
        JSONNode tiles = info["Tiles"];
        
        // Each entry yields four variants, at 0, 180, 90 and 270 degrees, and only the 90 and 270
        // variants have isStartTile forced false. Example: 5 JSON entries give 20 TileData.
        for (int i = 0; i < tiles.Count; i++)
        {
            tileInfo.Add(new TileData(tiles[i],0));
            tileInfo.Add(new TileData(tiles[i], 180));
            TileData rotatedTile = new TileData(tiles[i], 90);
            rotatedTile.isStartTile = false;
            tileInfo.Add(rotatedTile);
            
            rotatedTile = new TileData(tiles[i], 270);
            rotatedTile.isStartTile = false;
            tileInfo.Add(rotatedTile);
        }

		prefabDictionary = new Dictionary<string, GameObject>();
		recycleDictionary = new Dictionary<string, List<GameObject>>();

		// Ground, building and prop prefabs share one key space, so a name used in two arrays also
		// collides.
		for(int i = 0; i < groundPrefabs.Length; i++) {
			AddToDictionarys(groundPrefabs[i].name, groundPrefabs[i].gameObject);
		}
		for(int i = 0; i < buildingPrefabs.Length; i++) {
			AddToDictionarys(buildingPrefabs[i].name, buildingPrefabs[i].gameObject);
		}
		for(int i = 0; i < propPrefabs.Length; i++) {
			AddToDictionarys(propPrefabs[i].name, propPrefabs[i].gameObject);
		}
	}
    
    void AddToDictionarys(string key, GameObject prefab)
	{
		prefabDictionary.Add(key, prefab);
		recycleDictionary.Add(key, new List<GameObject>());
	}

    TileData GetValidTile(TileLocation location, List<Tile> tiles, bool startTile, WorldManager worldManager)
    {
        // -1 marks a side with no neighbour, and TileFits treats it as matching anything. A tile
        // that passes IsNorthOf gives its southRoads, and likewise for the other sides. Because of
        // the else-if chain each tile feeds at most one side, and if several tiles pass the same
        // test the last in the list wins.
        int north = -1, south = -1, east = -1, west = -1;
        
        for(int i = 0; i < tiles.Count; i++)
        {
            Tile tile = tiles[i];
            if(tile.location.IsNorthOf(location))
            {
                north = tile.GetTileData().southRoads;
            }
            else if(tile.location.IsSouthOf(location))
            {
                south = tile.GetTileData().northRoads;
            }
            else if(tile.location.IsWestOf(location))
            {
                west = tile.GetTileData().eastRoads;
            }
            else if(tile.location.IsEastOf(location))
            {
                east = tile.GetTileData().westRoads;
            }
        }
        
        List<TileData> randomList = new List<TileData>();
        
        for(int i = 0; i < tileInfo.Count; i++)
        {
            if(worldManager.TileFits( startTile,  north,  south,  east,  west, tileInfo[i]))
            {
                randomList.Add(tileInfo[i]);
            }
        }
        
        // Every fitting variant is equally likely, so an entry that fits in two orientations has
        // twice the chance. With no fit it logs the constraints and returns null, which GetTile
        // still passes on to SetUp.
        if(randomList.Count > 0)
        {
            return randomList[Random.Range(0, randomList.Count)];
        }
        Debug.Log("cant find tile for: n" + north + "s" + south + " e" + east + " w" + west+" starttile "+startTile);


        return null;
    }
    
    public Tile GetTile(TileLocation location, Transform newParent, List<Tile> tiles, bool firstRun, bool startTile, WorldManager worldManager)
    {
        TileData tileData = GetValidTile(location, tiles, startTile, worldManager);
        
        Tile tile;
	    // Reuses the oldest spent tile, reactivating it, and only instantiates tilePrefab when the
	    // pool is empty.
	    if(spentTiles.Count > 0) {
			tile = spentTiles[0];
	        spentTiles.RemoveAt(0);
	        tile.gameObject.SetActive(true);
	    }
	    else
	    {
		    GameObject tileObject = Instantiate(tilePrefab);
		    tile = tileObject.GetComponent<Tile>();
	    }
    
	    // Parent and location are set before SetUp, which gets the chosen TileData and the same
	    // dictionary instances that recycling fills.
	    tile.transform.parent = newParent;
	    tile.SetLocation(location);
	    tile.SetUp(tileData, prefabDictionary, recycleDictionary, firstRun, startTile);
	    
	    return tile;
	}

	/// <summary>
	/// Set to the most recent recycle coroutine when it starts and cleared at its end;
	/// RecycleTileInstantly checks it.
	/// </summary>
	IEnumerator previousRecycle;
    bool skip;
    public void RecycleTile(Tile t)
    {
        // ResetTile runs at once, before the coroutine moves any pieces back to the pools.
        t.ResetTile();
        previousRecycle = RecycleTileCoroutine(t);
        StartCoroutine(previousRecycle);

    }
    
    IEnumerator RecycleTileCoroutine(Tile t)
    {
        skip = false;
        if (skip)
        {
            yield return new WaitForEndOfFrame();
        }

        // Each ground piece goes into the reuse list under its name and is parked at the loader's
        // origin. The name must equal a registered prefab key, or the dictionary lookup throws.
        for(int i = 0; i < t.groundPieces.Count; i++)
        {
            GroundPiece gp = t.groundPieces[i];
            recycleDictionary[gp.name].Add(gp.gameObject);
            gp.transform.parent = transform;
            gp.transform.localPosition = Vector3.zero;
            if (skip)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        
        t.groundPieces.Clear();
        
        for(int i = 0; i < t.buildings.Count; i++)
        {
            BuildingPiece building = t.buildings[i];
			// Coins and rubble go back to FXManager and are cleared from the building, so a reused
			// building starts without them.
			if(building.coin != null) {
				FXManager.Instance.RecycleCoin(building.coin);
				building.coin = null;
			}
			if(building.rubble != null) {
				FXManager.Instance.ClearRubble(building.rubble);
				building.rubble = null;
			}
			building.DisableCollider();
			recycleDictionary[building.name].Add(building.gameObject);

            building.transform.parent = transform;
            // Buildings and props are parked under the loader at a random integer x from 0 to 999
            // (the int overload of Random.Range excludes its max) and height 10, while ground
            // pieces sit at the origin.
            building.transform.localPosition = new Vector3(Random.Range(0, 1000), 10, 0);
            if (skip)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        
        t.buildings.Clear();
        
        for(int i = 0; i < t.props.Count; i++)
        {
            PropPiece prop = t.props[i];
            prop.DisableCollider();
            recycleDictionary[prop.name].Add(prop.gameObject);

            prop.transform.parent = transform;
            prop.transform.localPosition = new Vector3(Random.Range(0, 1000), 10, 0);
            if (skip)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        
        t.props.Clear();
        
        // Searched after the pieces are reparented, so only pumpkins still under the tile are
        // found and returned to FXManager.
        Pumpkin[] pumpkins = t.GetComponentsInChildren<Pumpkin>();
        
        for(int i = 0; i < pumpkins.Length; i++)
        {
            FXManager.Instance.RecyclePumpkin(pumpkins[i]);
        }
        
        // The tile becomes available to GetTile only after all its pieces have been returned.
        spentTiles.Add(t);
        
        previousRecycle = null;
    }
    
    public void RemoveCowsFromTile(Tile t)
    {
        // Walks backwards so that RemoveAt does not shift props not yet visited. Only cows are
        // parked; the tile keeps its other props and is not recycled.
        for (int i = t.props.Count - 1; i >= 0; i--)
        {
            PropPiece prop = t.props[i];
			if(prop.IsCow) {
				prop.DisableCollider();
				recycleDictionary[prop.name].Add(prop.gameObject);

				prop.transform.parent = transform;
				prop.transform.localPosition = new Vector3(Random.Range(0, 1000), 10, 0);
				t.props.RemoveAt(i);
			}
        }
    }
    
    /// <summary>
    /// Does the same steps as the coroutine in one call, but parks every building and prop at the
    /// loader's origin instead of at a random x.
    /// </summary>
    public void RecycleTileInstantly(Tile t)
    {
        if (previousRecycle != null)
        {
            skip = true;
            return;
        }
        t.ResetTile();
        for (int i = 0; i < t.groundPieces.Count; i++)
        {
            GroundPiece gp = t.groundPieces[i];
            recycleDictionary[gp.name].Add(gp.gameObject);

            gp.transform.parent = transform;
            gp.transform.localPosition = Vector3.zero;
        }

        t.groundPieces.Clear();

        for (int i = 0; i < t.buildings.Count; i++)
        {
            BuildingPiece building = t.buildings[i];
			if(building.coin != null) {
				FXManager.Instance.RecycleCoin(building.coin);
				building.coin = null;
			}
			if(building.rubble != null) {
				FXManager.Instance.ClearRubble(building.rubble);
				building.rubble = null;
			}
			building.DisableCollider();
			recycleDictionary[building.name].Add(building.gameObject);

            building.transform.parent = transform;
            building.transform.localPosition = Vector3.zero;
        }

        t.buildings.Clear();

        for (int i = 0; i < t.props.Count; i++)
        {
            PropPiece prop = t.props[i];
            prop.DisableCollider();
            recycleDictionary[prop.name].Add(prop.gameObject);

            prop.transform.parent = transform;
            prop.transform.localPosition = Vector3.zero;
        }

        t.props.Clear();

        Pumpkin[] pumpkins = t.GetComponentsInChildren<Pumpkin>();

        for (int i = 0; i < pumpkins.Length; i++)
        {
            FXManager.Instance.RecyclePumpkin(pumpkins[i]);
        }

        spentTiles.Add(t);
        
    }

}

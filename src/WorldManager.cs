/*
 * Streams tiles around the player. SetUp places start tiles at (0,0) and (0,1). Each MyUpdate
 * recycles tiles more than 300 units from the player and tries to fill the eight cells around the
 * player's tile. Restart hands every tile back to the loader. Subclasses decide which tile
 * variants fit, and tiles is passed to TileLoader to find neighbours.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class WorldManager : MonoBehaviour
{
    public TileLoader tileLoader;
    public VehicleManager vehicleManager;
    public abstract bool TileFits(bool startTile, int north, int south, int east, int west, TileData newTile);

    public List<Tile> tiles = new List<Tile>();
    
    public virtual void SetUp(bool firstSetup, GameController gc, PlayerController playerController)
    {
        SpawnTileAt(new TileLocation(0, 0), true, true, gc, playerController);
        SpawnTileAt(new TileLocation(0, 1), true, true, gc, playerController);
    }
    
    /// <summary>
    /// Returns false without spawning if the cell is already taken or its position is 300 units or
    /// more from the player, which matches the 90000 squared-distance cutoff in MyUpdate. A new
    /// tile gets vehicles only for itself, passed as a one-item list.
    /// </summary>
    bool SpawnTileAt(TileLocation location, bool firstSpawn, bool startTile, GameController gc, PlayerController playerController)
    {
        for(int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].location.Equals(location))
            {
                return false;
            }
        }

        Vector3 locationPos = gc.GetLocationFromTilePos(location);
        
        if ((locationPos - playerController.transform.position).magnitude < 300)
        {
	        Tile thisTile = tileLoader.GetTile(location, transform, tiles, firstSpawn, startTile, this);
        
	        tiles.Add(thisTile);
	        List<Tile> thisTileList = new List<Tile>();
	        thisTileList.Add(thisTile);

	        if (vehicleManager != null)
	        {
		        vehicleManager.SpawnVehiclesOnTiles(thisTileList, gc.GetUserTileLocation(), playerController.GetPlayerLocation(), !playerController.CanSpawnPumpkins);
	        }

	        return true;
        }
        
        return false;
    }
    
    public virtual void Restart(PlayerController playerController)
    {
        for(int i = 0; i < tiles.Count; i++)
        {
            // Uses the immediate recycle path rather than the coroutine, then clears the list.
            tileLoader.RecycleTileInstantly(tiles[i]);
        }

        tiles.Clear();
    }
    
    public virtual void MyUpdate(bool inGame, GameController gc, PlayerController playerController)
    {
        TileLocation loc=gc.GetUserTileLocation();
        // Tiles are collected first and removed after the loop, because removing inside the index
        // loop would skip elements. 90000 is 300 squared, so the removal test uses no square root.
        List<Tile> removeTheseTiles = new List<Tile>();

        for(int i = 0; i < tiles.Count; i++)
        {
            TileLocation tempLoc = tiles[i].location;
            Vector3 locationPos = gc.GetLocationFromTilePos(tempLoc);        
            if((locationPos - playerController.transform.position).sqrMagnitude > 90000)
            {
                removeTheseTiles.Add(tiles[i]);
                tileLoader.RecycleTile(tiles[i]);
            }
        }
        
        for(int i = 0; i < removeTheseTiles.Count; i++)
        {
            tiles.Remove(removeTheseTiles[i]);
        }

        // North and south cells may be start tiles while not in game, but east, west and diagonal
        // cells never are. Example: a player on (2,5) fills (2,6), (2,4), (3,5), (1,5) and the
        // four corners.
        SpawnTileAt(new TileLocation(loc.x, loc.y + 1), false, !inGame, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x, loc.y - 1), false, !inGame, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x + 1, loc.y), false, false, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x - 1, loc.y), false, false, gc, playerController);

        SpawnTileAt(new TileLocation(loc.x - 1, loc.y - 1), false, false, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x - 1, loc.y + 1), false, false, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x+1, loc.y - 1), false, false, gc, playerController);
        SpawnTileAt(new TileLocation(loc.x+1, loc.y + 1), false, false, gc, playerController);
    }

    public void RemoveExistingCows(PlayerController playerController)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            tileLoader.RemoveCowsFromTile(tiles[i]);
            
        }
    }

    internal void RemoveNonHostileCars()
    {
        vehicleManager.RemoveNonHostileCars();
    }
}

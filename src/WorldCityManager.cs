/*
 * Runs the city world by adding vehicle spawning after setup, vehicle clearing on restart and
 * per-frame vehicle updates to WorldManager's tile streaming. It accepts a tile only when its road
 * values equal those of each existing neighbour.
 */
using UnityEngine;

public class WorldCityManager : WorldManager
{
   
    public override void SetUp(bool firstSetup, GameController gc, PlayerController playerController)
    {
        base.SetUp(firstSetup, gc, playerController);
        TileLocation loc=gc.GetUserTileLocation();
        vehicleManager.SpawnStartingVehicles(tiles, loc, playerController.transform.position, !playerController.CanSpawnPumpkins);
    }
    
    public override void Restart(PlayerController playerController)
    {
        base.Restart(playerController);
        vehicleManager.ClearAllCars();
    }

    public override void MyUpdate(bool inGame, GameController gc, PlayerController playerController)
    {
        base.MyUpdate(inGame, gc, playerController);
        TileLocation loc = gc.GetUserTileLocation();
	    vehicleManager.MyUpdate(tiles, loc, playerController.transform.position, GameData.threatLevel, playerController.GetControllerTransform(), !playerController.CanSpawnPumpkins, !playerController.CanSpawnPumpkins, playerController.CanSpawnPumpkins);
    }
    
    public override bool TileFits(bool startTile, int north, int south, int east, int west, TileData newTile)
    {
        // -1 means no neighbour on that side and matches any value. When startTile is set, only
        // variants flagged isStartTile qualify. Example: with north 2 and the other sides -1, any
        // start-eligible variant with northRoads 2 is accepted.
        if (north == -1 || newTile.northRoads == north)
        {
            if (south == -1 || newTile.southRoads == south)
            {
                if (east == -1 || newTile.eastRoads == east)
                {
                    if (west == -1 || newTile.westRoads == west)
                    {
                        if (!startTile || newTile.isStartTile)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
}

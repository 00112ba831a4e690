/*
 * Runs the fantasy world on top of WorldManager's tile streaming. After the base class places or
 * removes tiles, it spawns, clears and updates vehicles. Each frame it pulses two materials
 * between red and blue, and it matches tiles with the neighbour values 4 and 5 swapped.
 */
using UnityEngine;

public class FantasyWorldManager : WorldManager
{
    public Material red;
    public Material blue;
    
    public override void SetUp(bool firstSetup, GameController gc, PlayerController playerController)
    {
        base.SetUp(firstSetup, gc, playerController);
        TileLocation loc = gc.GetUserTileLocation();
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
        vehicleManager.MyUpdate(tiles, loc,playerController.transform.position, GameData.threatLevel, playerController.GetControllerTransform(), !playerController.CanSpawnPumpkins, !playerController.CanSpawnPumpkins, playerController.CanSpawnPumpkins);
		// Both materials follow |sin(4t)|, so they swap colours every π/4 ≈ 0.785 seconds and are
		// always each other's opposite; at t = 0 red is pure red and blue is pure blue.
		red.color = Color.Lerp(Color.red, Color.blue, Mathf.Abs(Mathf.Sin(Time.time*4)));
		blue.color = Color.Lerp(Color.blue, Color.red, Mathf.Abs(Mathf.Sin(Time.time * 4)));
	    
	}
    
    public override bool TileFits(bool startTile, int north, int south, int east, int west, TileData newTile)
    {
        // Values 4 and 5 from a neighbour are exchanged before comparing. A neighbour reporting 5
        // therefore needs 4 on the new tile's facing side, and the reverse; -1 (no neighbour) and
        // all other values pass through unchanged.
        if (north == 5)
        {
            north = 4;
        }
        else if(north == 4)
        {
            north = 5;
        }

		if(east == 5)
		{
			east = 4;
		}
		else if(east == 4)
		{
			east = 5;
		}

		if(south == 5)
        {
            south = 4;
        }
        else if(south == 4)
        {
            south = 5;
        }

		if(west == 5)
		{
			west = 4;
		}
		else if(west == 4)
		{
			west = 5;
		}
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

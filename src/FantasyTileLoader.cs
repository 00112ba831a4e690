/*
 * Points the shared tile loader at the fantasy level JSON resource.
 */
using UnityEngine;

public class FantasyTileLoader : TileLoader
{
    protected override string GetJSONFILE()
    {
        return "JSON/LevelDataFantasy";   
    }
}

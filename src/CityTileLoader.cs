/*
 * Points the shared tile loader at the city level JSON resource.
 */
using UnityEngine;

public class CityTileLoader : TileLoader
{
    protected override string GetJSONFILE()
    {
        return "JSON/LevelDataCity";   
    }
}

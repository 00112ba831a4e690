/*
 * Serializes a map tile and its contents into one JSON object. The header holds the name, start
 * flag, threat range, zone name and road counts per side. The Ground, Buildings and Props arrays
 * that follow are built from each child component's own GetJson. GetComponentsInChildren skips
 * inactive objects by default, so props hidden by destruction are left out of the export.
 */
using UnityEngine;
using System;
using System.Text;
using JSONParsing = REUtility.JSONParsing;

public class TilePrefab : MonoBehaviour
{
    public TileData.TileArea zone;

    public bool isStartTile;

    public float minThreatLevel;

    /// <summary>
    /// Range clamps these only in the Inspector; GetJson writes whatever value is stored.
    /// </summary>
    [Range(0, 7)]
    public int northRoads = 0;

    [Range(0, 7)]
    public int southRoads = 0;

    [Range(0, 7)]
    public int eastRoads = 0;

    [Range(0, 7)]
    public int westRoads = 0;

    public float maxThreatLevel = 1000;

    public string GetJson()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("{");
        JSONParsing.AppendKeyValueJSONPair("Name", gameObject.name, stringBuilder);
        stringBuilder.Append(",");
        // Goes through the bool overload, so it is written as the string True or False.
        JSONParsing.AppendKeyValueJSONPair("StartTile", this.isStartTile, stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("MinThreatLevel", this.minThreatLevel, stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("MaxThreatLevel", this.maxThreatLevel, stringBuilder);
        stringBuilder.Append(",");
        // The enum is written by name, as a quoted string.
        JSONParsing.AppendKeyValueJSONPair("Zone", zone.ToString(), stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("NorthRoads", northRoads, stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SouthRoads", southRoads, stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("EastRoads", eastRoads, stringBuilder);
        stringBuilder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("WestRoads", westRoads, stringBuilder);
        stringBuilder.Append(",");
        stringBuilder.Append("\"Ground\":[");

        GroundPiece[] groundPieces = GetComponentsInChildren<GroundPiece>();

        for (int i = 0; i < groundPieces.Length; i++)
        {
            // A comma goes before every element except the first, so no pieces gives an empty
            // array and a single piece gives no comma.
            if (i != 0)
            {
                stringBuilder.Append(",");
            }

            stringBuilder.Append(groundPieces[i].GetJson());
        }

        // Each array except the last is closed with a trailing comma because another key follows
        // it.
        stringBuilder.Append("],");

        stringBuilder.Append("\"Buildings\":[");

        BuildingPiece[] buildingPieces = GetComponentsInChildren<BuildingPiece>();

        for (int i = 0; i < buildingPieces.Length; i++)
        {
            if (i != 0)
            {
                stringBuilder.Append(",");
            }

            stringBuilder.Append(buildingPieces[i].GetJson());
        }

        stringBuilder.Append("],");

        stringBuilder.Append("\"Props\":[");

        PropPiece[] propPieces = GetComponentsInChildren<PropPiece>();

        for (int i = 0; i < propPieces.Length; i++)
        {
            if (i != 0)
            {
                stringBuilder.Append(",");
            }

            stringBuilder.Append(propPieces[i].GetJson());
        }

        stringBuilder.Append("]");
        stringBuilder.Append("}");

        return stringBuilder.ToString();
    }
}

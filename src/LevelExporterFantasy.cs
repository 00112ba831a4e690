/*
 * Exports the fantasy tile list the same way: on Start each tile is activated, serialised and
 * grouped MAX_PER_FILE per JSON object written through AVFile's in-memory store.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

public class LevelExporterFantasy : MonoBehaviour
{
    public List<TilePrefab> tiles;

    public const int MAX_PER_FILE = 50;
    private void Start()
    {
        for(int start = 0;start < tiles.Count;start += MAX_PER_FILE)
        {
            StringBuilder json = new StringBuilder();
            json.Append("{");
                json.Append("\"Tiles\":[");
            // With 51 tiles the second pass holds only index 50 and is written as
            // LevelDataFantasy1.json.
            for (int i = start; i < tiles.Count && i < start + MAX_PER_FILE; i++)
            {
                // Activation happens before GetJson, so tiles inactive in the scene are still
                // exported and stay active afterwards.
                tiles[i].gameObject.SetActive(true);

                if(i != start)
                {
                    json.Append(",");
                }
                json.Append(tiles[i].GetJson());
            }
            json.Append("]");
            json.Append("}");

            Debug.Log(json.ToString());
            // Each chunk of MAX_PER_FILE tiles goes to a file of its own: LevelDataFantasy.json, then LevelDataFantasy1.json, ...
            string fileSuffix = start == 0 ? "" : (start / MAX_PER_FILE).ToString();
            AVFile.WriteAllText("Assets/Resources/JSON/LevelDataFantasy" + fileSuffix + ".json", json.ToString());
        }
    }
}

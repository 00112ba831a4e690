using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

public class LevelExporter : MonoBehaviour
{
    public List<TilePrefab> tiles;

    public const int MAX_PER_FILE = 50;
    private void Start()
    {
        for(int x = 0;x < tiles.Count;x += MAX_PER_FILE)
        {
            StringBuilder _s = new StringBuilder();
            _s.Append("{");
                _s.Append("\"Tiles\":[");
            for (int i = x; i < tiles.Count && i < x + MAX_PER_FILE; i++)
            {
                tiles[i].gameObject.SetActive(true);

                if(i != x)
                {
                    _s.Append(",");
                }
                _s.Append(tiles[i].GetJson());
            }
            _s.Append("]");
            _s.Append("}");

            Debug.Log(_s.ToString());
            // Each chunk of MAX_PER_FILE tiles goes to a file of its own: LevelDataCity.json, then LevelDataCity1.json, ...
            string _part = x == 0 ? "" : (x / MAX_PER_FILE).ToString();
            AVFile.WriteAllText("Assets/Resources/JSON/LevelDataCity" + _part + ".json", _s.ToString());
        }
    }
}

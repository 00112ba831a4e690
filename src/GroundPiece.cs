/*
 * Serialises a ground piece's name and local position, rotation and scale into a flat JSON object
 * string for level export.
 */
using System.Text;
using static REUtility;
using UnityEngine;

public class GroundPiece : MonoBehaviour
{
    public new string name;

    public object GetJson()
    {
        StringBuilder _sb = new StringBuilder();
        _sb.Append("{");

        JSONParsing.AppendKeyValueJSONPair("Name", name, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("X", transform.localPosition.x, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("Y", transform.localPosition.y, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("Z", transform.localPosition.z, _sb);
        _sb.Append(",");
        // Rotation angles are cast to int, truncating toward zero, so 89.9 degrees is written as
        // 89, unlike BuildingPiece, which keeps the fraction.
        JSONParsing.AppendKeyValueJSONPair("RX", (int)transform.localEulerAngles.x, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("RY", (int)transform.localEulerAngles.y, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("RZ", (int)transform.localEulerAngles.z, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SX", transform.localScale.x, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SY", transform.localScale.y, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SZ", transform.localScale.z, _sb);
        // The closing brace comes only after the last pair; separator commas are appended between
        // pairs, so any reordering must keep that pattern.
        _sb.Append("}");
        return _sb.ToString();
    }
}

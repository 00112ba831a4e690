/*
 * Models a destructible building that loses health when attacked and, once destroyed, sinks into
 * the ground over fallDuration seconds while wobbling, leaving pooled rubble and particles and
 * crediting score, rampage and threat in GameData. Attack is the single entry point for damage;
 * AttackWithMissile and BlowUp pass it the building's whole remaining health. Reset restores a
 * fallen piece, and GetJson and the size getters describe its placement and scaled collider
 * extent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static REUtility;
using System.Text;

public class BuildingPiece : MonoBehaviour
{
    public float health = 100;
    public float fallDuration = 5;
    public float threatValue = 0.1f;
    public int score = 100;

    private float startHealth;
    private bool falling;
    private Vector3 startPosition;
    public GameObject boxColliderHolder;
    public BoxCollider boxCollider;

    public Coin coin;
    public GameObject rubble;

    public bool instantSmash;
    public new string name;

    /// <summary>
    /// Gives about a one-in-twenty chance of a pooled coin, since the integer Random.Range excludes
    /// 20; the coin sits 5 units above the scaled collider height and is parented so it moves with
    /// the building.
    /// </summary>
    public void AddCoin()
    {
        coin = null;
        if (Random.Range(0, 20) == 0) {
            coin = FXManager.Instance.GetMoney();
            coin.transform.position = transform.position + new Vector3(0, ((boxCollider.size.y * transform.localScale.y) + 5), 0);
            coin.transform.parent = transform;
        }
    }

    private void Start()
    {
        startHealth = health;
        startPosition = transform.localPosition;
    }

    public void AttackWithMissile()
    {
        Attack(health, false, false);
    }

    public void BlowUp(Vector3 position) {
        float _dis = (position - transform.position).magnitude;
        StartCoroutine(BlowUp(position, _dis));
    }

    /// <summary>
    /// Delays the hit by one second per 100 units of distance, so a building 250 units from the
    /// blast falls after 2.5 seconds and nearer buildings fall first.
    /// </summary>
    IEnumerator BlowUp(Vector3 position, float distance) {
        yield return new WaitForSeconds(distance / 100.0f);
        Attack(health, true, true);
    }

    /// <summary>
    /// Returns true only on the hit that starts the fall; during rampage any damage, even zero,
    /// brings the building down, and a falling building ignores further hits.
    /// </summary>
    public bool Attack(float damage, bool fromPlayer = true, bool fromExplosion = false)
    {
        if (!falling)
        {
            health -= damage;
            if (health <= 0 || GameData.inRampage)
            {
                // FallDown sets falling before its first yield, so a second Attack in the same
                // frame already sees it and returns false.
                StartCoroutine(FallDown(fromPlayer, fromExplosion));
                return true;
            }
        }

        return false;
    }

    private IEnumerator FallDown(bool fromPlayer, bool fromExplosion)
    {
        boxColliderHolder.SetActive(false);
        FallingBuildingParticle _fbp = FXManager.Instance.GetFallingBuildingParticles();
        _fbp.SetBuilding(this, fallDuration);

        // Rubble sits on the ground at y 0 under the collider centre, scaled to a tenth of the
        // collider size.
        Vector3 _pos = transform.position + boxCollider.center;
        _pos.y = 0;
        rubble = FXManager.Instance.GetRubble();
        rubble.transform.position = _pos;
        rubble.transform.localScale = boxCollider.size / 10.0f;
        rubble.transform.rotation = transform.rotation;

        if (fromPlayer)
        {
            GameData.score += score;
            if (!GameData.inRampage)
            {
                GameData.rampageValue += score;
            }
            // Explosion kills still add score but do not raise threat or set destroyedBuilding.
            if (!fromExplosion)
            {
                GameData.threatLevel += threatValue;
                GameData.destroyedBuilding = true;
            }
        }
        falling = true;
        Hashtable _hash = new Hashtable();
        // Sinks by the scaled height plus 0.5, e.g. a 20-unit collider at scale 1 moves down 20.5
        // units, so the top ends just below ground.
        _hash.Add("y", -((boxCollider.size.y * transform.localScale.y) + 0.5f));
        _hash.Add("time", fallDuration);
        _hash.Add("isLocal", true);
        iTween.MoveBy(gameObject, _hash);

        if (coin != null) {
            // The coin is detached and given the same move, so it sinks at the same rate without
            // inheriting the wobble rotation.
            coin.transform.parent = null;
            iTween.MoveBy(coin.gameObject, _hash);
        }

        gameObject.layer = GameLayers.DESTROYED_LAYER;

        float _time = 0;
        while (_time < fallDuration) {
            _time += Time.deltaTime;
            // A per-frame yaw of up to 3 degrees, oscillating with elapsed time, produces the
            // shaking.
            transform.Rotate(new Vector3(0, Mathf.Sin(_time * 50) * 3, 0));
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        boxColliderHolder.SetActive(true);
        gameObject.layer = GameLayers.BUILDING_LAYER;
        gameObject.SetActive(true);
        falling = false;
        transform.localPosition = startPosition;
        health = startHealth;
    }

    public void EnableCollider()
    {
        boxColliderHolder.SetActive(true);
    }

    public void DisableCollider()
    {
        boxColliderHolder.SetActive(false);
    }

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
        JSONParsing.AppendKeyValueJSONPair("RX", transform.localEulerAngles.x, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("RY", transform.localEulerAngles.y, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("RZ", transform.localEulerAngles.z, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SX", transform.localScale.x, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SY", transform.localScale.y, _sb);
        _sb.Append(",");
        JSONParsing.AppendKeyValueJSONPair("SZ", transform.localScale.z, _sb);

        _sb.Append("}");
        return _sb.ToString();
    }

    public float GetWidth()
    {
        return boxCollider.size.x * transform.localScale.x;
    }

    public float GetDepth()
    {
        return boxCollider.size.z * transform.localScale.z;
    }
    public float GetHeight()
    {
        return boxCollider.size.y * transform.localScale.y;
    }
}

/*
 * Pools and drives civilian vehicles, hostile military vehicles, ghost vehicles and helicopters
 * around the player. Start instantiates one of each prefab parked far below the map in the
 * inactive lists; spawns take from those lists first and instantiate only when no suitable pooled
 * object exists. MyUpdate updates every active vehicle, returns finished or distant ones to their
 * pool, then spawns new ones under caps driven by threat level, using Time.deltaTime so it expects
 * a per-frame call. Ghosts share activeHostileCount with regular hostiles, so both kinds split one
 * cap.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleManager : MonoBehaviour
{
    public GameObject[] nonHostilePrefabs;
    public MilitaryVehicle[] hostilePrefabs;
    public Helicopter[] helicopterPrefabs;
    public MilitaryVehicle[] ghostPrefabs;

    /// <summary>
    /// Counters kept alongside the active lists; spawns and recycles update both, the caps in
    /// MyUpdate read only the counters, and activeHostileCount covers both the hostile and the
    /// ghost lists.
    /// </summary>
    private int activeNonHostileCount;
    private int activeHostileCount;
    private int activeHelicopterCount;

    /// <summary>
    /// Hard caps; the hostile cap is further limited by threat level, and the civilian cap shrinks
    /// as more hostiles are allowed.
    /// </summary>
    private const int MAX_NON_HOSTILE_VEHICLES = 50;
    private const int MAX_HOSTILE_VEHICLES = 50;
    private const int MAX_HELICOPTERS = 5;

    public List<MilitaryVehicle> activeHostileVehicles = new List<MilitaryVehicle>();
    public List<Vehicle> activeNonHostileVehicles = new List<Vehicle>();
    public List<Vehicle> inactiveNonHostileVehicles = new List<Vehicle>();

    public List<MilitaryVehicle> inactiveHostileVehicles = new List<MilitaryVehicle>();
    public List<MilitaryVehicle> activeGhostVehicles = new List<MilitaryVehicle>();
    public List<MilitaryVehicle> inactiveGhostVehicles = new List<MilitaryVehicle>();
    public List<Helicopter> activeHelicopters = new List<Helicopter>();
    public List<Helicopter> inactiveHelicopters = new List<Helicopter>();

    /// <summary>
    /// Countdown between military spawns; it starts at 0, so the first eligible call may spawn at
    /// once.
    /// </summary>
    private float militarySpawnTime;
    private void Start()
    {
        // Each prefab gets one pooled instance up front, parked at y -10000 with a random x so it
        // stays out of view until spawned.
        Quaternion _rot = Quaternion.Euler(0, 0, 0);
        for (int x = 0; x < nonHostilePrefabs.Length; x++)
        {
            GameObject _v = Instantiate(nonHostilePrefabs[x], new Vector3(Random.Range(0, 1000), -10000, 0), _rot);
            // GetComponent is expected to find the matching component on each prefab; the
            // component, not the GameObject, is what the pool lists hold.
            Vehicle _vSpawn = _v.GetComponent<Vehicle>();
            inactiveNonHostileVehicles.Add(_vSpawn);
            _vSpawn.transform.parent = transform;
        }

        for (int x = 0; x < hostilePrefabs.Length; x++)
        {
            GameObject _v = Instantiate(hostilePrefabs[x].gameObject, new Vector3(Random.Range(0, 1000), -10000, 3), _rot);
            MilitaryVehicle _vSpawn = _v.GetComponent<MilitaryVehicle>();
            inactiveHostileVehicles.Add(_vSpawn);
            _vSpawn.transform.parent = transform;
        }

        for (int x = 0; x < ghostPrefabs.Length; x++)
        {
            GameObject _v = Instantiate(ghostPrefabs[x].gameObject, new Vector3(Random.Range(0, 1000), -10000, 3), _rot);
            MilitaryVehicle _vSpawn = _v.GetComponent<MilitaryVehicle>();
            inactiveGhostVehicles.Add(_vSpawn);
            _vSpawn.transform.parent = transform;
        }

        for (int x = 0; x < helicopterPrefabs.Length; x++)
        {
            GameObject _v = Instantiate(helicopterPrefabs[x].gameObject, new Vector3(Random.Range(0, 1000), -10000, 6), _rot);
            Helicopter _vSpawn = _v.GetComponent<Helicopter>();
            inactiveHelicopters.Add(_vSpawn);
            _vSpawn.transform.parent = transform;
        }
    }

    /// <summary>
    /// Makes 50 attempts with firstSpawn set; each attempt can fail on tile choice, spot or
    /// crowding, so fewer cars may appear.
    /// </summary>
    public void SpawnStartingVehicles(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, bool CanSpawnNonHostile)
    {
        if (CanSpawnNonHostile)
        {
            for (int x = 0; x < MAX_NON_HOSTILE_VEHICLES; x++)
            {
                SpawnNonHostileVehicle(tiles, playerTileLocation, playerLocation, true);
            }
        }
    }

    public void ClearAllCars()
    {
        // Backward iteration over each active list; entries are pooled, reset and parked, and the
        // lists are cleared only after all four loops.
        for(int x = activeHostileVehicles.Count - 1;x >= 0;x--)
        {
            inactiveHostileVehicles.Add(activeHostileVehicles[x]);
            activeHostileVehicles[x].Reset();
            activeHostileVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 0);
        }

        for (int x = activeNonHostileVehicles.Count - 1; x >= 0; x--)
        {
            inactiveNonHostileVehicles.Add(activeNonHostileVehicles[x]);
            activeNonHostileVehicles[x].Reset();
            activeNonHostileVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 3);
        }

        for (int x = activeHelicopters.Count - 1; x >= 0; x--)
        {
            inactiveHelicopters.Add(activeHelicopters[x]);
            activeHelicopters[x].Reset();
            activeHelicopters[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 6);
        }

        for (int x = activeGhostVehicles.Count - 1; x >= 0; x--)
        {
            inactiveGhostVehicles.Add(activeGhostVehicles[x]);
            activeGhostVehicles[x].Reset();
            activeGhostVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 0);
        }

        activeHostileVehicles.Clear();
        activeNonHostileVehicles.Clear();
        activeHelicopters.Clear();
        activeGhostVehicles.Clear();

        // Counters are zeroed to match the emptied lists; militarySpawnTime is left as it is.
        activeNonHostileCount = 0;
        activeHostileCount = 0;
        activeHelicopterCount = 0;
    }

    public void MyUpdate(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, float threatLevel, Transform playerTransform, bool CanSpawnNonHostile, bool canSpawnHelis, bool canSpawnGhosts)
    {
        // Distances below are measured from the point at height 0 under the player.
        playerLocation.y = 0;
        // Loops run backward so RemoveAt does not skip the next vehicle.
        for(int x = activeHostileVehicles.Count - 1;x >= 0;x--)
        {
            float _dis = (playerLocation - activeHostileVehicles[x].transform.position).magnitude;
            // A hostile is recycled when its own update returns false, when it is over 200 units
            // away, or when it has been stuck over 1 second while more than 100 units away; a
            // nearby stuck vehicle is kept.
            if(!activeHostileVehicles[x].MyUpdate(tiles, playerLocation, playerTransform) || _dis > 200 || (activeHostileVehicles[x].stuckTime > 1.0f && _dis > 100))
            {
                inactiveHostileVehicles.Add(activeHostileVehicles[x]);
                activeHostileVehicles[x].Reset();
                // Reset runs before the move to the parking spot, and the vehicle joins the pool
                // before it leaves the active list.
                activeHostileVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 0);
                activeHostileVehicles.RemoveAt(x);
                activeHostileCount--;
            }
        }

        for (int x = activeGhostVehicles.Count - 1; x >= 0; x--)
        {
            float _dis = (playerLocation - activeGhostVehicles[x].transform.position).magnitude;
            if (!activeGhostVehicles[x].MyUpdate(tiles, playerLocation, playerTransform) || _dis > 200 || (activeGhostVehicles[x].stuckTime > 1.0f && _dis > 100))
            {
                inactiveGhostVehicles.Add(activeGhostVehicles[x]);
                activeGhostVehicles[x].Reset();
                activeGhostVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 0);
                activeGhostVehicles.RemoveAt(x);
                // Ghosts decrement activeHostileCount because SpawnGhost increments it.
                activeHostileCount--;
            }
        }

        for (int x = activeNonHostileVehicles.Count - 1; x >= 0; x--)
        {
            float _dis = (playerLocation - activeNonHostileVehicles[x].transform.position).magnitude;
            // Civilians have no stuck rule and are dropped beyond 150 units, just past their
            // 145-unit spawn limit.
            if (!activeNonHostileVehicles[x].MyUpdate(tiles, playerLocation, playerTransform) || _dis > 150)
            {
                inactiveNonHostileVehicles.Add(activeNonHostileVehicles[x]);
                activeNonHostileVehicles[x].Reset();
                activeNonHostileVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 3);
                activeNonHostileVehicles.RemoveAt(x);
                activeNonHostileCount--;
            }
        }

        for (int x = activeHelicopters.Count - 1; x >= 0; x--)
        {
            float _dis = (playerLocation - activeHelicopters[x].transform.position).magnitude;
            // Helicopters stay active out to 350 units, beyond their 300-unit spawn ring.
            if (!activeHelicopters[x].MyUpdate(tiles, playerLocation, playerTransform) || _dis > 350)
            {
                inactiveHelicopters.Add(activeHelicopters[x]);
                activeHelicopters[x].Reset();
                activeHelicopters[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 6);
                activeHelicopters.RemoveAt(x);
                activeHelicopterCount--;
            }
        }


        // The hostile cap is five per whole threat level, e.g. threat 3.7 allows 15 hostiles and
        // leaves 35 civilian slots; at threat 10 or more the civilian cap is 0 or below and no
        // civilians spawn.
        float _maxHostileCount = ((int)threatLevel) * 5;
        float _maxNonHostileCount = (MAX_NON_HOSTILE_VEHICLES - _maxHostileCount);
        // When CanSpawnNonHostile is false, no new civilians appear, but existing ones keep
        // updating above.
        if (CanSpawnNonHostile)
        {
            // At most one civilian attempt per call, so the population refills gradually.
            if (activeNonHostileCount < MAX_NON_HOSTILE_VEHICLES && activeNonHostileCount < _maxNonHostileCount)
            {
                SpawnNonHostileVehicle(tiles, playerTileLocation, playerLocation);
            }
        }

        // When ghosts are allowed they replace regular hostiles entirely for this call; both paths
        // share the timer and the hostile counter.
        if (canSpawnGhosts)
        {
            if (activeHostileCount < MAX_HOSTILE_VEHICLES && activeHostileCount < _maxHostileCount)
            {
                // The timer runs only while under the cap; it is reset to 0.5 seconds only after a
                // successful spawn, so a failed attempt retries on the next call.
                militarySpawnTime -= Time.deltaTime;

                if (militarySpawnTime <= 0)
                {
                    if(SpawnGhost(tiles, playerTileLocation, playerLocation, playerTransform))
                    {
                        militarySpawnTime = 0.5f;
                    }   
                }
            }
        }
        else if (activeHostileCount < MAX_HOSTILE_VEHICLES && activeHostileCount < _maxHostileCount)
        {
            militarySpawnTime -= Time.deltaTime;

            if (militarySpawnTime <= 0)
            {
                if (SpawnHostileVehicle(tiles, playerTileLocation, playerLocation, playerTransform))
                {
                    militarySpawnTime = 0.5f;
                }
            }
        }

        if (canSpawnHelis)
        {
            // Reads GameData.threatLevel rather than the threatLevel parameter; the cap is threat
            // minus 5, e.g. threat 7 allows up to 2 and threat 5 or less allows none, never more
            // than 5, with at most one spawn per call.
            if (activeHelicopterCount < MAX_HELICOPTERS && activeHelicopterCount < GameData.threatLevel - 5)
            {
                SpawnHelicopter(playerLocation);
            }
        }
    }

    /// <summary>
    /// Sends every active civilian back to the pool immediately, keeping the counter in step.
    /// </summary>
    internal void RemoveNonHostileCars()
    {
        for (int x = activeNonHostileVehicles.Count - 1; x >= 0; x--)
        {
            inactiveNonHostileVehicles.Add(activeNonHostileVehicles[x]);
            activeNonHostileVehicles[x].Reset();
            activeNonHostileVehicles[x].transform.position = new Vector3(Random.Range(0, 1000), -10000, 3);
            activeNonHostileVehicles.RemoveAt(x);
            activeNonHostileCount--;
        }
    }

    /// <summary>
    /// Returns false only when nothing pooled and no prefab fits the current threat; otherwise the
    /// helicopter is enabled, placed and counted.
    /// </summary>
    public bool SpawnHelicopter(Vector3 playerLocation) {
        bool _found = false;
        Helicopter _helicopter = null;
        if (inactiveHelicopters.Count > 0)
        {
            for (int x = 0; x < inactiveHelicopters.Count && !_found; x++)
            {
                // The threat range is min-inclusive and max-exclusive; the first matching pooled
                // helicopter is taken, and _found ends the loop.
                if (inactiveHelicopters[x].minThreatValue <= GameData.threatLevel && inactiveHelicopters[x].maxThreatValue > GameData.threatLevel)
                {
                    _helicopter = inactiveHelicopters[x];
                    _helicopter.transform.parent = transform;
                    inactiveHelicopters.RemoveAt(x);
                    _found = true;
                }
            }
        }
        if (!_found)
        {
            List<GameObject> _prefabHolders = new List<GameObject>();
            for (int x = 0; x < helicopterPrefabs.Length; x++)
            {
                if (helicopterPrefabs[x].minThreatValue <= GameData.threatLevel && helicopterPrefabs[x].maxThreatValue > GameData.threatLevel)
                {
                    _prefabHolders.Add(helicopterPrefabs[x].gameObject);
                }
            }

            if (_prefabHolders.Count == 0)
            {
                return false;
            }

            // New instances stay out of the pool lists until MyUpdate or ClearAllCars recycles
            // them, which is how the pool grows.
            GameObject _newHelicopter = Instantiate(_prefabHolders[Random.Range(0, _prefabHolders.Count)].gameObject);
            _helicopter = _newHelicopter.GetComponent<Helicopter>();
            _helicopter.transform.parent = transform;
        }

        // The start point is 300 units from the player in a random whole-degree compass direction
        // on the horizontal plane, e.g. yaw 90 puts it 300 units along +x.
        Vector3 _start = Quaternion.Euler(0, Random.Range(0, 360), 0) * (new Vector3(0, 0, 300));
        _start = _start + playerLocation;
        _helicopter.MyEnable();
        _helicopter.SetStartHelicopterValues(_start, playerLocation);
        activeHelicopters.Add(_helicopter);
        activeHelicopterCount++;
        return true;
    }

    /// <summary>
    /// Ten firstSpawn attempts; as in SpawnStartingVehicles, some attempts may place nothing.
    /// </summary>
    public void SpawnVehiclesOnTiles(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, bool SpawnNonHostile) {
        if (SpawnNonHostile)
        {
            for (int x = 0; x < 10; x++)
            {
                SpawnNonHostileVehicle(tiles, playerTileLocation, playerLocation, true);
            }
        }
    }

    private bool SpawnHostileVehicle(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, Transform playerTransform, bool firstSpawn = false, bool ignorePlayerTransform = false)
    {
        // Below threat 2, tiles need not be in front of the player.
        if (GameData.threatLevel < 2)
        {
            ignorePlayerTransform = true;
        }

        List<Tile> _holdingTiles = new List<Tile>();
        // A single tile is used even if it is the player's own tile or lies behind the player;
        // otherwise those tiles are excluded.
        if (tiles.Count == 1)
        {
            _holdingTiles.Add(tiles[0]);
        }
        else
        {
            for (int x = 0; x < tiles.Count; x++)
            {
                if (!tiles[x].location.Equals(playerTileLocation) && (ignorePlayerTransform || tiles[x].IsInFrontOfPlayer(playerTransform)))
                {
                    _holdingTiles.Add(tiles[x]);
                }
            }
        }

        if (_holdingTiles.Count == 0)
        {
            return false;
        }

        // A random tile among the candidates, then a spot on it; failure at either step returns
        // false without touching the pools.
        Tile _tileToSpawnOn = _holdingTiles[Random.Range(0, _holdingTiles.Count)];
        // The call passes 200, and the result is still checked against the 100 to 200 band below.
        RoadInfo _spawnLocation = _tileToSpawnOn.GetVechileSpawnSpot(playerLocation, 200);
        if (_spawnLocation == null)
        {
            return false;
        }
        float _distanceFromPlayer = (_spawnLocation.location - playerLocation).magnitude;
        // The spawn must be more than 100 and less than 200 units away; firstSpawn removes only
        // the lower bound, and any spot within 6 units of another ground vehicle is rejected.
        if (_distanceFromPlayer > 100 || firstSpawn)
        {
            if (_distanceFromPlayer < 200 && !IsVehicleAtLocation(_spawnLocation.location)) {
                MilitaryVehicle _vehicle = null;
                bool _found = false;
                if (inactiveHostileVehicles.Count > 0)
                {
                    for (int x = 0; x < inactiveHostileVehicles.Count && !_found; x++)
                    {
                        if (inactiveHostileVehicles[x].minThreatValue <= GameData.threatLevel && inactiveHostileVehicles[x].maxThreatValue > GameData.threatLevel)
                        {
                            _vehicle = inactiveHostileVehicles[x];
                            _vehicle.transform.parent = transform;
                            inactiveHostileVehicles.RemoveAt(x);
                            _found = true;
                        }
                    }
                }
                // With no pooled match, a random prefab whose threat range fits is instantiated;
                // if none fits, nothing spawns and the caller leaves its timer at or below 0.
                if (!_found)
                {
                    List<GameObject> _prefabHolders = new List<GameObject>();
                    for (int x = 0; x < hostilePrefabs.Length; x++)
                    {
                        if (hostilePrefabs[x].minThreatValue <= GameData.threatLevel && hostilePrefabs[x].maxThreatValue > GameData.threatLevel)
                        {
                            _prefabHolders.Add(hostilePrefabs[x].gameObject);
                        }
                    }

                    if (_prefabHolders.Count == 0)
                    {
                        return false;
                    }

                    GameObject _newVehcile = Instantiate(_prefabHolders[Random.Range(0, _prefabHolders.Count)].gameObject);
                    _vehicle = _newVehcile.GetComponent<MilitaryVehicle>();
                    _vehicle.transform.parent = transform;
                }
                // Order: place, initialise with the spawn spot and tiles, then enable.
                _vehicle.transform.position = _spawnLocation.location;
                _vehicle.SetStartValues(_spawnLocation, _tileToSpawnOn, tiles, playerLocation);
                _vehicle.MyEnable();
                activeHostileVehicles.Add(_vehicle);
                activeHostileCount++;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same selection as SpawnHostileVehicle but without the low-threat relaxation,
    /// filling activeGhostVehicles while counting against activeHostileCount.
    /// </summary>
    private bool SpawnGhost(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, Transform playerTransform, bool firstSpawn = false, bool ignorePlayerTransform = false)
    {
        List<Tile> _holdingTiles = new List<Tile>();
        if (tiles.Count == 1)
        {
            _holdingTiles.Add(tiles[0]);
        }
        else
        {
            for (int x = 0; x < tiles.Count; x++)
            {
                if (!tiles[x].location.Equals(playerTileLocation) && (ignorePlayerTransform || tiles[x].IsInFrontOfPlayer(playerTransform)))
                {
                    _holdingTiles.Add(tiles[x]);
                }
            }
        }

        if (_holdingTiles.Count == 0)
        {
            return false;
        }

        Tile _tileToSpawnOn = _holdingTiles[Random.Range(0, _holdingTiles.Count)];
        RoadInfo _spawnLocation = _tileToSpawnOn.GetVechileSpawnSpot(playerLocation, 200);
        if (_spawnLocation == null)
        {
            return false;
        }
        float _distanceFromPlayer = (_spawnLocation.location - playerLocation).magnitude;
        if (_distanceFromPlayer > 100 || firstSpawn)
        {
            if (_distanceFromPlayer < 200 && !IsVehicleAtLocation(_spawnLocation.location))
            {
                MilitaryVehicle _vehicle = null;
                bool _found = false;
                if (inactiveGhostVehicles.Count > 0)
                {
                    for (int x = 0; x < inactiveGhostVehicles.Count && !_found; x++)
                    {
                        if (inactiveGhostVehicles[x].minThreatValue <= GameData.threatLevel && inactiveGhostVehicles[x].maxThreatValue > GameData.threatLevel)
                        {
                            _vehicle = inactiveGhostVehicles[x];
                            _vehicle.transform.parent = transform;
                            inactiveGhostVehicles.RemoveAt(x);
                            _found = true;
                        }
                    }
                }
                if (!_found)
                {
                    // The fallback picks any ghost prefab at random, with no threat-range filter,
                    // unlike the hostile path.
                    GameObject _newVehcile = Instantiate(ghostPrefabs[Random.Range(0, ghostPrefabs.Length)].gameObject);
                    _vehicle = _newVehcile.GetComponent<MilitaryVehicle>();
                    _vehicle.transform.parent = transform;
                }
                _vehicle.transform.position = _spawnLocation.location;
                _vehicle.SetStartValues(_spawnLocation, _tileToSpawnOn, tiles, playerLocation);
                _vehicle.MyEnable();
                activeGhostVehicles.Add(_vehicle);
                activeHostileCount++;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Civilians use a tighter band, over 100 and under 145 units, and firstSpawn both lifts the
    /// lower bound and allows the player's own tile.
    /// </summary>
    private void SpawnNonHostileVehicle(List<Tile> tiles, TileLocation playerTileLocation, Vector3 playerLocation, bool firstSpawn = false)
    {
        List<Tile> _holdingTiles = new List<Tile>();
        for (int x = 0; x < tiles.Count; x++)
        {
            if (!tiles[x].location.Equals(playerTileLocation) || firstSpawn)
            {
                _holdingTiles.Add(tiles[x]);
            }
        }

        if (_holdingTiles.Count == 0)
        {
            return;
        }

        Tile _tileToSpawnOn = _holdingTiles[Random.Range(0, _holdingTiles.Count)];
        RoadInfo _spawnLocation = _tileToSpawnOn.GetVechileSpawnSpot(playerLocation, 150);
        if (_spawnLocation == null)
        {
            return;
        }
        float _distanceFromPlayer = (_spawnLocation.location - playerLocation).magnitude;
        if (_distanceFromPlayer > 100 || firstSpawn)
        {
            if (_distanceFromPlayer < 145 && !IsVehicleAtLocation(_spawnLocation.location)) {
                Vehicle _vehicle = null;
                // Takes the first pooled civilian with no filter; only an empty pool leads to an
                // instantiate.
                if (inactiveNonHostileVehicles.Count > 0)
                {
                    _vehicle = inactiveNonHostileVehicles[0];
                    _vehicle.transform.parent = transform;
                    inactiveNonHostileVehicles.RemoveAt(0);
                }
                else
                {
                    GameObject _newVehcile = Instantiate(nonHostilePrefabs[Random.Range(0, nonHostilePrefabs.Length)]);
                    _vehicle = _newVehcile.GetComponent<Vehicle>();
                    _vehicle.transform.parent = transform;
                }
                // Spawned civilians are counted only here, matching the decrements in MyUpdate and
                // RemoveNonHostileCars.
                _vehicle.transform.position = _spawnLocation.location;
                _vehicle.SetStartValues(_spawnLocation, _tileToSpawnOn, tiles, playerLocation);
                _vehicle.MyEnable();
                activeNonHostileVehicles.Add(_vehicle);
                activeNonHostileCount++;
            }
        }
    }

    /// <summary>
    /// True when the point is within 6 units of any active civilian, hostile or ghost; helicopters
    /// are not considered.
    /// </summary>
    private bool IsVehicleAtLocation(Vector3 location)
    {
        for(int x = 0;x < activeNonHostileVehicles.Count;x++)
        {
            if((location - activeNonHostileVehicles[x].transform.position).magnitude < 6)
            {
                return true;
            }
        }

        for (int x = 0; x < activeHostileVehicles.Count; x++)
        {
            if ((location - activeHostileVehicles[x].transform.position).magnitude < 6)
            {
                return true;
            }
        }

        for (int x = 0; x < activeGhostVehicles.Count; x++)
        {
            if ((location - activeGhostVehicles[x].transform.position).magnitude < 6)
            {
                return true;
            }
        }

        return false;
    }
}

/*
 * Pools effect and pickup objects (explosions, hit particles, missiles, falling-building debris,
 * rubble, fountains, coins and pumpkins) so callers can reuse them instead of creating new ones
 * each time. Each kind has an active list and a spent list. A Get method moves an object from
 * spent to active, or instantiates one when spent is empty. MyUpdate, the recycle methods and
 * ClearAllFX deactivate objects and move them back to spent. The owner must call MyUpdate every
 * frame with the player position, because it also advances missiles and falling debris. A one-shot
 * camera shake coroutine also lives here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FXManager : MonoBehaviour
{
	/// <summary>
	/// In each pair, the active list holds objects in use that MyUpdate checks, and the spent list
	/// holds deactivated objects waiting to be handed out again.
	/// </summary>
	List<FXControl> activeCarExplosions = new List<FXControl>();
	List<FXControl> spentCarExplosions = new List<FXControl>();
	List<FXControl> activeAttackParticles = new List<FXControl>();
	List<FXControl> spentAttackParticles = new List<FXControl>();	
	List<FXControl> activeMissileExplosions = new List<FXControl>();	
	List<FXControl> spentMissileExplosions = new List<FXControl>();

	/// <summary>
	/// Start never fills this pool, so the first missiles always come from the instantiate branch
	/// of GetMissile.
	/// </summary>
	List<Missile> activeMissiles = new List<Missile>();	
	List<Missile> spentMissiles = new List<Missile>();

	List<FallingBuildingParticle> activeFallingBuildings = new List<FallingBuildingParticle>();	
	List<FallingBuildingParticle> spentFallingBuildings = new List<FallingBuildingParticle>();

	List<FXControl> activeBigExplosions = new List<FXControl>();	
	List<FXControl> spentBigExplosions = new List<FXControl>();

	List<GameObject> activeRubble = new List<GameObject>();	
	List<GameObject> spentRubble = new List<GameObject>();

	List<GameObject> activeFountains = new List<GameObject>();	
	List<GameObject> spentFountains = new List<GameObject>();

	List<Coin> activeMoney = new List<Coin>();	
	List<Coin> spentMoney = new List<Coin>();

	/// <summary>
	/// Start does not pre-fill the pumpkin pool either; GetPumpkin creates pumpkins on demand.
	/// </summary>
	List<Pumpkin> activePumpkin = new List<Pumpkin>();	
	List<Pumpkin> spentPumpkin = new List<Pumpkin>();
	public GameObject carExplosionPrefab;
	public GameObject attackParticlesPrefab;
	public GameObject missileExplosionPrefab;
	public GameObject missilePrefab;
	public GameObject fallingBuildingPrefab;
	public GameObject bigExplosionPrefab;
	public GameObject[] rubblePrefab;
	public GameObject fountainPrefab;
	public GameObject moneyPrefab;
	public GameObject pumpkinPrefab;

	/// <summary>
	/// Stays null until this component's Start runs, so any code that reads Instance before then
	/// gets null.
	/// </summary>
	static FXManager m_Instance;
	public static FXManager Instance	
	{	
		get {	return m_Instance;	}
	}

	/// <summary>
	/// Set for the whole run of Shake so ShakeCamera cannot start a second, overlapping shake.
	/// </summary>
	bool shaking = false;
	public Camera gameCamera;
	// Use this for initialization
	void Start ()
	{
		// The pools below are created deactivated and parented under this manager so they stay out
		// of the scene until a Get call.
		m_Instance = this;

		// set up initial pools of particles

		// car explosion
		for(int i=0; i<5; i++){
			GameObject go = Instantiate(carExplosionPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			// FXControl is added at runtime to explosion and particle prefabs, while the falling
			// building and money prefabs must already carry their own component, which
			// GetComponent fetches.
			FXControl fx = go.AddComponent<FXControl>();
			spentCarExplosions.Add(fx);
		}

		// attack particles
		for(int i=0; i<5; i++){
			GameObject go = Instantiate(attackParticlesPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			FXControl fx = go.AddComponent<FXControl>();			
			spentAttackParticles.Add(fx);
		}

		// missile explosion
		for(int i=0; i<5; i++){
			GameObject go = Instantiate(missileExplosionPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			FXControl fx = go.AddComponent<FXControl>();			
			spentMissileExplosions.Add(fx);
		}

		// falling building
		for(int i=0; i<2; i++){
			GameObject go = Instantiate(fallingBuildingPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			FallingBuildingParticle fx = go.GetComponent<FallingBuildingParticle>();			
			spentFallingBuildings.Add(fx);
		}

		// money
		for(int i=0; i<20; i++){
			GameObject go = Instantiate(moneyPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			Coin fx = go.GetComponent<Coin>();			
			spentMoney.Add(fx);
		}

		// big explosion
		for(int i=0; i<2; i++){
			GameObject go = Instantiate(bigExplosionPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			FXControl fx = go.AddComponent<FXControl>();
			spentBigExplosions.Add(fx);
		}

		// rubble		
		for(int j=0; j<rubblePrefab.Length; j++){
			for(int i=0; i<10; i++){
				GameObject go = Instantiate(rubblePrefab[j]);
				go.SetActive(false);
				go.transform.parent = transform;	
				spentRubble.Add(go);
			}
		}

		// fountain
		for(int i=0; i<5; i++){
			GameObject go = Instantiate(fountainPrefab);
			go.SetActive(false);
			go.transform.parent = transform;
			spentFountains.Add(go);
		}
	}

	/// <summary>
	/// Returns every active object to its spent list. Each loop runs backwards and the list is
	/// cleared afterwards.
	/// </summary>
	public void ClearAllFX()
	{
		for(int i=activeMissileExplosions.Count-1; i >= 0; i--){				
			activeMissileExplosions[i].gameObject.SetActive(false);
			spentMissileExplosions.Add(activeMissileExplosions[i]);
		}
		activeMissileExplosions.Clear();

		for(int i=activeMoney.Count-1; i >= 0; i--){				
			activeMoney[i].gameObject.SetActive(false);
			spentMoney.Add(activeMoney[i]);
		}
		activeMoney.Clear();

		for(int i=activeAttackParticles.Count-1; i >= 0; i--){				
			activeAttackParticles[i].gameObject.SetActive(false);
			spentAttackParticles.Add(activeAttackParticles[i]);
		}
		activeAttackParticles.Clear();

		for(int i=activeCarExplosions.Count-1; i >= 0; i--){				
			activeCarExplosions[i].gameObject.SetActive(false);
			spentCarExplosions.Add(activeCarExplosions[i]);
		}
		activeCarExplosions.Clear();

	    for(int i=activeFountains.Count-1; i >= 0; i--){                
            activeFountains[i].gameObject.SetActive(false);
            spentFountains.Add(activeFountains[i]);
        }
        activeFountains.Clear();

        // Missiles are not deactivated. Each one spawns a missile explosion at its position and is
        // stopped, and it joins the spent list with its GameObject still active. Because missile
        // explosions were cleared above, these new explosions stay active.
        for(int i=activeMissiles.Count-1; i >= 0; i--){             
        	GameObject go = GetMissileExplosion();
        	go.transform.position = activeMissiles[i].transform.position;
            activeMissiles[i].Stop();
            spentMissiles.Add(activeMissiles[i]);
        }
        activeMissiles.Clear();

        for(int i=activeFallingBuildings.Count-1; i >= 0; i--){             
            activeFallingBuildings[i].gameObject.SetActive(false);
            spentFallingBuildings.Add(activeFallingBuildings[i]);
        }
        activeFallingBuildings.Clear();

       
        for(int i=activeBigExplosions.Count-1; i >= 0; i--){                
            activeBigExplosions[i].gameObject.SetActive(false);
            spentBigExplosions.Add(activeBigExplosions[i]);
        }
        activeBigExplosions.Clear();

       	for(int i=activeRubble.Count-1; i >= 0; i--){                
            activeRubble[i].gameObject.SetActive(false);
            spentRubble.Add(activeRubble[i]);
        }
        activeRubble.Clear();

        for(int i=activePumpkin.Count-1; i >= 0; i--){
            activePumpkin[i].gameObject.SetActive(false);
            spentPumpkin.Add(activePumpkin[i]);
        }
        activePumpkin.Clear();
	}

	/// <summary>
	/// Per-frame pass over the active lists. Every loop walks backwards so RemoveAt(i) never shifts
	/// an element that is still to be visited.
	/// </summary>
	public void MyUpdate(Vector3 playerLocation)
	{
        for(int i=activeMissileExplosions.Count-1; i >= 0; i--){                
            if(activeMissileExplosions[i].IsFinished()){
                activeMissileExplosions[i].gameObject.SetActive(false);
                spentMissileExplosions.Add(activeMissileExplosions[i]);
                activeMissileExplosions.RemoveAt(i);
            }
        }

        for(int i=activeMoney.Count-1; i >= 0; i--){                
            // Because of the short-circuit, IsCollected runs only while Collected is false.
            // Collected is set to true so a coin recycled here is not handled again before
            // GetMoney resets it.
            if(activeMoney[i].Collected || activeMoney[i].IsCollected(playerLocation)){
                activeMoney[i].gameObject.SetActive(false);
                spentMoney.Add(activeMoney[i]);
                activeMoney[i].Collected = true;
                activeMoney.RemoveAt(i);
            }
        }

        for(int i=activePumpkin.Count-1; i >= 0; i--){                
            // Pumpkin.IsCollected also spins the pumpkin and awards score, so it runs once per
            // frame for each uncollected active pumpkin.
            if(activePumpkin[i].Collected || activePumpkin[i].IsCollected(playerLocation)){
                activePumpkin[i].gameObject.SetActive(false);
                spentPumpkin.Add(activePumpkin[i]);
                activePumpkin[i].Collected = true;
                activePumpkin.RemoveAt(i);
            }
        }
		
        for(int i=activeFountains.Count-1; i >= 0; i--){                
            // Fountains are returned once they are more than 100 units from the player, measured
            // in full 3D, height included.
            if((activeFountains[i].transform.position - playerLocation).magnitude > 100){
                activeFountains[i].gameObject.SetActive(false);
                spentFountains.Add(activeFountains[i]);
                activeFountains.RemoveAt(i);
            }
        }

		for(int i=activeAttackParticles.Count-1; i >= 0; i--){				
			if(activeAttackParticles[i].IsFinished()){
				activeAttackParticles[i].gameObject.SetActive(false);
				spentAttackParticles.Add(activeAttackParticles[i]);
				activeAttackParticles.RemoveAt(i);
			}
		}

		for(int i=activeCarExplosions.Count-1; i >= 0; i--){				
			if(activeCarExplosions[i].IsFinished()){
				activeCarExplosions[i].gameObject.SetActive(false);
				spentCarExplosions.Add(activeCarExplosions[i]);
				activeCarExplosions.RemoveAt(i);
			}
		}

        // Missiles are moved first and then tested. An explosion spawned here joins the active
        // list after that list was checked this frame, so its first finish check comes on the next
        // frame.
        for(int i=activeMissiles.Count-1; i >= 0; i--){		
        	activeMissiles[i].MyUpdate();        	
        	if(activeMissiles[i].IsFinished()){
            	GameObject go = GetMissileExplosion();
            	go.transform.position = activeMissiles[i].transform.position;
            	// Keeps the explosion at or above height 1: a missile ending at y 0.4 explodes at
            	// y 1.
            	if(go.transform.position.y <= 1)
            		go.transform.position = new Vector3(go.transform.position.x, 1, go.transform.position.z);
                activeMissiles[i].Stop();
                spentMissiles.Add(activeMissiles[i]);
                activeMissiles.RemoveAt(i);
            }
        }


        for(int i=activeFallingBuildings.Count-1; i >= 0; i--){             
            // Falling debris is advanced here rather than by its own update.
            activeFallingBuildings[i].MyUpdate();
            if(activeFallingBuildings[i].IsFinished()){
                activeFallingBuildings[i].gameObject.SetActive(false);
                spentFallingBuildings.Add(activeFallingBuildings[i]);
                activeFallingBuildings.RemoveAt(i);
            }
        }       

        for(int i=activeBigExplosions.Count-1; i >= 0; i--){                
            if(activeBigExplosions[i].IsFinished()){
                activeBigExplosions[i].gameObject.SetActive(false);
                spentBigExplosions.Add(activeBigExplosions[i]);
                activeBigExplosions.RemoveAt(i);
            }
        }
	}

	/// <summary>
	/// The Contains check keeps a coin out of the spent list twice, for example when MyUpdate
	/// already recycled it. Removing a coin that is not active does nothing.
	/// </summary>
	public void RecycleCoin(Coin coin)
	{
		coin.gameObject.SetActive(false);
		if (!spentMoney.Contains(coin)) spentMoney.Add(coin);
		activeMoney.Remove(coin);	
	}

	/// <summary>
	/// Reused coins are picked at a random index. Collected is reset so MyUpdate does not recycle
	/// the coin at once. A freshly instantiated coin is not deactivated, so it keeps the prefab's
	/// active state.
	/// </summary>
	public Coin GetMoney()
	{
		if(spentMoney.Count > 0){
			int index = Random.Range(0, spentMoney.Count);
			Coin coin = spentMoney[index];
			coin.gameObject.SetActive(true);
			spentMoney.RemoveAt(index);
			coin.Collected = false;
			activeMoney.Add(coin);
			return coin;
		}
		else{
			GameObject go = Instantiate(moneyPrefab);			
			go.transform.parent = transform;
			Coin coin = go.GetComponent<Coin>();
			coin.Collected = false;
			activeMoney.Add(coin);			
			return coin;
		}		
	}

	/// <summary>
	/// Same scheme as GetMoney: random reuse, Collected reset, and a new instance when the pool is
	/// empty.
	/// </summary>
	public Pumpkin GetPumpkin()
	{
		if(spentPumpkin.Count > 0){
			int index = Random.Range(0, spentPumpkin.Count);
			Pumpkin pumpkin = spentPumpkin[index];
			pumpkin.gameObject.SetActive(true);
			spentPumpkin.RemoveAt(index);
			pumpkin.Collected = false;
			activePumpkin.Add(pumpkin);
			return pumpkin;
		}
		else{
			GameObject go = Instantiate(pumpkinPrefab);			
			go.transform.parent = transform;
			Pumpkin pumpkin = go.GetComponent<Pumpkin>();
			pumpkin.Collected = false;
			activePumpkin.Add(pumpkin);			
			return pumpkin;
		}		
	}

	public void RecyclePumpkin(Pumpkin pumpkin)
	{
		pumpkin.gameObject.SetActive(false);
		spentPumpkin.Add(pumpkin);
		activePumpkin.Remove(pumpkin);	
	}


	/// <summary>
	/// Callers hand a rubble piece back here. The piece is deactivated and moved to the spent list.
	/// </summary>
	public void ClearRubble(GameObject rubble)
	{
		rubble.gameObject.SetActive(false);
		spentRubble.Add(rubble);	
		activeRubble.Remove(rubble);	
	}

	/// <summary>
	/// A random index mixes the prefab types on reuse. When the pool is empty, a random prefab from
	/// rubblePrefab is instantiated.
	/// </summary>
	public GameObject GetRubble()
	{
		if(spentRubble.Count > 0){
			int index = Random.Range(0, spentRubble.Count);
			GameObject rubble = spentRubble[index];
			rubble.gameObject.SetActive(true);
			spentRubble.RemoveAt(index);
			activeRubble.Add(rubble);
			return rubble.gameObject;
		}
		else{
			GameObject go = Instantiate(rubblePrefab[Random.Range(0, rubblePrefab.Length)]);			
			go.transform.parent = transform;
			activeRubble.Add(go);			
			return go;
		}		
	}

	/// <summary>
	/// The caller positions the returned fountain. MyUpdate recycles it once the player is more
	/// than 100 units away.
	/// </summary>
	public GameObject GetFountain()
	{
		if(spentFountains.Count > 0){
			int index = Random.Range(0, spentFountains.Count);
			GameObject fountain = spentFountains[index];
			fountain.gameObject.SetActive(true);
			spentFountains.RemoveAt(index);
			activeFountains.Add(fountain);
			return fountain.gameObject;
		}
		else{
			GameObject go = Instantiate(fountainPrefab);			
			go.transform.parent = transform;
			activeFountains.Add(go);			
			return go;
		}		
	}

	/// <summary>
	/// Takes the first spent particle. The sound component's enabled flag is set before
	/// SetActive(true), so the flag is already in place when the object becomes active.
	/// </summary>
	public GameObject GetAttackParticle(bool withSound = true)
	{
		if(spentAttackParticles.Count > 0){
			FXControl particle = spentAttackParticles[0];
			particle.GetComponent<RandomAudioClipOnAwake>().enabled = withSound;
			particle.gameObject.SetActive(true);
			spentAttackParticles.RemoveAt(0);
			activeAttackParticles.Add(particle);
			return particle.gameObject;
		}
		else{
			GameObject go = Instantiate(attackParticlesPrefab);			
			go.GetComponent<RandomAudioClipOnAwake>().enabled = withSound;			
			go.transform.parent = transform;
			FXControl particle = go.AddComponent<FXControl>();
			activeAttackParticles.Add(particle);
			return particle.gameObject;
		}
	}

	/// <summary>
	/// Same as GetAttackParticle, but it toggles AudioClipOnAwake. In the new-instance branch the
	/// flag is set after the object already exists in its prefab state.
	/// </summary>
	public GameObject GetCarExplosion(bool withSound = true)
	{
		if(spentCarExplosions.Count > 0){
			FXControl particle = spentCarExplosions[0];
			particle.gameObject.GetComponent<AudioClipOnAwake>().enabled = withSound;
			particle.gameObject.SetActive(true);
			spentCarExplosions.RemoveAt(0);
			activeCarExplosions.Add(particle);
			return particle.gameObject;
		}
		else{
			GameObject go = Instantiate(carExplosionPrefab);
			go.transform.parent = transform;
			FXControl particle = go.AddComponent<FXControl>();
			go.gameObject.GetComponent<AudioClipOnAwake>().enabled = withSound;
			activeCarExplosions.Add(particle);
			return particle.gameObject;
		}
	}

	/// <summary>
	/// Used by callers and by the missile paths in MyUpdate and ClearAllFX; the caller sets the
	/// position.
	/// </summary>
	public GameObject GetMissileExplosion()
	{
		if(spentMissileExplosions.Count > 0){
			FXControl particle = spentMissileExplosions[0];
			particle.gameObject.SetActive(true);
			spentMissileExplosions.RemoveAt(0);
			activeMissileExplosions.Add(particle);
			return particle.gameObject;
		}
		else{
			GameObject go = Instantiate(missileExplosionPrefab);
			go.transform.parent = transform;
			FXControl particle = go.AddComponent<FXControl>();
			activeMissileExplosions.Add(particle);
			return particle.gameObject;
		}
	}

	/// <summary>
	/// Reset sets the flight progress back to zero on reused missiles. The missile sound plays in
	/// both branches. The caller must call SetTarget before the next MyUpdate, because that sets
	/// the path and flight time.
	/// </summary>
	public Missile GetMissile()
	{
		if(spentMissiles.Count > 0){
			Missile missile = spentMissiles[0];
			missile.gameObject.SetActive(true);
			missile.Reset();
			spentMissiles.RemoveAt(0);
			activeMissiles.Add(missile);
			AudioManager.Instance.PlaySound(AudioManager.Instance.missileSound, false, 1);
			return missile;
		}
		else{
			GameObject go = Instantiate(missilePrefab);
			go.transform.parent = transform;
			Missile missile = go.AddComponent<Missile>();
			activeMissiles.Add(missile);
			AudioManager.Instance.PlaySound(AudioManager.Instance.missileSound, false, 1);
			return missile;
		}
	}
	/// <summary>
	/// A pooled particle is moved to active before it is activated. A new instance keeps its
	/// prefab's active state.
	/// </summary>
	public FallingBuildingParticle GetFallingBuildingParticles()
	{
		if(spentFallingBuildings.Count > 0){
			FallingBuildingParticle particle = spentFallingBuildings[0];
			spentFallingBuildings.RemoveAt(0);
			activeFallingBuildings.Add(particle);
			particle.gameObject.SetActive(true);			
			return particle;
		}
		else{
			GameObject go = Instantiate(fallingBuildingPrefab);
			go.transform.parent = transform;
			FallingBuildingParticle particle = go.GetComponent<FallingBuildingParticle>();
			activeFallingBuildings.Add(particle);			
			return particle;
		}
	}

	/// <summary>
	/// Same as the other explosion getters. MyUpdate returns it once its IsFinished reports true.
	/// </summary>
	public GameObject GetBigExplosion()
	{
		if(spentBigExplosions.Count > 0){
			FXControl particle = spentBigExplosions[0];
			particle.gameObject.SetActive(true);
			spentBigExplosions.RemoveAt(0);
			activeBigExplosions.Add(particle);
			return particle.gameObject;
		}
		else{
			GameObject go = Instantiate(bigExplosionPrefab);
			
			go.transform.parent = transform;
			FXControl particle = go.AddComponent<FXControl>();
			activeBigExplosions.Add(particle);
			return particle.gameObject;
		}
	}

	/// <summary>
	/// Calls made while a shake is running are ignored, not queued.
	/// </summary>
	public void ShakeCamera()
	{        

		if(!shaking){
			StartCoroutine(Shake());
		}
	}

	/// <summary>
	/// Shakes the camera for 1.5 seconds, with random offsets of up to ±3 on local x and z. Height
	/// stays fixed.
	/// </summary>
	IEnumerator Shake() {
        shaking = true;
        float elapsed = 0.0f;
 
        float duration = 1.5f;
        float magnitude = 3f;
 
        Vector3 originalCamPos = gameCamera.transform.localPosition;
       
        while (elapsed < duration) {            
            elapsed += Time.deltaTime;          
 
            float percentComplete = elapsed / duration;         
            // The damper stays at full strength for the first 75% and then falls linearly to zero.
            // At 50% it is 1; at 87.5% it is 1−(3.5−3)=0.5; at 100% it is 0.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
 
            var x = originalCamPos.x + ((Random.value * 2.0f - 1.0f) * (magnitude * damper));
            var z = originalCamPos.z + ((Random.value * 2.0f - 1.0f) * (magnitude * damper));
 
            
            gameCamera.transform.localPosition = new Vector3(x, originalCamPos.y, z);
           
            yield return new WaitForEndOfFrame();
        }
        // Puts the camera back exactly where it started, so the random offsets leave no lasting
        // drift.
        gameCamera.transform.localPosition = originalCamPos;
     	shaking = false;
    }
}

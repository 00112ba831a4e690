/// <summary>
/// A destructible scene prop. Attack starts the FallDown coroutine once, and Reset clears the
/// falling flag so it can run again. FallDown picks a destruction effect by destroyType: squash
/// flat, hide and spawn a fountain, explode and chain to nearby vehicles, buildings and props, get
/// pulled into a beam object, or sink and wobble before hiding. Only attacks from the player add
/// score and threat to GameData. Start records the local position and scale that Reset restores,
/// along with the collider and layer. GetJson writes the prop's name and local transform for
/// TilePrefab's export.
/// </summary>
public class PropPiece : UnityEngine.MonoBehaviour
{
    public enum DestroyType
    {
        FLATTEN,
        BUILDING,
        EXPLODES,
        FOUNTAIN,
        ABDUCT
    }

    public float health = 100f;

    public PropPiece.DestroyType destroyType;

    public bool collidable;

    public float fallDuration = 5f;

    /// <summary>
    /// Added to GameData.threatLevel, and score to GameData.score, only when the attack comes from
    /// the player.
    /// </summary>
    public float threatValue = 0.1f;

    public int score = 100;

    public bool destructable = true;

    /// <summary>
    /// Added to GameData.rampageValue only when an ABDUCT prop is attacked with a beam target.
    /// </summary>
    public int rampageValue = 50000;

    /// <summary>
    /// Set by FallDown and cleared only by Reset; while it is true, Attack does nothing.
    /// </summary>
    private bool falling;

    private UnityEngine.Vector3 startPosition;

    private UnityEngine.Vector3 startScale;

    public UnityEngine.BoxCollider boxCollider;

    public UnityEngine.AudioClip destroySound;

    public bool IsCow;

    public string name;

			/// <summary>
			/// Captures the authored local position and scale that Reset restores after the prop
			/// has been squished, sunk or moved.
			/// </summary>
			private void Start()
	{
		this.startPosition = base.transform.localPosition;
		this.startScale = base.transform.localScale;
	}

	/// <summary>
	/// This is a non-player attack, so no score or threat is added; with no beam target, an ABDUCT
	/// prop is squished instead of abducted.
	/// </summary>
	public void AttackWithMissile()
	{
		this.Attack(false, null);
	}

	/// <summary>
	/// Returns true only when a new fall starts. StartCoroutine runs FallDown up to its first yield
	/// before returning, so falling is already true by then and a second call in the same frame
	/// returns false.
	/// </summary>
	public bool Attack(bool fromPlayer = true, UnityEngine.GameObject beamTo = null)
	{
		if (!this.falling)
		{
			base.StartCoroutine(this.FallDown(fromPlayer, beamTo));
			return true;
		}
		return false;
	}

	private System.Collections.IEnumerator FallDown(bool fromPlayer, UnityEngine.GameObject beamTo)
	{
		if (this.boxCollider != null)
		{
			this.boxCollider.enabled = false;
		}
		base.gameObject.layer = GameLayers.DESTROYED_PROPS_LAYER;
		if (fromPlayer)
		{
			GameData.score += this.score;
			GameData.threatLevel += this.threatValue;
		}
		this.falling = true;
		if (this.destroyType == PropPiece.DestroyType.FLATTEN)
		{
			AudioManager.Instance.PlaySound(this.destroySound, false, 1f);
			base.StartCoroutine(this.Squish());
		}
		else if (this.destroyType == PropPiece.DestroyType.FOUNTAIN)
		{
			base.gameObject.SetActive(false);
			if (SaveData.HighQuality)
			{
				UnityEngine.GameObject fountain = FXManager.Instance.GetFountain();
				fountain.transform.position = base.transform.position;
			}
		}
		else if (this.destroyType == PropPiece.DestroyType.EXPLODES)
		{
			UnityEngine.GameObject bigExplosion = FXManager.Instance.GetBigExplosion();
			bigExplosion.transform.position = base.transform.position;
			// Hiding this object before DestroyNearbyItems keeps the sphere queries from returning
			// its own collider, because inactive objects are ignored by physics queries.
			base.gameObject.SetActive(false);
			this.DestroyNearbyItems();
			FXManager.Instance.ShakeCamera();
		}
		else if (this.destroyType == PropPiece.DestroyType.ABDUCT)
		{
			if (beamTo == null)
			{
				base.StartCoroutine(this.Squish());
			}
			else
			{
				GameData.rampageValue += this.rampageValue;
				base.StartCoroutine(this.Abduct(beamTo));
			}
		}
		else
		{
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			// Sinks by the collider height plus 0.5 in local space; a collider 4 units tall moves
			// the prop down 4.5 over fallDuration seconds.
			hashtable.Add("y", -(base.gameObject.GetComponent<UnityEngine.BoxCollider>().size.y + 0.5f));
			hashtable.Add("time", this.fallDuration);
			hashtable.Add("isLocal", true);
			iTween.MoveBy(base.gameObject, hashtable);
			float time = 0f;
			while (time < 5f)
			{
				time += UnityEngine.Time.deltaTime;
				// Wobbles around Y by sin(time*50) degrees each frame, at most one degree, for
				// five seconds of frame time before the prop is hidden.
				base.transform.Rotate(new UnityEngine.Vector3(0f, UnityEngine.Mathf.Sin(time * 50f), 0f));
				yield return new UnityEngine.WaitForEndOfFrame();
			}
			base.gameObject.SetActive(false);
		}
	}

	private System.Collections.IEnumerator Abduct(UnityEngine.GameObject beamTo)
	{
		AudioManager.Instance.PlaySound(AudioManager.Instance.cowSound, false, 1f);
		yield return new UnityEngine.WaitForEndOfFrame();
		// Assigning parent keeps the world position, so the tween below pulls the prop from where
		// it stood to the beam object's origin over four seconds.
		base.transform.parent = beamTo.transform;
		System.Collections.Hashtable args = new System.Collections.Hashtable();
		args.Add("x", 0);
		args.Add("y", 0);
		args.Add("z", 0);
		args.Add("time", 4f);
		args.Add("isLocal", true);
		iTween.MoveTo(base.gameObject, args);
		// Counted as soon as the tween starts, not when the prop arrives.
		GameData.cowScore++;
	}

	private System.Collections.IEnumerator Squish()
	{
		float time = 0f;
		while (time < 1f)
		{
			// Time grows at five times frame time, so the squash takes about 0.2 s; at 60 fps each
			// frame adds about 0.083.
			time += UnityEngine.Time.deltaTime * 5f;
			// The Y scale is set absolutely to 1 - time, not relative to startScale.
			base.gameObject.transform.localScale = new UnityEngine.Vector3(base.transform.localScale.x, 1f - time, base.transform.localScale.z);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		// The last loop step leaves y at zero or below; pinning it to 0.003 leaves a thin,
		// positive sliver.
		base.gameObject.transform.localScale = new UnityEngine.Vector3(base.transform.localScale.x, 0.003f, base.transform.localScale.z);
	}

	public void BlowUp(UnityEngine.Vector3 position)
	{
		float magnitude = (position - base.transform.position).magnitude;
		base.StartCoroutine(this.BlowUp(position, magnitude));
	}

	private System.Collections.IEnumerator BlowUp(UnityEngine.Vector3 position, float distance)
	{
		// The delay grows with distance from the blast at 0.01 s per unit, so a prop 60 units away
		// falls 0.6 s later and chains ripple outward; the attack that follows counts as the
		// player's.
		yield return new UnityEngine.WaitForSeconds(distance / 100f);
		this.Attack(true, null);
	}

	private void DestroyNearbyItems()
	{
		// Each of the three 60-unit sweeps uses its own mask. Building hits are resolved on the
		// collider's parent transform, while vehicle and prop hits are resolved on the hit object
		// itself.
		UnityEngine.Collider[] hits = UnityEngine.Physics.OverlapSphere(base.transform.position, 60f, GameLayers.VehicleCollisionMask);
		for (int i = 0; i < hits.Length; i++)
		{
			Vehicle vehicle = hits[i].gameObject.GetComponent<Vehicle>();
			vehicle.BlowUp(base.transform.position);
		}
		hits = UnityEngine.Physics.OverlapSphere(base.transform.position, 60f, GameLayers.BuildingCollisionMask);
		for (int j = 0; j < hits.Length; j++)
		{
			BuildingPiece building = hits[j].transform.parent.GetComponent<BuildingPiece>();
			building.BlowUp(base.transform.position);
		}
		hits = UnityEngine.Physics.OverlapSphere(base.transform.position, 60f, GameLayers.PropCollisionMask);
		for (int k = 0; k < hits.Length; k++)
		{
			PropPiece prop = hits[k].GetComponent<PropPiece>();
			prop.BlowUp(base.transform.position);
		}
	}

	public void DisableCollider()
	{
		if (this.boxCollider != null)
		{
			this.boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Makes the prop attackable again and returns it to its Start state. When choosing the layer,
	/// collidable takes precedence over destructable.
	/// </summary>
	public void Reset()
	{
		if (this.boxCollider != null)
		{
			this.boxCollider.enabled = true;
		}
		base.gameObject.SetActive(true);
		this.falling = false;
		base.transform.localPosition = this.startPosition;
		base.transform.localScale = this.startScale;
		if (this.collidable)
		{
			base.gameObject.layer = GameLayers.COLLIDABLE_PROP_LAYER;
		}
		else if (this.destructable)
		{
			base.gameObject.layer = GameLayers.PROPS_LAYER;
		}
		else
		{
			base.gameObject.layer = GameLayers.NON_DESTRUCTABLE_PROPS_LAYER;
		}
	}

	public object GetJson()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("{");
		// Uses the name field rather than the GameObject's name. Positions, Euler angles in
		// degrees and scales are all written as local values.
		REUtility.JSONParsing.AppendKeyValueJSONPair("Name", this.name, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("X", base.transform.localPosition.x, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("Y", base.transform.localPosition.y, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("Z", base.transform.localPosition.z, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("RX", base.transform.localEulerAngles.x, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("RY", base.transform.localEulerAngles.y, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("RZ", base.transform.localEulerAngles.z, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("SX", base.transform.localScale.x, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("SY", base.transform.localScale.y, stringBuilder);
		stringBuilder.Append(",");
		REUtility.JSONParsing.AppendKeyValueJSONPair("SZ", base.transform.localScale.z, stringBuilder);
		stringBuilder.Append("}");
		return stringBuilder.ToString();
	}
}

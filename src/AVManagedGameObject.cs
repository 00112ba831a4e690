/*
 * Wraps a GameObject with its Transform, which is read once in the constructor. It also carries a
 * settable prefab reference and an in-scene flag that this class stores but never reads itself.
 */
using UnityEngine;

public class AVManagedGameObject {

	#region private non static member variables
	private GameObject m_CachedGameObject			= null;
	private Transform m_CachedTransform				= null;
	private GameObject m_PrefabObjectReference		= null;
	private bool m_ActiveInScene					= false;
	#endregion

	public AVManagedGameObject(GameObject gObj) {
		if(m_CachedGameObject == null) {
			m_CachedGameObject = gObj;
		}
		if(m_CachedTransform == null) {
			m_CachedTransform = m_CachedGameObject.transform;
		}
	}

	public GameObject prefab {
		get { return m_PrefabObjectReference; }
		set { m_PrefabObjectReference = value; }
	}
	public bool activeInScene {
		get { return m_ActiveInScene; }
		set { m_ActiveInScene = value; }
	}

	public GameObject gameObject {
		get { return m_CachedGameObject; }
	}
	
	public Transform transform {
		get { return m_CachedTransform; }
	}

	/// <summary>
	/// Reads and writes the wrapped object's own name, so renaming here renames the GameObject.
	/// </summary>
	public string name {
		get { return m_CachedGameObject.name; }
		set { m_CachedGameObject.name = value; }
	}
}

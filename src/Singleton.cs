/*
 * Hands out one shared component of type T: the first access finds it in the scene or creates it
 * on a new GameObject, and later accesses reuse the cached static.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static readonly object padlock = new object();

	protected static T instance;

	public static T Instance
	{
		get
		{
			lock (padlock)
			{
				// Unity's overloaded null check also treats a destroyed instance as null, so it is
				// looked up again.
				if (instance == null)
				{
					instance = (T)FindObjectOfType(typeof(T));
					if (instance == null)
					{
						Debug.LogWarning("An instance of " + typeof(T) + " was needed in the scene, but there is none, so one was created");
						GameObject gameObject = new GameObject();
						instance = gameObject.AddComponent<T>();
					}
				}
			}
			return instance;
		}
	}
}

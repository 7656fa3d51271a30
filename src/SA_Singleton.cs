/*
 * Gives each MonoBehaviour subtype T one shared instance: Instance returns the stored one, finds
 * one in the scene or creates a GameObject named after the type, and returns null once the
 * application quits. OnDestroy clears the reference.
 */
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	
	private static T _instance;

	private static bool applicationIsQuitting = false;
	
	[System.ObsoleteAttribute("instance is deprectaed, plase use Instance instaed")]
	public static T instance {
		get {
			return Instance;
		}
	} 
	
	
	
	public static T Instance {
		get {

			// Only OnApplicationQuit sets this flag, so an instance destroyed while the app runs is
			// looked up or made again below.
			if (applicationIsQuitting) {
				return null;
			}  

			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					_instance =  new GameObject().AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			} 
			return _instance;
		}
	}

	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}

	/// <summary>
	/// Checks only the stored field, so it reports true before the first Instance read even when a
	/// T exists in the scene.
	/// </summary>
	public static bool IsDestroyed {
		get {
			if(_instance == null) {
				return true;
			} else {
				return false;
			}
		}
	}




	protected virtual void OnDestroy() {
		_instance = null;
	}

	protected virtual void OnApplicationQuit() {
		_instance = null;
		applicationIsQuitting = true;
	}
	
}

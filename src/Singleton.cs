using UnityEngine;

/// <summary>
/// Instance finds the one object of type T in the scene the first time it is asked for, and again
/// after that object is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T myInstance;

	public static T Instance {
		get {
			if (myInstance == null) {
				myInstance = (T)FindObjectOfType (typeof(T));
			}
			return myInstance;
		}
	}
}

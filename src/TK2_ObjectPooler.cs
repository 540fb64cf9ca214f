using UnityEngine;

/// <summary>
/// Scene singleton for pooled objects: a pooled object goes back to refPosition when it is put away.
/// </summary>
public class TK2_ObjectPooler : MonoBehaviour {

	private static TK2_ObjectPooler _instance;

	public static TK2_ObjectPooler Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(TK2_ObjectPooler)) as TK2_ObjectPooler;
			}
			return _instance;
		}
	}

	public Vector3 refPosition;
}

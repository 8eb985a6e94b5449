using UnityEngine;

/// <summary>
/// Instance is the one T in the scene, made on a new GameObject when there is none; it is kept across
/// level loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<T> ();
				if (!_instance)
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				DontDestroyOnLoad (_instance.gameObject);
			}
			return _instance;
		}
	}
}

using UnityEngine;

/// <summary>
/// The loading screen, kept across level loads: activating it loads LevelName. It then hides itself, or with
/// DontHideAutomat stays up until the player taps the screen.
/// </summary>
public class LoadingScript : MonoBehaviour
{
	public static LoadingScript Instance;
	public static string LevelName;

	[HideInInspector]
	public bool DontHideAutomat;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void OnEnable ()
	{
		Application.LoadLevel (LevelName);
	}

	void Update ()
	{
		if (!DontHideAutomat || Input.GetMouseButtonDown (0))
			gameObject.SetActive (false);
	}
}

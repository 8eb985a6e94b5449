using UnityEngine;

/// <summary>
/// The player's car: the buttons set torqueInput and steerDelta, and each frame turns them into CarControl
/// input.
/// </summary>
public class PlayerCar : MonoBehaviour
{
	public static PlayerCar Instance;
	// How hard each bullet hit lowers the thief's life.
	public static float armor = 1;

	public Animator gunAnimator;
	public Transform insideCamera;

	[HideInInspector]
	public CarControl carControl;
	[HideInInspector]
	public TorqueInput torqueInput = TorqueInput.Stop;
	[HideInInspector]
	public float steerDelta;

	void Awake ()
	{
		Instance = this;
		carControl = GetComponent<CarControl> ();
	}

	void Start ()
	{
		SetSoundVolume ();
	}

	void Update ()
	{
		if (GameTools.paused)
			return;

		carControl.vertical = torqueInput == TorqueInput.Gas ? 1 : torqueInput == TorqueInput.Brake ? -1 : 0;
		// Control 0 is tilt, 1 touch: the steer buttons move the wheel by steerDelta a second.
		if (GameData.Control == 0)
			carControl.horizontal = Input.acceleration.x;
		else
			carControl.horizontal = Mathf.Clamp (carControl.horizontal + steerDelta * Time.deltaTime, -1, 1);
	}

	/// <summary>
	/// Stands the car upright where it is, stopped.
	/// </summary>
	public void Reset ()
	{
		transform.rotation = Quaternion.Euler (0, transform.eulerAngles.y, 0);
		torqueInput = TorqueInput.Stop;
		carControl.vertical = 0;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
	}

	public void SetSoundVolume ()
	{
		foreach (var source in new[] { GetComponent<AudioSource> (), gunAnimator.GetComponent<AudioSource> () })
		{
			if (source)
				source.volume = GameData.Sounds;
		}
	}
}

using UnityEngine;

/// <summary>
/// The race camera: while enabled it follows its target from behind and above, looking the target's way.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public static SmoothFollow Instance;

	public Transform target;
	public float distance = 10;
	public float height = 5;

	void Awake ()
	{
		Instance = this;
	}

	void LateUpdate ()
	{
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.rotation = target.rotation;
	}
}

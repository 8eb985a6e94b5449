using UnityEngine;

/// <summary>
/// Drives a car from horizontal (steering) and vertical (throttle), each clamped to -1..1.
/// </summary>
public class CarControl : MonoBehaviour
{
	public float topSpeed = 20;
	// Degrees a second at full steering.
	public float turnRate = 60;

	[HideInInspector]
	public float horizontal;
	[HideInInspector]
	public float vertical;

	private Rigidbody _rigidbody;

	void Awake ()
	{
		_rigidbody = GetComponent<Rigidbody> ();
	}

	void FixedUpdate ()
	{
		var speed = Mathf.Clamp (vertical, -1, 1) * topSpeed;
		_rigidbody.velocity = speed * transform.forward;
		// The car turns only while it moves.
		if (speed != 0)
			transform.rotation = Quaternion.AngleAxis (Mathf.Clamp (horizontal, -1, 1) * turnRate * Time.deltaTime, transform.up) * transform.rotation;
	}
}

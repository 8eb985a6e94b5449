/*
 * Drives an AI car by throttling forward on each physics step and steering away from obstacles
 * found by three raycasts: one straight ahead and two angled from offset corners. The results are
 * written into CarControl's vertical and horizontal inputs. After the car has spent more than a
 * second in total below speed 2, it reverses for about a second. Bullet triggers raise a hit count
 * that drains the life bar through GamePlayButtons, and once the computed life reaches zero,
 * RaceManager ends the race.
 */
using System.Collections;
using UnityEngine;

public class AiCar : MonoBehaviour
{
	public GameObject explosionPrefab;
	public float maxBulletCount;
	public GameObject fire;
	public LayerMask layer;
	public Transform rayTransform;
	public float sensorLength;

	public float cornerRayOrigin;
	public float angle;
	public float avoidSenstivity;

	private bool _left;
	private bool _right;
	private bool _front;
	private float _avoidSteer;
	private float _leftDistance;
	private float _rightDistance;
	private float _frontDistance;
	[HideInInspector]
	public CarControl carControl;
	[HideInInspector]
	private Rigidbody carRigidbody;
	private float _stuckTimer;
	private float _reverseTimer;
	private bool _reversing;
	private int _collidedBulletsCount;

	/// <summary>
	/// Set in Awake, so when there are several AiCar objects, the last one to wake is the one held
	/// here.
	/// </summary>
	public static AiCar Instance;
	private void Awake()
	{
		Instance = this;
		carControl = GetComponent<CarControl>();
		carRigidbody = GetComponent<Rigidbody>();
	}

	private void Start()
	{
		GameTools.Log("MaxBulletCount: " + maxBulletCount);
	}

	/// <summary>
	/// Pausing zeroes the throttle and skips steering, so horizontal keeps its last value. The
	/// throttle is set before GoBackIfStucked runs, so a change to the reversing flag takes effect
	/// on the next step.
	/// </summary>
	private void FixedUpdate()
	{
		if (GameTools.paused)
		{
			carControl.vertical = 0;
			return;
		}

		carControl.vertical = (_reversing) ? -1: 1;

		var hit = new RaycastHit();

		GoBackIfStucked();
		
		Ai(hit);

	}

	/// <summary>
	/// Slow time is summed only while not reversing, and it is not cleared when speed recovers, so
	/// short slow spells add up. Once the sum passes 1 s, the car reverses until a separate timer
	/// passes 1 s.
	/// </summary>
	private void GoBackIfStucked()
	{
		if (carRigidbody.velocity.magnitude < 2 && !_reversing)
		{
			_stuckTimer += Time.deltaTime;
		}
		if (_stuckTimer > 1f)
		{
			_reversing = true;
			_stuckTimer = 0;
		}
		if (_reversing)
		{
			_reverseTimer += Time.deltaTime;
			if (_reverseTimer > 1f)
			{
				_reversing = false;
				_reverseTimer = 0;
			}
		}
	}

	/// <summary>
	/// Flags and distances are reset every step, with 100 standing for no hit. Steering strength is
	/// sensorLength / distance * avoidSenstivity, so it grows as the obstacle gets closer: with
	/// sensorLength 10 and a hit at 2.5, the steer is 4 * avoidSenstivity. Negative values turn
	/// away from a right-side hit, and positive values turn away from a left-side one.
	/// </summary>
	private void Ai(RaycastHit hit)
	{
		_left = false;
		_right = false;
		_front = false;

		_leftDistance = 100;
		_rightDistance = 100;
		_frontDistance = 100;
		
		_avoidSteer = 0;
		// front ray
		var position = rayTransform.position;
		if (Physics.Raycast(position, transform.forward, out hit, sensorLength, layer.value))
		{
			GameTools.DrawLine(position, hit.point, Color.red);
			_front = true;
			_frontDistance = hit.distance;
		}
		// right ray
		position += cornerRayOrigin * transform.right;
		// The right ray starts cornerRayOrigin to the right of rayTransform and is turned by angle
		// degrees about the car's up axis.
		if (Physics.Raycast(position, Quaternion.AngleAxis(angle, transform.up) * transform.forward, out hit, sensorLength, layer.value))
		{
			GameTools.DrawLine(position, hit.point, Color.red);
			_right = true;
			_rightDistance = hit.distance;
		}
		// Moves the origin from the right corner across to the left corner, mirroring the right
		// ray.
		position -= cornerRayOrigin * transform.right * 2;
		// left ray
		if (Physics.Raycast(position, Quaternion.AngleAxis(-angle, transform.up) * transform.forward, out hit, sensorLength, layer.value))
		{
			GameTools.DrawLine(position, hit.point, Color.red);
			_left = true;
			_leftDistance = hit.distance;
		}

		if (_front || _left || _right)
		{
			// When both corners are blocked, the car turns away from the nearer hit. On a tie,
			// perpendicular rays from rayTransform choose the side, and if neither is blocked the
			// steer is negative.
			if (_left && _right && _left)
			{
				if (_rightDistance < _leftDistance)
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
				else if (_leftDistance < _rightDistance)
				{
					_avoidSteer = (sensorLength / _leftDistance) * avoidSenstivity;
				}
				else if (Physics.Raycast(rayTransform.position, transform.right, sensorLength, layer.value))
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
				else if (Physics.Raycast(rayTransform.position, -transform.right, sensorLength, layer.value))
				{
					_avoidSteer = (sensorLength / _rightDistance) * avoidSenstivity;
				}
				else
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
			}
			else if (_left && _right)
			{
				if (_rightDistance < _leftDistance)
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
				else if (_leftDistance < _rightDistance)
				{
					_avoidSteer = (sensorLength / _leftDistance) * avoidSenstivity;
				}
				else if (Physics.Raycast(rayTransform.position, transform.right, sensorLength, layer.value))
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
				else if (Physics.Raycast(rayTransform.position, -transform.right, sensorLength, layer.value))
				{
					_avoidSteer = (sensorLength / _rightDistance) * avoidSenstivity;
				}
				else
				{
					_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
				}
			}
			else if (_left)
			{
				_avoidSteer = (sensorLength / _leftDistance) * avoidSenstivity;
			}
			else if (_right)
			{
				_avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
			}
			else if (_front)
			{
				// Only the front ray hit, so a fixed avoidSenstivity is used. Sideways rays pick
				// the direction, which is negative when the right side is blocked or when neither
				// side is.
				if (Physics.Raycast(rayTransform.position, transform.right, sensorLength, layer.value))
				{
					_avoidSteer = -avoidSenstivity;
				}
				else if (Physics.Raycast(rayTransform.position, -transform.right, sensorLength, layer.value))
				{
					_avoidSteer = avoidSenstivity;
				}
				else
				{
					_avoidSteer = -avoidSenstivity;
				}
			}
		}
		carControl.horizontal = _avoidSteer;
	}


	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Bullet"))
		{
			Instantiate(explosionPrefab, col.transform.position, Quaternion.identity);
			_collidedBulletsCount++;
			// Remaining life as a fraction: with armor 1 and maxBulletCount 20, the fifth hit
			// gives 1 - 5/20 = 0.75. Because maxBulletCount is a float, the ratio is not
			// truncated.
			var damage = 1 - PlayerCar.armor*(_collidedBulletsCount / maxBulletCount);
			GamePlayButtons.Instance.FillLife(damage);
			if (damage <= 0)
				RaceManager.Instance.EndRace(true);
			// Deactivating rather than destroying the bullet lets a pool that scans for inactive
			// bullets reuse it.
			col.gameObject.SetActive(false);
		}
	}

	private IEnumerator Rotate(float angle)
	{
		float t = Time.deltaTime*3;
		var rotation = Quaternion.Euler(transform.eulerAngles + Vector3.up * angle);
		while (t <= 1f)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, t);
			t += Time.deltaTime*3;
			yield return null;
		}
	}
}

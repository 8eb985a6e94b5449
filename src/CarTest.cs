/*
 * A test car driven by the Horizontal and Vertical input axes. It auto-fires from a pool the same
 * way BulletPool does, but also gives each bullet a Rigidbody velocity.
 */
using UnityEngine;
using System.Collections.Generic;
public class CarTest : MonoBehaviour {
	
	public Animator gunAnimator;
	public Transform bulletPos;
	public GameObject bulletPrefab;
	public float bulletCount;
	private List<GameObject> _bullets;
	private CarControl carControl;

	void Awake()
	{
		carControl = GetComponent<CarControl>();
	}
	
	void Start()
	{
		CreatePool();
		InvokeRepeating("Shot", 1, 0.1f);
		Invoke("ShotAnimation", 1);
	}
	
	void Update () {
		carControl.horizontal = Input.GetAxis("Horizontal");
		carControl.vertical = Input.GetAxis("Vertical");
	}
	private void Shot()
	{
		for (var i = 0; i < _bullets.Count; i++)
		{
			if (!_bullets[i].activeInHierarchy)
			{
				_bullets[i].transform.localPosition = Vector3.zero;
				_bullets[i].transform.localRotation = Quaternion.identity;
				_bullets[i].SetActive(true);
				// Bullet speed is the car's current speed plus 50 along the car's forward
				// direction: at 20 units/s the bullet leaves at 70, so it outruns the car.
				_bullets[i].GetComponent<Rigidbody>().velocity = (GetComponent<Rigidbody>().velocity.magnitude + 50) * transform.TransformDirection(Vector3.forward);
				break;
			}
		}
	}
	
	private void CreatePool()
	{
		_bullets = new List<GameObject>();
		// bulletCount is a float, so a fractional count rounds up: 3.5 gives four bullets.
		for (var i = 0; i < bulletCount; i++)
		{
			var temp = (GameObject)Instantiate(bulletPrefab);
			temp.SetActive(false);
			temp.transform.parent = bulletPos;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localRotation = Quaternion.identity;
			_bullets.Add(temp);
		}
	}

	private void ShotAnimation()
	{
		gunAnimator.SetTrigger("Shot");
	}
}

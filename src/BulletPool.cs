/*
 * Creates bulletCount inactive bullets under bulletPos in advance. Starting 1 s after Start, it
 * activates one at the muzzle every 0.1 s and fires the gun animation trigger once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
	public GameObject bulletPrefab;
	public Transform bulletPos;
	public int bulletCount;
	private List<GameObject> pool;
	private Animator _animator;
	void Start()
	{
		_animator = GetComponent<Animator>();
		CreatePool();
		InvokeRepeating("Shot", 1, 0.1f);
		Invoke("ShotAnimation", 1);
	}
	private void Shot()
	{
		// Takes the first inactive bullet; if all of them are active, nothing fires on this tick.
		for (var i = 0; i < pool.Count; i++)
		{
			if (!pool[i].activeInHierarchy)
			{
				pool[i].transform.localPosition = Vector3.zero;
				pool[i].transform.localRotation = Quaternion.identity;
				pool[i].SetActive(true);
				break;
			}
		}
	}

	private void CreatePool()
	{
		pool = new List<GameObject>();
		for (var i = 0; i < bulletCount; i++)
		{
			var temp = (GameObject)Instantiate(bulletPrefab);
			temp.SetActive(false);
			// Parenting to bulletPos keeps the zeroed local pose at the muzzle.
			temp.transform.parent = bulletPos;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localRotation = Quaternion.identity;
			pool.Add(temp);
		}
	}

	private void ShotAnimation()
	{
		_animator.SetTrigger("Shot");
	}
}

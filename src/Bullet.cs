/*
 * Flies forward at speed per second and deactivates itself 2 s after each enable, and the timer is
 * cancelled on disable.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public float speed;

	void OnEnable()
	{
		Invoke("Destroy", 2);
	}
	void Update () {
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	private void Destroy()
	{
		gameObject.SetActive(false);
	}
	
	void OnDisable()
	{
		CancelInvoke("Destroy");
	}
}

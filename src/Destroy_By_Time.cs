/*
 * Destroys its GameObject lifeTime seconds after Start.
 */
using UnityEngine;

public class Destroy_By_Time : MonoBehaviour {
	public float lifeTime;
	void Start () 
	{
		Destroy(gameObject, lifeTime);
	}

}

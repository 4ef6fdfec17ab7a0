/*
 * Adds 15 seconds to the match clock when the player touches it, then removes itself.
 */
using UnityEngine;

public class TimePowerup : MonoBehaviour {


	void OnTriggerEnter (Collider other) 
	{
		if(other.transform.tag == "Player")
		{
			GameManager.Instance().AddTime();
			Destroy(this.gameObject);
		}
	}
}

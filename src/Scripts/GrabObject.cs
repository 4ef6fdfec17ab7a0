/*
 * When something tagged Player hits this shape, the shape joins it: the count rises, and the shape
 * is parented to the hit transform and retagged Player. Its Gravity is switched off and its
 * Rigidbody removed, so it rides along.
 */
using UnityEngine;

public class GrabObject : MonoBehaviour {

	private Rigidbody rigidBody;

	void Awake(){
		rigidBody = GetComponent<Rigidbody> ();
	}

	void OnCollisionEnter(Collision collision){
		if (collision.transform.tag == "Player") {
			collision.transform.GetComponent<Player>().numberOfObjects += 1;
			this.transform.parent = collision.transform;
			if(GetComponent<Gravity>() != null)
				GetComponent<Gravity>().enabled = false;

			AudioController.Instance().PlaySound(AudioController.SoundNames.ConnectShape);

			this.transform.tag = "Player";

			Destroy(this.GetComponent<Rigidbody>());
		}
	}
}

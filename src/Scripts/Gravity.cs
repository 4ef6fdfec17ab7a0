using UnityEngine;

public class Gravity : MonoBehaviour {
	private Rigidbody rigidBody;
	[HideInInspector]
	public Planet rigidBodyPlanet;

	// Use this for initialization
	void Start () {
		rigidBody = GetComponent<Rigidbody> ();

		if (rigidBodyPlanet == null)
		    rigidBodyPlanet = GetComponentInParent<Planet> ();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dir = (rigidBodyPlanet.transform.position - transform.position).normalized;
		// Constant pull toward the planet centre, scaled by frame time since it runs in Update.
		rigidBody.AddForce (dir* 203.84f* Time.deltaTime);
	}
}

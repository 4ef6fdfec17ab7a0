/*
 * Keeps the camera behind the player on the side away from the current planet, facing the planet's
 * centre, copying a scale each frame and backing farther off as the player collects objects.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public Camera mainCamera;
	public Player player;
	public Transform targetFollow;
	public Transform scaleTransform;
	public float followSpeed = 4.0f;
	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		Vector3 downDirection = (player.currentPlanet.transform.position - transform.position).normalized;

		// Integer division adds one unit per three objects: 1 object gives 2, 12 give 6, and the
		// cap of 18 is reached at 48.
		float addOnFollow = Mathf.Clamp(2 + player.numberOfObjects/3,0,18);

		transform.position = Vector3.Lerp(transform.position, targetFollow.position + (-downDirection * addOnFollow), Time.deltaTime * 20.0f);
		transform.forward = downDirection;

		transform.localScale = scaleTransform.localScale;
	}
}

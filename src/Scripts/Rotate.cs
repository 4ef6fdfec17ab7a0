using UnityEngine;

public class Rotate : MonoBehaviour {

	public Vector3 rotateAxis;
	public float rotateAmount = 0;

	public bool useRandom = false;
	public Vector2 randomAmount;

	// Use this for initialization
	void Start () {
		if(useRandom)
			rotateAmount = Random.Range(randomAmount.x,randomAmount.y);
	}
	
	// Update is called once per frame
	void Update () {
		// rotateAmount is degrees per second, independent of frame rate.
		transform.Rotate (rotateAxis, rotateAmount* Time.deltaTime);
	}
}

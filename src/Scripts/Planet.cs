/*
 * Builds one randomly styled planet at Start: a colour, one active variant, a uniform scale of
 * planetWidth, scattered collectable shapes and sometimes a time powerup, all under a child
 * container. When the player enters its trigger mid-jump, it becomes the player's current planet.
 * Player and CameraFollow use that planet as the centre of gravity and view. A short timer keeps
 * the suck sound from repeating.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
	public Color planetColour = Color.white;
	public float planetWidth = 5.0f;

	public bool startPlanet;

	public MeshRenderer planetBase;
	public Color[] planetColours;
	public GameObject[] planetTypes;

	float lastSuckSound = 0.0f;
	// Use this for initialization
	void Start () {
		planetColour = planetColours[Random.Range(0,planetColours.Length)];
		planetBase.material.color = planetColour;


		planetTypes[Random.Range(0, planetTypes.Length)].SetActive(true);

		transform.localScale = new Vector3(planetWidth,planetWidth,planetWidth);

		GameObject planetContent = new GameObject("PlanetPeices");
		planetContent.transform.parent = transform;

		string[] placedShapes = { "GeoCube","GeoCylinder","GeoSphere","GeoTriangle","GeoTube"};

		// The float bound makes the shape count planetWidth rounded up, so a width of 12.5 spawns
		// 13 shapes.
		for(int i=0;i< planetWidth;i++)
		{
			GameObject newObject = (GameObject)Instantiate(Resources.Load(placedShapes[Random.Range(0,placedShapes.Length)]));
			// Each shape starts on a sphere of radius 0.4 times planetWidth around the centre.
			newObject.transform.position = transform.position + (Random.onUnitSphere * (planetWidth*0.4f));
			newObject.transform.parent = planetContent.transform; 

			// Pointing Gravity at this planet directly overrides its own parent lookup in Start.
			newObject.GetComponent<Gravity>().rigidBodyPlanet = this;
			float amountScale = Random.Range(1.0f,2.0f);
			newObject.transform.localScale = new Vector3(amountScale, amountScale, amountScale);
		}

		// The integer Range excludes 100, so values run 0 to 99 and the powerup appears 20% of the
		// time.
		int chanceOfTimePowerup = Random.Range(0,100);

		if(chanceOfTimePowerup >= 80)
		{
			GameObject newTimePowerup = (GameObject)Instantiate(Resources.Load("TimePowerup"));
			newTimePowerup.transform.position = transform.position + new Vector3(0, planetWidth / 2.75f ,0);
			newTimePowerup.transform.parent = planetContent.transform; 
			newTimePowerup.transform.localScale = new Vector3(planetWidth,planetWidth,planetWidth);
		}

		if(startPlanet)
		{
			// Only the start planet sets the background and fog, at 40% of its colour.
			Camera.main.backgroundColor = planetColour * 0.4f;
			RenderSettings.fogColor = planetColour * 0.4f;
			ActivatePlanet();
		}
	}

	void ActivatePlanet(){

		if(Player.Instance() != null)
			Player.Instance().currentPlanet = this;

		// The 0.1 second cooldown, counted down in Update, stops several quick trigger entries
		// from stacking the sound.
		if(lastSuckSound <= 0)
		{
			lastSuckSound = 0.1f;
			AudioController.Instance().PlaySound(AudioController.SoundNames.SuckSound);
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			// Only a jumping player is captured, so rolling against another planet's trigger does
			// not switch planets.
			if(other.GetComponentInParent<Player>().isJumping)
			{
				ActivatePlanet();
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(lastSuckSound > 0.0f)
		{
			lastSuckSound -= Time.deltaTime;
		}
	}
}

/*
 * Spawns a grid of planets in Awake, deletes any planet within 10 units of another, and marks one
 * random survivor as the start planet. It also hands that planet to the Player before Planet.Start
 * and Player.Start run.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetGeneration : MonoBehaviour {

	public int planetWidth = 5, planetHeight = 10;

	List<Planet> planets = new List<Planet> (); 

	void Awake(){

		float widthSeperation = 14;

		for (int i=0; i < planetWidth; i++) {

			for(int x=0; x < planetHeight; x++){

				// Spacing feeds forward: each planet's random width of 10 to 19 becomes the next
				// spacing after scaling by 1.4. A width of 15 gives a spacing of 21, so the next
				// planet sits at (i+1)*21, (x+1)*21.
				widthSeperation *= 1.4f;
				GameObject newGen = (GameObject)Instantiate(Resources.Load("Planet"));
				newGen.transform.position = new Vector3((i + 1)*(widthSeperation),i*10,(x + 1)*(widthSeperation));

				Planet newPlanet = newGen.GetComponent<Planet>();
				planets.Add(newPlanet);

				widthSeperation = Random.Range(10,20);
				newPlanet.planetWidth = widthSeperation;
			}

		}

		for (int v = 0; v < planets.Count; v++) {
			for (int x = 0; x < planets.Count; x++) {
				// Of each close pair, the one reached first by v is removed, so the other
				// survives.
				if(v != x && Vector3.Distance(planets[v].transform.position ,planets[x].transform.position) <= 10.0f)
				{
					Destroy(planets[v].gameObject);
					planets.RemoveAt(v);
					// Stepping v back re-checks the planet that shifted into the removed slot.
					v--;
					break;
				}
			}
		}

		int selectedPlanet = Random.Range (0, planets.Count);

		planets [selectedPlanet].startPlanet = true;

		// Player.Start reads currentPlanet to place the ball, so it must be set here.
		GameObject.FindObjectOfType<Player> ().currentPlanet = planets [selectedPlanet];
	}


}

using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(GenericButton))]
public class ButtonLoadScene : MonoBehaviour {
	public string sceneName;

	// Use this for initialization
	void Start () {
		GetComponent<GenericButton> ().releaseHandler += new ReleaseEventHandler (LoadScene);
	}
	
	void LoadScene(int buttonID){
		// sceneName must match a scene included in the build settings.
		SceneManager.LoadScene(sceneName);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Plays sound effects as one-shots on a single AudioSource; Awake stores the instance in a static
 * field that other scripts reach through Instance().
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public enum SoundNames{
		ButtonClick = 0,
		Jump = 1,
		SuckSound = 2,
		ConnectShape = 3
	}

	private static AudioController inst;
	public AudioSource audioSource;

	public AudioClip[] audioSounds;

	public static AudioController Instance(){
		return inst;
	}

	void Awake(){
		inst = this;
	}

	void Update () {

	}

	public void PlaySound(SoundNames soundID){
		// The enum value is used directly as the array index, so the clips in audioSounds must be
		// ordered to match SoundNames.
		audioSource.PlayOneShot(audioSounds[(int)soundID]);
	}
	
}

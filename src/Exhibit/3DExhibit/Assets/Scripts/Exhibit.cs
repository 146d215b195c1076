/*
 * Toggles the assigned clip between playing and paused for any object not named Exit Door.
 */
using UnityEngine;

public class Exhibit : MonoBehaviour
{
	public AudioClip song;
	public AudioSource audioSource;
	
	public void PlaySong()
	{
		if (transform.name != "Exit Door") {
			if (audioSource.isPlaying)
				audioSource.Pause ();
			else
				audioSource.Play ();
		}
	}

	void Start()
	{
		if (transform.name != "Exit Door") {
			audioSource.clip = song;
		}
	}

	void Update()
	{
		
	}
}

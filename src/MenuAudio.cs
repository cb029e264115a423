/*
 * Keeps one music player alive across scenes and picks its track by scene index after each load.
 */
using UnityEngine;

public class MenuAudio : MonoBehaviour
{
	public AudioClip[] audioclips;
	public static MenuAudio obje = null;

	void Awake()
	{
		if(obje == null)
		{
			obje = this;
			DontDestroyOnLoad(this);
		}
		else if(this != obje)
		{
			Destroy(gameObject);
		}
	}

	void OnLevelWasLoaded(int level)
	{
		// Scene 13 gets clip 3, other scenes from index 4 get clip 1 or 2 at random, and lower
		// ones switch back to clip 0.
		if (level >= 4)
		{
			if (level == 13)
			{
				audio.clip = audioclips[3];
			}
			else
			{
				audio.clip = audioclips[Random.Range(1, 3)];
			}
		}
		else	
		{
			if (audio.clip.name != "Menu")
			{
				audio.clip = audioclips[0];
			}
		}

		if (!audio.isPlaying)
		{
			audio.Play();
		}
	}
}

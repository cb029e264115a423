/*
 * Main menu that creates first-run save data, gates survival mode, and handles sound, exit and
 * scene choices. Buttons first play the closing tweens and set a flag; goShop then loads Story,
 * Shop or Survival depending on which flag is set.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public UISprite soundLock;
	public bool[] bools;
	public TweenHeight[] tHeights;
	public TweenWidth[] tWidths;
	public UIButton survivalButton;
	public int[] stats;

	void Start()
	{
		bools[1] = true;

		if (!ES2.Exists("Stats"))
		{
			// First-run stats, which Hero turns into max health 250 and gold 5.
			ES2.Save<int>(new int[] {1,1,1,1,5,2,0,1,1}, "Stats");
		}
		if (!ES2.Exists("Skills"))
		{
			ES2.Save<string>(new string[] {"f", "1", "2", "0", "0", "0"}, "Skills");
		}

		stats = ES2.LoadArray<int>("Stats"); 

		// Survival unlocks only once stats[6] reaches 9.
		if(stats[6] < 9)
		{
			survivalButton.isEnabled = false;
		}

		// stats[8] stores the sound setting, where 0 means muted.
		if (stats[8] == 0)
		{
			AudioListener.volume = 0;
			NGUITools.SetActive(soundLock.gameObject, true);
		}
	}

	public void playTween()
	{
		bools[2] = true;
		for (int i = 0; i < 4; i++)
		{
			tHeights[i].delay = i * 0.2f;
			tWidths[i].delay = i * 0.2f;
			tHeights[i].PlayReverse();
			tWidths[i].PlayReverse();
		}
	}

	public void goShop()
	{
		if (bools[2])
		{
			// On the first visit stats[6] becomes 1, which unlocks the first boss in LevelSelect,
			// and the Story scene is shown once.
			if (stats[6] == 0)
			{
				stats[6] = 1;
				ES2.Save<int>(stats, "Stats");
				Application.LoadLevel("Story");
			}
			else
			{
				Application.LoadLevel("Shop");
			}
		}
		if (bools[3])
		{
			// Index 9 is stored as the selected level; LevelSelect caps it back to 8.
			stats[7] = 9;
			ES2.Save<int>(stats, "Stats");
			Application.LoadLevel("Survival");
		}
	}

	public void Rate()
	{
		Application.OpenURL("market://details?id=com.zenbezo.impossiblehd");
	}

	public void More()
	{
		Application.OpenURL("market://search?q=Zenbezo+Games");
	}

	public void goSurvival()
	{
		bools[3] = true;
		for (int i = 0; i < 4; i++)
		{
			tHeights[i].delay = i * 0.2f;
			tWidths[i].delay = i * 0.2f;
			tHeights[i].PlayReverse();
			tWidths[i].PlayReverse();
		}
	}

	void Update()
	{
		// bools[1] blocks repeat toggles while the key is held, until setPressable is called;
		// bools[0] tracks whether the exit panel is open.
		if (Input.GetKey(KeyCode.Escape) && bools[1])
		{
			if (bools[0])
			{
				closeExit();
			}
			else
			{
				OpenExit();
			}
			bools[0] = !bools[0];
			bools[1] = false;
		}
	}

	public void OpenExit()
	{
		tHeights[4].PlayForward();
		tWidths[4].PlayForward();
	}

	public void closeExit()
	{
		tHeights[4].PlayReverse();
		tWidths[4].PlayReverse();
	}

	public void setPressable()
	{
		bools[1] = true;
	}

	public void exit()
	{
		Application.Quit();
	}

	public void changeSound()
	{
		if (AudioListener.volume == 0)
		{
			AudioListener.volume = 1;
			NGUITools.SetActive(soundLock.gameObject, false);
			stats[8] = 1;
		}
		else
		{
			AudioListener.volume = 0;
			NGUITools.SetActive(soundLock.gameObject, true);
			stats[8] = 0;
		}
		ES2.Save<int>(stats, "Stats");
	}
}

/*
 * Lets the player browse eight bosses, showing each boss's name and two numbers, and start the
 * chosen level. bossMiddle holds the current boss, starts from saved stats[7] capped at 8, and is
 * moved by the arrow handlers; each handler hides all ten sprites before setMiddle redraws.
 * Starting or leaving takes two steps: playTween or goBack sets a flag and reverses the panel
 * tweens, and goGame or goBackAction then changes scene only if that flag is set.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
	bool tweensFinishedForward;
	public bool tweensFinishedBack;
	public int bossMiddle;
	public TweenHeight[] tweensHeight;
	public TweenWidth[] tweensWidth;
	public UISprite[] bosses;
	public UIButton[] arrows;
	public UILabel[] labels;
	public int[] stats;

	void Start()
	{
		stats = ES2.LoadArray<int>("Stats"); 
		bossMiddle = stats[7];
		// stats[7] is 9 after survival mode, which is beyond the eight entries.
		if (bossMiddle > 8)
		{
			bossMiddle = 8;
		}
		setMiddle();
	}

	public void goRight()
	{
		bossMiddle++;
		falseAll();
		setMiddle();
	}

	public void goLeft()
	{
		bossMiddle--;
		falseAll();
		setMiddle();
	}

	void Update()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			goBack();
		}
	}

	public void setMiddle()
	{
		// Disabling the arrows at 1 and 8 keeps goLeft and goRight inside the range the switch
		// covers.
		if (bossMiddle == 1)
		{
			arrows[0].isEnabled = false;
		}
		else
		{
			arrows[0].isEnabled = true;
		}

		if (bossMiddle == 8)
		{
			arrows[1].isEnabled = false;
		}
		else
		{
			arrows[1].isEnabled = true;
		}

		switch (bossMiddle)
		{
			case 1: 
				labels[0].text = "IRON MANTISS";
				labels[1].text = "350";
				labels[2].text = "21-29";
				break;

			case 2: 
				labels[0].text = "CROOK BACK";
				labels[1].text = "700";
				labels[2].text = "38-52";
				break;

			case 3: 
				labels[0].text = "CHIMERA";
				labels[1].text = "2500";
				labels[2].text = "43-57";
				break;

			case 4: 
				labels[0].text = "SATELLITE";
				labels[1].text = "5500";
				labels[2].text = "51-69";
				break;

			case 5: 
				labels[0].text = "OPHIDIAN";
				labels[1].text = "12000";
				labels[2].text = "55-75";
				break;

			case 6: 
				labels[0].text = "BLOOD GUARD";
				labels[1].text = "15000";
				labels[2].text = "64-86";
				break;

			case 7: 
				labels[0].text = "COLOSSUS";
				labels[1].text = "20000";
				labels[2].text = "71-98";
				break;

			case 8: 
				labels[0].text = "MOLOCH";
				labels[1].text = "35000";
				labels[2].text = "94-126";
				break;

		}

		// stats[6] is the highest unlocked boss. An unlocked boss shows its own sprite, one below
		// stats[6] also shows sprite 0, and a locked one shows sprite 9 instead.
		if (stats[6] >= bossMiddle)
		{
			NGUITools.SetActive(bosses[bossMiddle].gameObject, true);
			if (stats[6] > bossMiddle)
			{
				NGUITools.SetActive(bosses[0].gameObject, true);
			}
		}
		else
		{
			NGUITools.SetActive(bosses[9].gameObject, true);
		}
	}

	public void falseAll()
	{
		for (int i = 0; i < 10; i++)
		{
			NGUITools.SetActive(bosses[i].gameObject, false);
		}
	}

	public void goGame()
	{
		if (tweensFinishedForward)
		{
			// The scene name is built from the index, for example Level3, and the choice is saved
			// in stats[7].
			Application.LoadLevel("Level" + bossMiddle);
			stats[7] = bossMiddle;
			ES2.Save<int>(stats, "Stats");
		}
	}

	public void goBackAction()
	{
		if (tweensFinishedBack)
		{
			Application.LoadLevel("Shop");
		}
	}

	public void goBack()
	{
		tweensFinishedBack = true;
		tweensWidth[0].PlayReverse();
		tweensHeight[0].PlayReverse();
		tweensHeight[1].PlayReverse();
		tweensWidth[1].PlayReverse();
	}

	public void playTween()
	{
		// Locked bosses cannot be started.
		if (bossMiddle <= stats[6])
		{
			tweensFinishedForward = true;
			arrows[0].isEnabled = false;
			arrows[1].isEnabled = false;
			tweensWidth[0].delay = 0.2f;
			tweensHeight[0].delay = 0.2f;
			tweensWidth[0].PlayReverse();
			tweensHeight[0].PlayReverse();
			tweensHeight[1].delay = 0.4f;
			tweensWidth[1].delay = 0.4f;
			tweensHeight[1].PlayReverse();
			tweensWidth[1].PlayReverse();
		}
	}

}

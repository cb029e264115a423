/*
 * Runs the player side of a boss fight. Awake loads the saved "Stats" and "Skills" arrays through
 * ES2 and derives the working values in ints, and Start fills the five skill slots. Update does
 * one of two things: after death it counts down to the result scene; otherwise it ticks skill
 * cooldowns and turns animation progress into hits through damageToBoss, which passes the damage
 * to the Boss. A skill press goes from skillButton to playSkill, which fires an animator trigger
 * whose matching state Update then watches. changeHealth and collectCoin keep health and gold
 * current, and the pause panel leads to either goShop or gameContinue.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
	public UISlider healthSlider;
	public AudioClip[] sounds;
	public TweenPosition[] tPos;
	public TweenHeight[] tHeights;
	public TweenWidth[] tWidths;
	public UILabel[] Labels;
	public TweenPosition[] platforms;
	/// <summary>
	/// Persisted array shared with the other scenes under the "Stats" key; index 4 mirrors the gold
	/// shown here and index 7 scales health pickups.
	/// </summary>
	public int[] stats;
	string[] skills;
	/// <summary>
	/// Working values: 0 damage multiplier, 1 max health, 2 crit chance in percent, 3 chance in
	/// percent to spawn effects[3] or effects[4], 4 gold, 5 current health, 6 damage dealt this
	/// fight, 7 coins collected this fight.
	/// </summary>
	public int[] ints;
	/// <summary>
	/// Flags: 0 hero dead, 1-5 cooldown running for slots 0-4, 6 end-of-fight tweens already
	/// played, 7 paused, 8 shop chosen, 9 continue chosen.
	/// </summary>
	public bool[] bools;
	public UIButton[] buttons;
	public UISprite[] sprites;
	/// <summary>
	/// Seconds for slots 0-4 come from setCooldown; index 5 is the countdown after death before the
	/// result scene loads, and this class never sets it.
	/// </summary>
	public float[] cooldowntimes;
	public GameObject[] effects;
	public Animator heroAnimator;
	public Boss bossScript;
	public Variables variableScript;

	void Awake()
	{
		stats = ES2.LoadArray<int>("Stats"); 
		skills = ES2.LoadArray<string>("Skills");
		// With the first-run stats from MainMenu (1,1,1,1,5,...) this gives multiplier 1, max
		// health 250, crit 14%, spawn chance 9% and gold 5.
		ints[0] = stats[0];
		ints[1] = stats[1] * 50 + 200;
		ints[2] = stats[2] * 4 + 10;
		ints[3] = stats[3] * 4 + 5;
		ints[4] = stats[4];

		// Health starts full.
		ints[5] = ints[1];
		
		Labels[0].text = ints[5] + " / " + ints[1];
		Labels[1].text = "$" + ints[4];

	}

	void Start ()
	{
		playTweens(true);

		// skills[0] is skipped, and entries 1-5 map to slots 0-4; "0" marks an empty slot whose
		// button stays disabled and whose cooldown sprite is hidden.
		for (int i = 0; i < 5; i++)
		{
			if (skills[i + 1] == "0")
			{
				buttons[i].isEnabled = false;
				NGUITools.SetActive(sprites[i].gameObject, false);
			}
			else
			{
				// Setting the cooldown flag makes Update drain the slot's fill and enable the
				// button only once the fill reaches 0.
				bools[i + 1] = true;
				buttons[i].normalSprite = skills[i + 1];
				cooldowntimes[i] = setCooldown(skills[i + 1]);
			}
		}
	}

	void Update ()
	{
		// bools[7] stops a held key from entering the pause again on each frame; only gameContinue
		// clears it.
		if (Input.GetKey(KeyCode.Escape) && !bools[7])
		{
			bools[7] = true;
			playTweens(false);
			pauseTweens(true);
			Time.timeScale = 0;
		}

		// After death no cooldowns or hits are processed.
		if (bools[0])
		{
			cooldowntimes[5] -= Time.deltaTime;
			if (cooldowntimes[5] <= 0)
			{
				Application.LoadLevel("WinLoose");
			}
			if (!bools[6])
			{
				bools[6] = true;
				// bools[6] makes the button lockout and the platform tweens run only once.
				for (int i = 0; i < 5; i++)
				{
					buttons[i].isEnabled = false;
				}
				playTweens(true);
			}
		}
		else
		{	
			// Each slot's fill drops by deltaTime/cooldown per frame, so it empties in the
			// cooldown's seconds; for example, skill "5" at 8.9 s loses about 0.112 per second.
			if (bools[1])
			{			
				if (sprites[0].fillAmount == 0)
				{
					buttons[0].isEnabled = true;
					bools[1] = false;
				}
				else
				{
					sprites[0].fillAmount -= Time.deltaTime / cooldowntimes[0];
				}
			}

			if (bools[2])
			{			
				if (sprites[1].fillAmount == 0)
				{
					buttons[1].isEnabled = true;
					bools[2] = false;
				}
				else
				{
					sprites[1].fillAmount -= Time.deltaTime / cooldowntimes[1];
				}
			}

			if (bools[3])
			{			
				if (sprites[2].fillAmount == 0)
				{
					buttons[2].isEnabled = true;
					bools[3] = false;
				}
				else
				{
					sprites[2].fillAmount -= Time.deltaTime / cooldowntimes[2];
				}
			}

			if (bools[4])
			{			
				if (sprites[3].fillAmount == 0)
				{
					buttons[3].isEnabled = true;
					bools[4] = false;
				}
				else
				{
					sprites[3].fillAmount -= Time.deltaTime / cooldowntimes[3];
				}
			}

			if (bools[5])
			{			
				if (sprites[4].fillAmount == 0)
				{
					buttons[4].isEnabled = true;
					bools[5] = false;
				}
				else
				{
					sprites[4].fillAmount -= Time.deltaTime / cooldowntimes[4];
				}
			}

			// Animator states "1" to "19" share their names with the skill triggers. Each hit
			// fires once when normalizedTime passes its threshold. damageToBoss activates the
			// effect, and the !activeInHierarchy check then blocks repeats until playSkill
			// deactivates effects 0-2 for the next skill.
			if (!heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base"))
			{
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("1"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 10, 18);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 10, 18);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("2"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 18, 33);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("3"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 10, 20);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 16, 29);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("4"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 20, 37);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("5"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.6 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 34, 64);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("6"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 30, 72);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("7"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 34, 72);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("8"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.2 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 24, 40);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.6 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 24, 49);
					}
				}
				// States with three hits use effects[0], [1] and [2] in order of rising
				// thresholds, so each effect object stands for one hit.
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("9"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.1 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 30, 50);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 30, 51);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5 && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 30, 52);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("10"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 71, 132);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("11"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.6 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 25, 45);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 26, 46);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 27, 47);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("12"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 40, 62);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 45, 64);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7 && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 50, 66);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("13"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 66, 173);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("14"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 55, 90);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 60, 95);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("15"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.48f && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 33, 66);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.58f && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 33, 66);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.68f && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 33, 66);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("16"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 99, 145);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("17"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 70, 200);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("18"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.6 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 65, 105);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 66, 110);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 67, 115);
					}
				}
				if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("19"))
				{
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.55 && !effects[0].activeInHierarchy)
					{
						damageToBoss(effects[0], 75, 120);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.73 && !effects[1].activeInHierarchy)
					{
						damageToBoss(effects[1], 75, 120);
					}
					if (heroAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8 && !effects[2].activeInHierarchy)
					{
						damageToBoss(effects[2], 75, 120);
					}
				}
			}
		}
	}

	/// <summary>
	/// Damage roll: Random.Range(min, max) excludes max, and the result is multiplied by ints[0]
	/// and doubled on a crit. For example, roll 12 with ints[0]=2 gives 24, or 48 on a crit.
	/// </summary>
	public void damageToBoss(GameObject effect, int min, int max)
	{
		audio.PlayOneShot(sounds[0]);
		int point = Random.Range(min, max);
		point *= ints[0];
		if (Random.Range(0, 100) < ints[2])
		{
			point *= 2;
		}
		// Running total that saveValues later copies to Variables.
		ints[6] += point;
		bossScript.changeHealth(point);
		effect.SetActive(true);
		// Places the effect at a random offset within ±0.5 horizontally and ±0.6 vertically of its
		// parent.
		effect.transform.localPosition = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.6f, 0.6f));
		ScoreFlash.Instance.PushScreen(Camera.main.WorldToScreenPoint(effect.transform.position), point.ToString());
		// Spawns an extra object with a chance of ints[3] percent; within that, one roll in three
		// gives effects[4] and the rest give effects[3].
		if (Random.Range(0, 100) < ints[3])
		{
			if (Random.Range(0, 3) == 0)
			{
				Instantiate(effects[4], effect.transform.position, Quaternion.identity);
			}
			else
			{
				Instantiate(effects[3], effect.transform.position, Quaternion.identity);
			}
		}
		bossScript.hit();
	}

	void playSkill(int i)
	{
		// Skills start only from the Base state, so a press made during another skill's animation
		// is ignored.
		if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base"))
		{
			heroAnimator.SetTrigger(skills[i + 1]);
			sprites[i].fillAmount = 1;
			buttons[i].isEnabled = false;
			bools[i + 1] = true;
			// Resetting these lets every hit of the new animation fire again in Update.
			effects[0].SetActive(false);
			effects[1].SetActive(false);
			effects[2].SetActive(false);
		}
	}

	/// <summary>
	/// Maps a button's string argument "1"-"5" to slots 0-4; any other value does nothing.
	/// </summary>
	public void skillButton(string s)
	{
		switch (s)
		{
			case "1": playSkill(0); break;
			case "2": playSkill(1); break;
			case "3": playSkill(2); break;
			case "4": playSkill(3); break;
			case "5": playSkill(4); break;
			default: break;
		}
	}

	/// <summary>
	/// Cooldown in seconds for each skill id; an unknown id returns 1.
	/// </summary>
	public float setCooldown(string skillString)
	{
		switch (skillString)
		{
			case "1": return 4.5f;
			case "2": return 3.5f;
			case "3": return 5f;
			case "4": return 4.5f;
			case "5": return 8.9f;
			case "6": return 10.9f;
			case "7": return 11.2f;
			case "8": return 13.3f;
			case "9": return 11.5f;
			case "10": return 12.5f;
			case "11": return 13.7f;
			case "12": return 16.2f;
			case "13": return 11.8f;
			case "14": return 8.3f;
			case "15": return 18.6f;
			case "16": return 21.2f;
			case "17": return 16.4f;
			case "18": return 23;
			case "19": return 21.3f;
			default: break;
		}
		return 1;
	}

	public void changeHealth(int damage)
	{
		// Health has no lower clamp here; on death the label shows 0 instead.
		ints[5] -= damage;
		audio.PlayOneShot(sounds[1]);
		if (ints[5] <= 0)
		{
			Labels[0].text = "0 / " + ints[1];
			// Marks the fight over for the Boss and sets bools[0], which makes Update start the
			// countdown to the result scene.
			bossScript.gameFinished = true;
			bools[0] = true;
			healthSlider.value = 0;
			heroAnimator.SetTrigger("Die");
			variableScript.win = false;
			saveValues();
		}
		else
		{
			Labels[0].text = ints[5] + " / " + ints[1];
			// The float cast is needed: integer division would give 0 for any health below the
			// maximum.
			healthSlider.value = (float) ints[5] / ints[1];
		}
	}

	public void saveValues()
	{
		// Session coins and damage go to Variables, and stats are written back under the same key.
		variableScript.ints[0] = ints[7];
		variableScript.ints[1] = ints[6];
		ES2.Save<int>(stats, "Stats");
	}

	public void playTweens(bool forward)
	{
		if (forward)
		{
			for (int i = 0; i < 5; i++)
			{
				// Five platform tweens, played forward at the start and after continuing, and in
				// reverse on pause.
				platforms[i].PlayForward();
			}
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				platforms[i].PlayReverse();
			}
		}
	}

	public void collectCoin(bool coin)
	{
		// A coin adds one to both session coins and gold, and stats are saved at once.
		if (coin)
		{
			audio.PlayOneShot(sounds[3]);
			tPos[0].PlayForward();
			ints[7]++;
			ints[4]++;
			Labels[1].text = "$" + ints[4];
			stats[4] = ints[4];
			ES2.Save<int>(stats, "Stats");
		}
		else
		{
			// Health pickups are ignored after death. Random.Range(10, 15) yields 10-14, which is
			// multiplied by stats[7] (for example 12 × 2 = 24) and capped at max health.
			if (!bools[0])
			{
				audio.PlayOneShot(sounds[2]);
				tPos[1].PlayForward();
				ints[5] += Random.Range(10, 15) * stats[7];
				if (ints[5] > ints[1])
				{
					ints[5] = ints[1];
				}
				Labels[0].text = ints[5] + " / " + ints[1];
				healthSlider.value = (float) ints[5] / ints[1];
			}
		}
	}

	public void pauseTweens(bool open)
	{
		// Opening shows both panels with delays of 0.9 s and 1.1 s; closing reverses them with
		// delays of 0 and 0.2 s.
		if (open)
		{
			NGUITools.SetActive(tHeights[0].gameObject, true);
			NGUITools.SetActive(tHeights[1].gameObject, true);
			tHeights[0].delay = 0.9f;
			tWidths[0].delay = 0.9f;
			tHeights[0].PlayForward();
			tWidths[0].PlayForward();
			tHeights[1].delay = 1.1f;
			tWidths[1].delay = 1.1f;
			tHeights[1].PlayForward();
			tWidths[1].PlayForward();
		}
		else
		{
			tHeights[0].delay = 0;
			tWidths[0].delay = 0;
			tHeights[0].PlayReverse();
			tWidths[0].PlayReverse();
			tHeights[1].delay = 0.2f;
			tWidths[1].delay = 0.2f;
			tHeights[1].PlayReverse();
			tWidths[1].PlayReverse();
		}
	}

	public void clickShop()
	{
		// Only records the choice and closes the panels; goShop acts on it.
		bools[8] = true;
		pauseTweens(false);
	}

	public void goShop()
	{
		if (bools[8])
		{
			// Removes the object named Variables before the scene change.
			Destroy(GameObject.Find("Variables"));
			Application.LoadLevel("Shop");
			// Time.timeScale is global, so this undoes the 0 set by pausing.
			Time.timeScale = 1;
		}
	}

	public void clickContinue()
	{
		bools[9] = true;
		pauseTweens(false);
	}

	public void gameContinue()
	{
		// Acts only after clickContinue, then restores time, the platforms and the pause flag.
		if (bools[9])
		{
			Time.timeScale = 1;
			playTweens(true);
			NGUITools.SetActive(tHeights[0].gameObject, false);
			NGUITools.SetActive(tHeights[1].gameObject, false);
			bools[7] = false;
			bools[9] = false;
		}
	}

	/// <summary>
	/// Returns the gold and health pickup tweens started in collectCoin.
	/// </summary>
	public void tweensBackGold()
	{
		tPos[0].PlayReverse();
	}

	public void tweensBackHealth()
	{
		tPos[1].PlayReverse();
	}

}

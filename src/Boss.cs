using UnityEngine;

/// <summary>
/// Attacks the hero every interval until the fight is over, takes the hero's hits, and wins the
/// fight for the hero when its health reaches 0.
/// </summary>
public class Boss : MonoBehaviour
{
	public UISlider healthSlider;
	public Animator bossAnimator;
	public Hero heroScript;
	public Variables variableScript;
	public bool gameFinished;
	// Set per level: health and damage range as the boss picker shows them (boss 1: 350 and
	// 21-29), seconds between attacks, and seconds from the boss's death to the result scene.
	public int health;
	public int[] damage;
	public float interval;
	public float delay;
	int maxHealth;
	float timer;

	void Start()
	{
		maxHealth = health;
		timer = interval;
	}

	void Update()
	{
		if (!gameFinished)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				timer = interval;
				heroScript.changeHealth(Random.Range(damage[0], damage[1] + 1));
			}
		}
		else if (health == 0)
		{
			delay -= Time.deltaTime;
			if (delay <= 0)
			{
				Application.LoadLevel("WinLoose");
			}
		}
	}

	/// <summary>
	/// Takes a hit while the fight lasts. At 0 the fight is won and the values are handed over.
	/// </summary>
	public void changeHealth(int damage)
	{
		if (!gameFinished)
		{
			health = System.Math.Max(health - damage, 0);
			healthSlider.value = (float) health / maxHealth;
			if (health == 0)
			{
				gameFinished = true;
				variableScript.win = true;
				heroScript.saveValues();
				bossAnimator.SetTrigger("Die");
			}
		}
	}

	public void hit()
	{
		if (health > 0)
		{
			bossAnimator.SetTrigger("Hit");
		}
	}
}

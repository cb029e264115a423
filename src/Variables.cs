using UnityEngine;

/// <summary>
/// Hands a fight's result to the "WinLoose" scene: win, ints[0] the coins collected and ints[1] the
/// damage dealt, as Hero.saveValues writes them.
/// </summary>
public class Variables : MonoBehaviour
{
	public bool win;
	public int[] ints;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}

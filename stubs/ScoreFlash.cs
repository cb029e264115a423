// Stand-in for the ScoreFlash pop-up kit: a scene object whose PushScreen records each message.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
	public static ScoreFlash Instance;
	public List<string> messages = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void PushScreen(Vector2 position, string message)
	{
		messages.Add(message);
	}
}

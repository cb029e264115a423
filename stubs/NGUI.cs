// Stand-in for the NGUI interface kit: the widgets, button and tweens that the scripts use. Nothing
// is drawn; the host wires onClick and onFinished as the scene files would.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	float fill = 1;

	public float fillAmount
	{
		get { return fill; }
		set { fill = System.Math.Clamp(value, 0f, 1f); }
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public List<System.Action> onClick = new List<System.Action>();

	public void OnClick()
	{
		if (isEnabled)
		{
			foreach (System.Action action in onClick)
			{
				action();
			}
		}
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public enum Direction
{
	Reverse = -1,
	Forward = 1
}

/// <summary>
/// Moves tweenFactor toward 1 (forward) or 0 (reverse) in unscaled time, after delay; on reaching
/// that end it stops and runs onFinished.
/// </summary>
public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1;
	public float tweenFactor;
	public Direction direction = Direction.Forward;
	public List<System.Action> onFinished = new List<System.Action>();
	bool running;
	float wait;

	public void PlayForward()
	{
		play(Direction.Forward);
	}

	public void PlayReverse()
	{
		play(Direction.Reverse);
	}

	void play(Direction d)
	{
		if (!running || direction != d)
		{
			direction = d;
			running = true;
			wait = delay;
		}
	}

	public void Update()
	{
		if (!running)
		{
			return;
		}
		if (wait > 0)
		{
			wait -= Time.unscaledDeltaTime;
			return;
		}
		tweenFactor = System.Math.Clamp(tweenFactor + (int) direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		if (tweenFactor == (direction == Direction.Forward ? 1 : 0))
		{
			running = false;
			foreach (System.Action action in onFinished)
			{
				action();
			}
		}
	}
}

public class TweenHeight : UITweener
{
}

public class TweenWidth : UITweener
{
}

public class TweenPosition : UITweener
{
}

using System;
using System.IO;
using UnityEngine;

// The start: does the engine's and the player's part for one pass through the game, through the
// real scripts, and prints a line a step. The save folder is the first argument, else a new empty
// one (a first launch).
const float Frame = 1 / 30f;
Scenes.newGame(args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory().FullName);

MainMenu menu = Scenes.mainMenu();
Engine.frames(1, Frame);
Console.WriteLine("Main menu: Stats " + string.Join(",", ES2.LoadArray<int>("Stats")) + ", Skills " + string.Join(",", ES2.LoadArray<string>("Skills")) + ", survival " + (menu.survivalButton.isEnabled ? "open" : "locked"));
menu.playTween();
untilLoaded("Play");
menu = backTo("MainMenu", Scenes.mainMenu);
menu.playTween();
untilLoaded("Play again");

menu = backTo("MainMenu", Scenes.mainMenu);
menu.changeSound();
Console.WriteLine("Sound off: volume " + AudioListener.volume + ", lock shown " + menu.soundLock.gameObject.activeInHierarchy);
menu.changeSound();
Console.WriteLine("Sound on: volume " + AudioListener.volume + ", lock shown " + menu.soundLock.gameObject.activeInHierarchy);
press(5);
Engine.frames(40, Frame);
Console.WriteLine("Escape: exit panel open " + menu.tHeights[4].tweenFactor);
press(5);
Engine.frames(40, Frame);
Console.WriteLine("Escape again: exit panel open " + menu.tHeights[4].tweenFactor);

LevelSelect picker = backTo("LevelSelect", Scenes.bossPicker);
Console.WriteLine("Boss picker: " + string.Join(" ", picker.labels[0].text, picker.labels[1].text, picker.labels[2].text) + ", left arrow " + picker.arrows[0].isEnabled);
picker.arrows[1].gameObject.SendMessage("OnClick");
picker.playTween();
Engine.frames(60, Frame);
Console.WriteLine("Right: " + picker.labels[0].text + ", locked " + picker.bosses[9].gameObject.activeInHierarchy + ", Fight loads nothing: " + Application.loadedLevelName);
picker.arrows[0].gameObject.SendMessage("OnClick");
Engine.keys.Add(KeyCode.Escape);
untilLoaded("Back");
Engine.keys.Clear();
picker = backTo("LevelSelect", Scenes.bossPicker);
picker.playTween();
untilLoaded("Fight");

Hero hero = Scenes.fight();
Engine.frames(1, Frame);
Console.WriteLine("Fight: hero " + hero.Labels[0].text + ", " + hero.Labels[1].text + ", boss " + hero.bossScript.health);
for (int frame = 0; frame < 30000 && Application.loadedLevelName != "WinLoose"; frame++)
{
	// The player casts whenever a skill is ready.
	foreach (UIButton button in hero.buttons)
	{
		button.gameObject.SendMessage("OnClick");
	}
	if (frame == 400)
	{
		hero.collectCoin(true);
		hero.collectCoin(false);
		Console.WriteLine("Pickups: a coin (" + hero.Labels[1].text + ") and a heal (" + hero.Labels[0].text + ")");
	}
	if (frame == 90)
	{
		press(1);
		Console.WriteLine("Escape: paused, timeScale " + Time.timeScale);
	}
	if (frame == 150)
	{
		hero.clickContinue();
		for (int i = 0; i < 300 && Time.timeScale == 0; i++)
		{
			Engine.frames(1, Frame);
		}
		Console.WriteLine("Continue: timeScale " + Time.timeScale);
	}
	Engine.frames(1, Frame);
}
Console.WriteLine("Fight over: hero " + hero.Labels[0].text + ", boss " + hero.bossScript.health + ", " + ScoreFlash.Instance.messages.Count + " hits shown");
Variables result = hero.variableScript;
Console.WriteLine("Loads " + Application.loadedLevelName + ": win " + result.win + ", coins " + result.ints[0] + ", damage " + result.ints[1] + ", music " + MenuAudio.obje.audio.clip.name);

// Runs frames until a level loads, and tells which and the music chosen for it.
void untilLoaded(string step)
{
	string before = Application.loadedLevelName;
	for (int i = 0; i < 3000 && Application.loadedLevelName == before; i++)
	{
		Engine.frames(1, Frame);
	}
	Console.WriteLine(step + ": loads " + Application.loadedLevelName + ", music " + MenuAudio.obje.audio.clip.name);
}

// The host loads a scene and builds it.
T backTo<T>(string scene, Func<T> build)
{
	Application.LoadLevel(scene);
	T script = build();
	Engine.frames(1, Frame);
	return script;
}

// Holds Escape down for some frames.
void press(int frames)
{
	Engine.keys.Add(KeyCode.Escape);
	Engine.frames(frames, Frame);
	Engine.keys.Clear();
}

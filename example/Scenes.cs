using UnityEngine;

/// <summary>
/// Builds in code what the scene files would hold: the GameObjects, components, inspector values
/// and event wiring of the main menu, the boss picker and boss 1's fight.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A fresh engine with the build's scene list, saving into saveFolder.
	/// </summary>
	public static void newGame(string saveFolder)
	{
		Engine.reset();
		MenuAudio.obje = null;
		ES2.folder = saveFolder;
		Engine.scenes = new string[] {"MainMenu", "Story", "Shop", "LevelSelect", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8", "WinLoose", "Survival"};
	}

	public static MainMenu mainMenu()
	{
		music();
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.bools = new bool[4];
		menu.soundLock = many<UISprite>("SoundLock", 1, false)[0];
		menu.survivalButton = many<UIButton>("Survival", 1, true)[0];
		menu.survivalButton.onClick.Add(menu.goSurvival);
		// Panels 0-3 are the open menu, closed by Play and Survival; panel 4 is the exit panel.
		menu.tHeights = new TweenHeight[5];
		menu.tWidths = new TweenWidth[5];
		panels(menu.tHeights, menu.tWidths, true);
		menu.tHeights[4].tweenFactor = menu.tWidths[4].tweenFactor = 0;
		menu.tHeights[3].onFinished.Add(menu.goShop);
		menu.tHeights[4].onFinished.Add(menu.setPressable);
		return menu;
	}

	public static LevelSelect bossPicker()
	{
		LevelSelect picker = new GameObject("LevelSelect").AddComponent<LevelSelect>();
		picker.tweensHeight = new TweenHeight[2];
		picker.tweensWidth = new TweenWidth[2];
		panels(picker.tweensHeight, picker.tweensWidth, true);
		picker.tweensHeight[1].onFinished.Add(picker.goGame);
		picker.tweensHeight[1].onFinished.Add(picker.goBackAction);
		picker.bosses = many<UISprite>("Boss", 10, false);
		picker.arrows = many<UIButton>("Arrow", 2, true);
		picker.arrows[0].onClick.Add(picker.goLeft);
		picker.arrows[1].onClick.Add(picker.goRight);
		picker.labels = many<UILabel>("BossLabel", 3, true);
		return picker;
	}

	/// <summary>
	/// Boss 1's level: the hero, the boss, Variables and the music object.
	/// </summary>
	public static Hero fight()
	{
		music();
		new GameObject("ScoreFlash").AddComponent<ScoreFlash>();
		Variables variables = new GameObject("Variables").AddComponent<Variables>();
		variables.ints = new int[2];

		GameObject heroObject = new GameObject("Hero");
		heroObject.AddComponent<AudioSource>();
		Hero hero = heroObject.AddComponent<Hero>();
		hero.heroAnimator = heroObject.AddComponent<Animator>();
		hero.ints = new int[8];
		hero.bools = new bool[10];
		// Slots 0-4 are the skills' cooldowns, set in Start; 5 is the delay after the hero's death.
		hero.cooldowntimes = new float[] {0, 0, 0, 0, 0, 4};
		hero.sounds = clips("Hit", "Hurt", "Heal", "Coin");
		hero.healthSlider = many<UISlider>("HeroHealth", 1, true)[0];
		hero.Labels = many<UILabel>("HeroLabel", 2, true);
		hero.platforms = many<TweenPosition>("Platform", 5, true);
		// The coin and heal counters pop out and go back at the end of their forward play.
		hero.tPos = many<TweenPosition>("Counter", 2, true);
		hero.tPos[0].onFinished.Add(() => { if (hero.tPos[0].direction == Direction.Forward) hero.tweensBackGold(); });
		hero.tPos[1].onFinished.Add(() => { if (hero.tPos[1].direction == Direction.Forward) hero.tweensBackHealth(); });
		// The pause panel: hidden until Escape.
		hero.tHeights = new TweenHeight[2];
		hero.tWidths = new TweenWidth[2];
		panels(hero.tHeights, hero.tWidths, false);
		hero.tHeights[1].onFinished.Add(hero.gameContinue);
		hero.tHeights[1].onFinished.Add(hero.goShop);
		hero.buttons = many<UIButton>("Skill", 5, true);
		hero.sprites = many<UISprite>("Cooldown", 5, true);
		for (int i = 0; i < 5; i++)
		{
			string slot = (i + 1).ToString();
			hero.buttons[i].onClick.Add(() => hero.skillButton(slot));
		}
		// Effects 0-2 show the hits, 3 and 4 are the coin and heal pickups that a hit may drop.
		hero.effects = objects("Effect", 5, false);

		GameObject bossObject = new GameObject("Boss");
		Boss boss = bossObject.AddComponent<Boss>();
		boss.bossAnimator = bossObject.AddComponent<Animator>();
		boss.healthSlider = many<UISlider>("BossHealth", 1, true)[0];
		boss.health = 350;
		boss.damage = new int[] {21, 29};
		boss.interval = 3;
		boss.delay = 3;
		boss.heroScript = hero;
		boss.variableScript = variables;
		hero.bossScript = boss;
		hero.variableScript = variables;
		return hero;
	}

	// The music object, in every scene; MenuAudio keeps the first one.
	static void music()
	{
		GameObject g = new GameObject("MenuAudio");
		MenuAudio menuAudio = g.AddComponent<MenuAudio>();
		menuAudio.audioclips = clips("Menu", "Fight1", "Fight2", "Survival");
		g.AddComponent<AudioSource>().clip = menuAudio.audioclips[0];
	}

	static AudioClip[] clips(params string[] names)
	{
		return System.Array.ConvertAll(names, n => new AudioClip { name = n });
	}

	// Each panel holds a TweenHeight and a TweenWidth: open if active, else closed and hidden.
	static void panels(TweenHeight[] heights, TweenWidth[] widths, bool active)
	{
		GameObject[] g = objects("Panel", heights.Length, active);
		for (int i = 0; i < g.Length; i++)
		{
			heights[i] = g[i].AddComponent<TweenHeight>();
			widths[i] = g[i].AddComponent<TweenWidth>();
			heights[i].tweenFactor = widths[i].tweenFactor = active ? 1 : 0;
		}
	}

	static T[] many<T>(string name, int count, bool active) where T : Component, new()
	{
		return System.Array.ConvertAll(objects(name, count, active), g => g.AddComponent<T>());
	}

	static GameObject[] objects(string name, int count, bool active)
	{
		GameObject[] g = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			g[i] = new GameObject(name + i);
			g[i].SetActive(active);
		}
		return g;
	}
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, then the rules that the jobs rest on. Each starts from a
/// fresh engine and an empty save folder, builds its scene with example/Scenes.cs and drives it as
/// the player and the engine would.
/// </summary>
public class GameTests
{
	// Stats after the first Play.
	static readonly int[] played = {1, 1, 1, 1, 5, 2, 1, 1, 1};

	/// <summary>
	/// xUnit makes a new GameTests for every test, so this runs before each one. Seeding Random
	/// makes every damage, crit and drop roll repeat from run to run.
	/// </summary>
	public GameTests()
	{
		Scenes.newGame(Directory.CreateTempSubdirectory().FullName);
		Random.seed = 1;
	}

	static void run(float seconds)
	{
		// Rounding rather than truncating keeps float error from losing a frame: 3.3f * 30 can
		// land just under 99, and Round still gives 99. One thirtieth of a second gives exactly
		// one frame.
		Engine.frames((int) System.Math.Round(seconds * 30), 1 / 30f);
	}

	// Runs frames until a level loads or the seconds are up, and gives the loaded level's name.
	static string load(float seconds)
	{
		string before = Application.loadedLevelName;
		// The bound is seconds * 30 frames, 90 for 3 s. If no level loads in time, the name
		// returned is the one from before the call, which the tests compare against to show that
		// nothing loaded.
		for (int i = 0; i < seconds * 30 && Application.loadedLevelName == before; i++)
		{
			Engine.frames(1, 1 / 30f);
		}
		return Application.loadedLevelName;
	}

	static void press(float seconds)
	{
		// Escape stays held for every frame of the run and is released after it, so press(1 / 30f)
		// holds it for a single frame.
		Engine.keys.Add(KeyCode.Escape);
		run(seconds);
		Engine.keys.Clear();
	}

	static void click(Component button)
	{
		// SendMessage reaches every component; UIButton.OnClick runs its onClick list only while
		// isEnabled, so clicking a disabled button does nothing.
		button.gameObject.SendMessage("OnClick");
	}

	static int[] stats()
	{
		// File.ReadAllLines throws if no Stats file exists yet, so this works only after a scene
		// or a test has saved one.
		return ES2.LoadArray<int>("Stats");
	}

	static MainMenu menu()
	{
		MainMenu menu = Scenes.mainMenu();
		// 0.1 s is three frames, which covers each behaviour's Awake and Start and at least one
		// Update.
		run(0.1f);
		return menu;
	}

	static LevelSelect picker(int[] saved)
	{
		// The saves must exist before the scene is built so that they are in place by its first
		// frame.
		ES2.Save(saved, "Stats");
		LevelSelect picker = Scenes.bossPicker();
		run(0.1f);
		return picker;
	}

	// The picker's boss sprites that are shown.
	static List<int> shown(LevelSelect picker)
	{
		List<int> shown = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			// activeInHierarchy is false both for a hidden sprite and for a destroyed object.
			if (picker.bosses[i].gameObject.activeInHierarchy)
			{
				shown.Add(i);
			}
		}
		return shown;
	}

	// Boss 1's fight on these saves, after its first frame.
	static Hero fight(int[] saved, params string[] skills)
	{
		ES2.Save(saved, "Stats");
		// With no skills given, these are the defaults that a first launch writes, as the first
		// test asserts.
		ES2.Save(skills.Length > 0 ? skills : new string[] {"f", "1", "2", "0", "0", "0"}, "Skills");
		Hero hero = Scenes.fight();
		Engine.frames(1, 1 / 30f);
		return hero;
	}

	static int health(Hero hero)
	{
		// "250 / 250" splits on spaces, and the first part parses to 250.
		return int.Parse(hero.Labels[0].text.Split(' ')[0]);
	}

	[Fact]
	public void firstLaunchWritesDefaultsAndKeepsSaves()
	{
		MainMenu first = menu();
		// Index 6 is 0 before the first Play and 1 after it (see played); index 8 is 1 with the
		// sound on.
		Assert.Equal(new int[] {1, 1, 1, 1, 5, 2, 0, 1, 1}, stats());
		Assert.Equal(new string[] {"f", "1", "2", "0", "0", "0"}, ES2.LoadArray<string>("Skills"));
		Assert.False(first.survivalButton.isEnabled);
		Assert.Equal(1, AudioListener.volume);

		int[] muted = {3, 1, 1, 1, 5, 2, 9, 1, 0};
		ES2.Save(muted, "Stats");
		// LoadLevel drops every object not kept by DontDestroyOnLoad, so the second menu is built
		// over what remains.
		Application.LoadLevel("MainMenu");
		MainMenu again = menu();
		Assert.Equal(muted, stats());
		Assert.True(again.survivalButton.isEnabled);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(again.soundLock.gameObject.activeInHierarchy);
	}

	[Fact]
	public void playShowsTheStoryFirstThenTheShop()
	{
		menu().playTween();
		Assert.Equal("Story", load(3));
		Assert.Equal(1, stats()[6]);
		Application.LoadLevel("MainMenu");
		menu().playTween();
		Assert.Equal("Shop", load(3));
	}

	[Fact]
	public void survivalNeedsItsButtonEnabled()
	{
		click(menu().survivalButton);
		Assert.Equal("", load(3));
		ES2.Save(new int[] {1, 1, 1, 1, 5, 2, 9, 3, 1}, "Stats");
		Application.LoadLevel("MainMenu");
		click(menu().survivalButton);
		Assert.Equal("Survival", load(3));
		Assert.Equal(9, stats()[7]);
	}

	[Fact]
	public void changeSoundMutesAndUnmutes()
	{
		MainMenu main = menu();
		main.changeSound();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(main.soundLock.gameObject.activeInHierarchy);
		Assert.Equal(0, stats()[8]);
		main.changeSound();
		Assert.Equal(1, AudioListener.volume);
		Assert.False(main.soundLock.gameObject.activeInHierarchy);
		Assert.Equal(1, stats()[8]);
	}

	[Fact]
	public void escapeOpensAndClosesTheExitPanel()
	{
		MainMenu main = menu();
		press(0.2f);
		run(1);
		Assert.Equal(1, main.tHeights[4].tweenFactor);
		press(0.2f);
		run(1);
		Assert.Equal(0, main.tHeights[4].tweenFactor);
		main.exit();
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void rateAndMoreOpenTheStore()
	{
		MainMenu main = menu();
		main.Rate();
		main.More();
		Assert.Equal(2, Application.openedURLs.Count);
		Assert.All(Application.openedURLs, url => Assert.StartsWith("market://", url));
		Assert.NotEqual(Application.openedURLs[0], Application.openedURLs[1]);
	}

	[Fact]
	public void pickerShowsTheChosenBoss()
	{
		LevelSelect select = picker(new int[] {1, 1, 1, 1, 5, 2, 2, 1, 1});
		Assert.Equal(new string[] {"IRON MANTISS", "350", "21-29"}, System.Array.ConvertAll(select.labels, l => l.text));
		Assert.False(select.arrows[0].isEnabled);
		Assert.Equal(new List<int> {0, 1}, shown(select));
		click(select.arrows[1]);
		Assert.Equal("CROOK BACK", select.labels[0].text);
		Assert.Equal(new List<int> {2}, shown(select));
		click(select.arrows[1]);
		Assert.Equal(new List<int> {9}, shown(select));
	}

	[Fact]
	public void fightStartsOnlyAnUnlockedBoss()
	{
		LevelSelect select = picker(new int[] {1, 1, 1, 1, 5, 2, 1, 2, 1});
		select.playTween();
		Assert.Equal("", load(3));
		click(select.arrows[0]);
		select.playTween();
		Assert.Equal("Level1", load(3));
		Assert.Equal(1, stats()[7]);
	}

	[Fact]
	public void escapeGoesBackToTheShop()
	{
		picker(played);
		Engine.keys.Add(KeyCode.Escape);
		Assert.Equal("Shop", load(3));
	}

	[Fact]
	public void oneMusicObjectPicksTheClipForEachLevel()
	{
		menu();
		MenuAudio music = MenuAudio.obje;
		// GameObject.Find matches live active objects by name, so renaming the kept music object
		// lets the null check show that the second menu's new music object is gone.
		music.gameObject.name = "Kept";
		Application.LoadLevel("MainMenu");
		menu();
		Assert.Null(GameObject.Find("MenuAudio"));
		Assert.Equal("Menu", music.audio.clip.name);
		Assert.True(music.audio.isPlaying);
		// OnLevelWasLoaded gets the index from Engine.scenes: "Level3" is 6, "Survival" 13, "Shop"
		// 2.
		Application.LoadLevel("Level3");
		Assert.Contains(music.audio.clip.name, new string[] {"Fight1", "Fight2"});
		Application.LoadLevel("Survival");
		Assert.Equal("Survival", music.audio.clip.name);
		Application.LoadLevel("Shop");
		Assert.Equal("Menu", music.audio.clip.name);
	}

	[Fact]
	public void fightSetsUpFromTheSaves()
	{
		Hero hero = fight(played);
		Assert.Equal("250 / 250", hero.Labels[0].text);
		Assert.Equal("$5", hero.Labels[1].text);
		// The range [..6] compares only the first six ints.
		Assert.Equal(new int[] {1, 250, 14, 9, 5, 250}, hero.ints[..6]);
		Assert.Equal("2", hero.buttons[1].normalSprite);
		Assert.True(hero.sprites[1].gameObject.activeInHierarchy);
		Assert.False(hero.buttons[2].isEnabled);
		Assert.False(hero.sprites[4].gameObject.activeInHierarchy);
		run(1);
		Assert.InRange(hero.sprites[1].fillAmount, 0.6f, 0.8f);
	}

	[Fact]
	public void cooldownsDrainThenEnableTheButton()
	{
		Hero hero = fight(played);
		click(hero.buttons[1]);
		// 3.3 s is 99 frames, just short of the skill's cooldown, so the button is still off until
		// the next 0.3 s.
		run(3.3f);
		Assert.InRange(hero.sprites[1].fillAmount, 0.01f, 0.1f);
		Assert.False(hero.buttons[1].isEnabled);
		run(0.3f);
		Assert.True(hero.buttons[1].isEnabled);
	}

	[Fact]
	public void castHitsTheBoss()
	{
		// Damage multiplier 5; stats[2] = 23 makes every hit a crit.
		Hero hero = fight(new int[] {5, 1, 23, 1, 5, 2, 1, 1, 1});
		click(hero.buttons[0]);
		run(1);
		List<int> hits = ScoreFlash.Instance.messages.ConvertAll(int.Parse);
		Assert.Equal(2, hits.Count);
		Assert.All(hits, hit => Assert.InRange(hit, 100, 170));
		// ints[6] is expected to equal the sum of the shown hits, and the boss loses exactly that
		// from its 350.
		Assert.Equal(hits[0] + hits[1], hero.ints[6]);
		Assert.Equal(350 - hero.ints[6], hero.bossScript.health);
		// The slider is health over maxHealth, which Boss.Start copies from the starting 350.
		Assert.Equal(hero.bossScript.health / 350f, hero.bossScript.healthSlider.value);
		Assert.True(hero.bossScript.bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hit"));
	}

	[Fact]
	public void pickupsAddACoinOrHeal()
	{
		Hero hero = fight(played);
		hero.collectCoin(true);
		Assert.Equal("$6", hero.Labels[1].text);
		Assert.Equal(6, stats()[4]);
		// 3.1 s is 93 frames, past the boss's 3 s interval, so one attack of 21 to 29 has landed
		// before the heal.
		run(3.1f);
		int hurt = health(hero);
		hero.collectCoin(false);
		Assert.InRange(health(hero) - hurt, 10, 14);
		Assert.Equal(health(hero) / 250f, hero.healthSlider.value);
	}

	[Fact]
	public void pauseFreezesUntilContinueAndShopLeaves()
	{
		Hero hero = fight(played);
		press(1 / 30f);
		Assert.Equal(0, Time.timeScale);
		float fill = hero.sprites[0].fillAmount;
		// With timeScale 0, deltaTime is 0, so scaled timers stand still while the tweens, which
		// use unscaled time, still open the pause panel.
		run(3);
		Assert.Equal(fill, hero.sprites[0].fillAmount);
		Assert.Equal(1, hero.tHeights[1].tweenFactor);
		hero.clickContinue();
		run(1.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(hero.tHeights[0].gameObject.activeInHierarchy);
		press(1 / 30f);
		Assert.Equal(0, Time.timeScale);
		run(3);
		hero.clickShop();
		Assert.Equal("Shop", load(1.5f));
		Assert.Equal(1, Time.timeScale);
		// Variables is kept across loads by DontDestroyOnLoad, yet after leaving for the shop it
		// is expected to be gone.
		Assert.False(hero.variableScript.gameObject.activeInHierarchy);
	}

	[Fact]
	public void heroFallsAndTheFightIsLost()
	{
		Hero hero = fight(played);
		hero.collectCoin(true);
		for (int i = 0; i < 2000 && health(hero) > 0; i++)
		{
			Engine.frames(1, 1 / 30f);
		}
		Assert.Equal("0 / 250", hero.Labels[0].text);
		Assert.Equal(0, hero.healthSlider.value);
		Assert.False(hero.variableScript.win);
		Assert.Equal(1, hero.variableScript.ints[0]);
		int left = hero.ints[5];
		hero.collectCoin(false);
		// cooldowntimes[5] gives 4 s (120 frames) from the hero's death; 3.9 s (117 frames) loads
		// nothing, and 0.2 s more reaches the result scene. A heal after death must not change the
		// health.
		Assert.Equal("", load(3.9f));
		Assert.Equal(left, hero.ints[5]);
		Assert.Equal("WinLoose", load(0.2f));
	}

	[Fact]
	public void bossFallsAndTheFightIsWon()
	{
		// Damage multiplier 5; stats[3] = 24 makes the drop chance 101 percent.
		Hero hero = fight(new int[] {5, 1, 1, 24, 5, 2, 1, 1, 1});
		Boss boss = hero.bossScript;
		for (int i = 0; i < 2000 && boss.health > 0; i++)
		{
			foreach (UIButton button in hero.buttons)
			{
				click(button);
			}
			Engine.frames(1, 1 / 30f);
		}
		Assert.True(hero.variableScript.win);
		Assert.True(boss.bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("Die"));
		Assert.Equal(ScoreFlash.Instance.messages.ConvertAll(int.Parse).Sum(), hero.variableScript.ints[1]);
		Assert.NotNull(GameObject.Find("Effect3"));
		Assert.NotNull(GameObject.Find("Effect4"));
		// Boss.delay is 3 s (90 frames): 2.9 s loads nothing, and 0.2 s more loads the result
		// scene, with Variables still live.
		Assert.Equal("", load(2.9f));
		Assert.Equal("WinLoose", load(0.2f));
		Assert.True(hero.variableScript.gameObject.activeInHierarchy);
	}

	[Fact]
	public void cooldownPerSkillIdFallsBackToOneSecond()
	{
		Hero hero = fight(played, "f", "5", "19", "9x", "0", "0");
		// Each skill id maps to its cooldown, and an id that does not parse falls back to 1 s.
		Assert.Equal(new float[] {8.9f, 21.3f, 1}, hero.cooldowntimes[..3]);
	}

	[Fact]
	public void healIsCappedAtMaxHealth()
	{
		Hero hero = fight(played);
		hero.collectCoin(false);
		Assert.Equal("250 / 250", hero.Labels[0].text);
	}

	[Fact]
	public void pickerClampsSurvivalsBossAndStopsAtTheEnds()
	{
		LevelSelect select = picker(new int[] {1, 1, 1, 1, 5, 2, 8, 9, 1});
		Assert.Equal("MOLOCH", select.labels[0].text);
		Assert.False(select.arrows[1].isEnabled);
		Assert.Equal(new List<int> {8}, shown(select));
		click(select.arrows[0]);
		Assert.True(select.arrows[1].isEnabled);
		Assert.Equal(new List<int> {0, 7}, shown(select));
	}

	[Fact]
	public void hitsLandOnceAtTheListedFractionsOnlyFromBase()
	{
		Hero hero = fight(played);
		click(hero.buttons[0]);
		List<string> hits = ScoreFlash.Instance.messages;
		run(0.45f);
		Assert.Empty(hits);
		run(0.1f);
		Assert.Single(hits);
		click(hero.buttons[1]);
		Assert.True(hero.buttons[1].isEnabled);
		run(0.2f);
		Assert.Equal(2, hits.Count);
		run(0.3f);
		Assert.Equal(2, hits.Count);
		click(hero.buttons[1]);
		run(0.6f);
		Assert.Equal(3, hits.Count);
	}

	[Fact]
	public void escapeHeldDoesNotPauseAgain()
	{
		Hero hero = fight(played);
		Engine.keys.Add(KeyCode.Escape);
		run(2.5f);
		hero.clickContinue();
		run(0.5f);
		// Escape is still held when Continue is clicked, and the pause panel's tween is expected
		// to keep closing, not to open again.
		Assert.Equal(Direction.Reverse, hero.tHeights[0].direction);
	}
}

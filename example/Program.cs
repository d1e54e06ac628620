/*
 * Plays the TheBiggest level through from the main menu. MainMenu and TheBiggestLevel rebuild each
 * scene's objects in code, and Main registers them with Engine as scene builders. Main then loads
 * the menu and taps Training, Logic and the level button. For four rounds it reads the numbers the
 * docks show and taps the largest until the Correct or Incorrect animator shows, printing the
 * score after each round.
 */
using System;
using System.Linq;
using UnityEngine;

// The host's part: builds the main menu and the TheBiggest level as the game's scenes hold them,
// taps through Training and Logic to the level, then plays it as a player reading the screen.
static class Program
{
	/// <summary>
	/// Components are added in argument order. Scene builders run inside Engine.Build, so Awake and
	/// OnEnable wait until the whole builder has returned and every field set after Make is in
	/// place.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 0.5f }; }

	static void Camera() { Make("Main Camera", null, typeof(Camera), typeof(AudioSource)).tag = "MainCamera"; }

	static void MainMenu()
	{
		Camera();
		GameObject pLevels = Make("pLevels");
		var levels = pLevels.AddComponent<PLevels>();
		// Five score slots, of which Score() reads only slot 0.
		levels.lvlsScore = new int[5];
		levels.correctAnswer = Clip("correct");
		levels.wrongAnswer = new[] { Clip("wrong") };
		Make("Time", pLevels, typeof(TextMesh));
		Make("BG", pLevels, typeof(SpriteRenderer));
		GameObject trainingScene = Make("Training_Scene", null, typeof(Animator));
		Make("Txt", Make("Stars", trainingScene), typeof(TextMesh));
		Make("SpecialTests_Scene", null, typeof(Animator));
		GameObject logic = Make("Logic_Scene", null, typeof(Animator));
		GameObject level = Make("TheBiggest", logic, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Training_Buttons));
		// Engine.Tap ignores an object with no enabled collider, so tapping this button does
		// nothing until a game script turns the collider back on.
		level.collider2D.enabled = false;
		Make("Txt", Make("TargetedStars", Make("Locked", level, typeof(SpriteRenderer))), typeof(TextMesh));
		Make("Logic", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Training_Buttons))
			.GetComponent<Training_Buttons>().scenes = new[] { logic.GetComponent<Animator>() };
		var completeTest = Make("CompleteTest", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SB_MainMenuButtons)).GetComponent<SB_MainMenuButtons>();
		completeTest.levelsNames = new[] { "TheBiggest" };
		completeTest.lvlsTargetedScore = new[] { 0 };
		completeTest.lvlsScoreInc = new[] { 10 };
		Make("Training", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SB_MainMenuButtons));
	}

	static void TheBiggestLevel()
	{
		Camera();
		GameObject correct = Make("Correct", null, typeof(Animator));
		foreach (string rating in new[] { "Quick", "Slow", "VerySlow" })
			Make(rating, correct, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
		Make("Incorrect", null, typeof(Animator));
		Make("PlayingBlocker", null, typeof(BoxCollider));
		Make("GameCompleted", null, typeof(Animator), typeof(GameCompleted)).tag = "GameCompleted";
		GameCompleted completed = GameObject.FindGameObjectWithTag("GameCompleted").GetComponent<GameCompleted>();
		completed.letGo = new[] { Clip("letGo") };
		Make("Subject", null, typeof(TextMesh));
		Make("TheBiggest", null, typeof(TheBiggest)).GetComponent<TheBiggest>().answerDegreesTime = new[] { 2f, 4f };
		// One group for each count from 3 to 7, each holding that many docks; Docks5, for
		// instance, has Dock0 to Dock4, each with the Txt child that Shown() reads.
		for (int n = 3; n <= 7; n++)
		{
			GameObject docks = Make("Docks" + n);
			for (int i = 0; i < n; i++)
				Make("Txt", Make("Dock" + i, docks, typeof(Animator), typeof(TextMesh), typeof(BoxCollider2D), typeof(TheBiggest_Dock)), typeof(TextMesh));
		}
	}

	static void Tap(string path)
	{
		Engine.Tap(GameObject.Find(path));
		// Lets 0.2 s pass after the tap; at Engine.FrameStep of 0.02 s that is 10 frames.
		Engine.RunSeconds(0.2f);
	}

	static int Score() { return GameObject.Find("pLevels").GetComponent<PLevels>().lvlsScore[0]; }
	static bool Shows(string name) { return GameObject.Find(name).GetComponent<Animator>().GetInteger("Show") == 1; }

	/// <summary>The numbers on screen, each as a player reads it ("3+4" is 7).</summary>
	static System.Collections.Generic.List<(GameObject dock, string text, int value)> Shown()
	{
		// Only docks whose Animator has Show at 1 count. Each value splits the Txt child's text on
		// '+' and adds the parts with int.Parse, so "12" stays 12.
		return GameObject.FindObjectsOfType(typeof(TheBiggest_Dock)).Cast<TheBiggest_Dock>()
			.Where(d => d.GetComponent<Animator>().GetInteger("Show") == 1)
			.Select(d => (d.gameObject, d.transform.Find("Txt").GetComponent<TextMesh>().text))
			.Select(d => (d.gameObject, d.text, d.text.Split('+').Sum(int.Parse))).ToList();
	}

	static void Main()
	{
		Engine.Reset(Environment.TickCount);
		Engine.AddScene("Main", MainMenu);
		Engine.AddScene("TheBiggest", TheBiggestLevel);
		Engine.LoadScene("Main");
		// LoadScene builds the menu and runs Awake at once, but Start runs only inside a frame, so
		// one frame passes before the first tap.
		Engine.Frame();
		Tap("Training");
		Tap("Logic");
		Console.WriteLine("Training panel shown: " + Shows("Training_Scene") + ", Logic panel shown: " + Shows("Logic_Scene"));
		Tap("Logic_Scene/TheBiggest");
		Console.WriteLine("Loaded level: " + Application.loadedLevelName + ", score " + Score());

		for (int round = 1; round <= 4; round++)
		{
			Console.WriteLine("Round " + round + ":");
			// A round may take several taps; the loop ends only when the Correct or Incorrect
			// animator shows.
			while (!Shows("Correct") && !Shows("Incorrect"))
			{
				// Waits at most 10 s for the blocker's collider to turn off and for some dock to
				// show.
				Engine.RunUntil(() => !GameObject.Find("PlayingBlocker").collider.enabled && Shown().Any(), 10);
				var shown = Shown();
				int largest = shown.Max(d => d.value);
				// Once, in the second round, the player misreads and taps a smaller number.
				var pick = round == 2 && shown.Any(d => d.value < largest) ? shown.First(d => d.value < largest) : shown.First(d => d.value == largest);
				Console.WriteLine("  shown " + string.Join("  ", shown.Select(d => d.text)) + "; tapped " + pick.text);
				Engine.Tap(pick.dock);
				Engine.RunSeconds(0.05f);
			}
			Console.WriteLine("  " + (Shows("Correct") ? "Correct" : "Incorrect") + ", score " + Score());
			// Waits up to 5 s for both feedback animators to hide before the next round reads the
			// docks.
			Engine.RunUntil(() => !Shows("Correct") && !Shows("Incorrect"), 5);
		}
		Console.WriteLine("Score kept in PLevels: " + Score());
	}
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scene objects the scripts look up, as the game's scenes hold them.</summary>
public static class Scenes
{
	public static readonly string[] Categories = { "Logic", "Visual", "Focus", "Math", "Memory" };

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>A button: a sprite to flash and a collider to tap.</summary>
	public static GameObject Button(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.Add<SpriteRenderer>();
		go.Add<BoxCollider2D>();
		return go;
	}

	public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1 }; }
	public static Sprite Sprite(string name) { return new Sprite { name = name }; }
	public static AudioSource Sound() { return Camera.main.audio; }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static int Show(string name) { return Get<Animator>(name).GetInteger("Show"); }

	public static void MainCamera()
	{
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		cam.Add<Camera>();
		cam.Add<AudioSource>();
	}

	/// <summary>
	/// The main menu: the camera, pLevels, the menu buttons, the training panel and the five
	/// category panels, each holding the buttons of its four levels (levelsNames index 4c..4c+3).
	/// </summary>
	public static void MainMenu(string[] levels, int[] targets = null, int[] scoreSteps = null)
	{
		targets = targets ?? levels.Select(l => 100).ToArray();
		scoreSteps = scoreSteps ?? levels.Select(l => 10).ToArray();
		MainCamera();
		GameObject p = Obj("pLevels");
		p.Add<PLevels>(c => { c.lvlsScore = new int[5]; c.levelsTiming = 60; c.timeOut = Clip("timeOut"); c.correctAnswer = Clip("correct"); c.wrongAnswer = new[] { Clip("wrong") }; c.dockCorrectSnd = Clip("dock"); });
		Obj("Time", p).Add<TextMesh>().renderer.enabled = false;
		Obj("BG", p).Add<SpriteRenderer>().enabled = false;
		GameObject training = Obj("Training_Scene");
		training.Add<Animator>();
		Obj("Txt", Obj("Stars", training)).Add<TextMesh>();
		Obj("SpecialTests_Scene").Add<Animator>();
		GameObject loading = Button("Loading");
		loading.GetComponent<SpriteRenderer>().enabled = false;
		loading.collider2D.enabled = false;
		var panels = new Animator[5];
		for (int c = 0; c < 5; c++)
		{
			GameObject panel = Obj(Categories[c] + "_Scene");
			panels[c] = panel.Add<Animator>();
			for (int i = 4 * c; i < 4 * c + 4 && i < levels.Length; i++)
			{
				if (string.IsNullOrEmpty(levels[i])) continue;
				GameObject level = Button(levels[i], panel);
				level.collider2D.enabled = false;
				level.Add<Training_Buttons>(b => b.click = Clip("click"));
				Obj("Txt", Obj("TargetedStars", Obj("Locked", level).Add<SpriteRenderer>().gameObject).Add<Animator>().gameObject).Add<TextMesh>();
			}
		}
		foreach (string name in Categories)
			Button(name).Add<Training_Buttons>(b => { b.scenes = panels; b.trainingClick = Clip("trainingClick"); });
		foreach (string name in new[] { "CompleteTest", "Training", "SpecialTests", "Reset", "OpenAll", "Exit", "MoreGames", "GoBack" })
		{
			GameObject button = Button(name);
			if (name == "Exit") Button("Screen_Exit", button).Add<SB_MainMenuButtons>();
			button.Add<SB_MainMenuButtons>(b =>
			{
				b.click = Clip("click");
				b.trainingClick = Clip("trainingClick");
				if (name == "CompleteTest") { b.levelsNames = levels; b.lvlsTargetedScore = targets; b.lvlsScoreInc = scoreSteps; }
			});
		}
	}

	/// <summary>
	/// What every level scene holds: the camera, Correct with its speed ratings, Incorrect, the
	/// PlayingBlocker and GameCompleted.
	/// </summary>
	public static void LevelCommon()
	{
		MainCamera();
		GameObject correct = Obj("Correct");
		correct.Add<Animator>();
		foreach (string rating in new[] { "Quick", "Slow", "VerySlow", "OK" })
			Obj(rating, correct).Add<SpriteRenderer>().enabled = false;
		Obj("Incorrect").Add<Animator>();
		Obj("PlayingBlocker").Add<BoxCollider>();
		GameObject done = Obj("GameCompleted", null, "GameCompleted");
		done.Add<Animator>();
		done.Add<BoxCollider2D>();
		done.Add<GameCompleted>(g =>
		{
			g.startTestCounting = Clip("startTestCounting");
			g.letGo = new[] { Clip("letGo") };
			g.snd = Clip("completed"); g.trainingClick = Clip("trainingClick"); g.choicesShow = Clip("choicesShow"); g.choicesHide = Clip("choicesHide");
		});
	}

	/// <summary>
	/// Starts the game on the main menu (with the level first in Logic), runs its first frame,
	/// then loads the level, built by LevelCommon and build.
	/// </summary>
	public static void OpenLevel(string level, Action build, bool training = false, int seed = 1)
	{
		Engine.Reset(seed);
		PLevels.training = training;
		Engine.AddScene("Main", () => MainMenu(new[] { level }));
		Engine.AddScene(level, () => { LevelCommon(); build(); });
		Engine.LoadScene("Main");
		Engine.Frame();
		Engine.LoadScene(level);
	}

	/// <summary>The player leaves the level for the main menu and opens it again.</summary>
	public static void Revisit()
	{
		string level = Application.loadedLevelName;
		Engine.LoadScene("Main");
		Engine.Frame();
		Engine.LoadScene(level);
	}

	/// <summary>Whether the PlayingBlocker is down, so taps may come.</summary>
	public static bool Free() { return !Find("PlayingBlocker").collider.enabled; }

	public static PLevels Levels() { return Get<PLevels>("pLevels"); }
	public static int Score() { return Levels().lvlsScore[Levels().currentLevel]; }

	/// <summary>Which speed rating Correct shows, or null.</summary>
	public static string Rating()
	{
		return new[] { "Quick", "Slow", "VerySlow", "OK" }.FirstOrDefault(r => Get<SpriteRenderer>("Correct/" + r).enabled);
	}

	/// <summary>Asserts the scripts threw nothing.</summary>
	public static void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }
}

/*
 * Tests for the in-level buttons, the slider panel, the music players, the logo splash scripts,
 * the camera aspect scripts and the score and game-over screens. Each test builds scenes through
 * the Scenes helpers and Engine, taps buttons or runs frames, then compares tuples of names,
 * sprites, mute flags, time scale and prefs. Fill gives every Sprite and AudioClip field an asset
 * named after that field, so the sprite and clip names asserted here are field names. Sound and
 * music settings are read back from the MusicState and SoundState prefs, packed into one number by
 * States.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class PlayButtonsTests
{
	// Sets a script's sprites and sounds as the scene does, each named after its field.
	static T Fill<T>(T c) where T : Component
	{
		// Reflects over typeof(T)'s public fields, so T is the static type of the argument.
		foreach (var f in typeof(T).GetFields())
			if (f.FieldType == typeof(Sprite)) f.SetValue(c, Sprite(f.Name));
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(f.Name));
		return c;
	}

	/// <summary>
	/// Gives null when the renderer has no sprite.
	/// </summary>
	static string Spr(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite?.name; }
	static readonly string[] Texts = { "Score", "_BestScore", "_YourScore" };
	/// <summary>
	/// Music is the tens digit and sound the units digit: 11 means both on, 1 means music off and
	/// sound on, 0 means both off.
	/// </summary>
	static int States() { return 10 * PlayerPrefs.GetInt("MusicState") + PlayerPrefs.GetInt("SoundState"); }
	static string[] Heard() { return Sound().oneShots.Select(c => c.name).ToArray(); }

	/// <summary>
	/// A hidden, untappable button; tests check that leaving a scene shows it.
	/// </summary>
	static void Loading(GameObject parent = null)
	{
		GameObject l = Button("Loading", parent);
		l.GetComponent<SpriteRenderer>().enabled = false;
		l.collider2D.enabled = false;
	}

	// A level's buttons under one root with Loading and the PlayingBlocker; MusicBG plays.
	static void Gui(params string[] buttons)
	{
		if (Camera.main == null) MainCamera();
		Obj("MusicBG").Add<AudioSource>().clip = Clip("bg");
		GameObject gui = Obj("GUI");
		Loading(gui);
		(Find("PlayingBlocker") ?? Obj("PlayingBlocker").Add<BoxCollider>().gameObject).transform.parent = gui.transform;
		foreach (string n in buttons) Fill(Button(n, gui).Add<Comp_OnPlayButtons>());
	}

	/// <summary>
	/// Three clips named track0 to track2, all of the given length.
	/// </summary>
	static AudioClip[] Tracks(float length) { return Enumerable.Range(0, 3).Select(i => new AudioClip { name = "track" + i, length = length }).ToArray(); }

	static void Player(System.Type script, AudioClip[] tracks, string holder = "Music_Sound")
	{
		GameObject m = Obj(holder);
		// dynamic sets music and playedMusic on whichever script type is passed; playedMusic
		// starts as an empty array of the same length.
		dynamic p = m.AddComponent(script);
		p.music = tracks;
		p.playedMusic = new AudioClip[tracks.Length];
		m.Add<AudioSource>();
	}

	// The slider and its items; music from a music script, or without one from MusicBG.
	static void Slider(System.Type music, string holder = "Music_Sound")
	{
		MainCamera();
		// Without a music script, the scene only has a bare MusicBG source.
		if (music == null) Obj("MusicBG").Add<AudioSource>();
		else Player(music, Tracks(1), holder);
		GameObject slider = Button("Slider");
		slider.Add<Animator>();
		Fill(slider.Add<SliderItems>());
		foreach (string n in new[] { "Slider_Hide", "Sound", "GoToMain", "Play_Pause" }) Fill(Button(n, slider).Add<SliderItems>());
	}

	[Fact]
	public void Level_buttons_restore_and_switch_sound_and_music_pause_and_leave_a_test_run()
	{
		OpenLevel("Level", () => Gui("Pause", "SoundOn", "MusicOff", "GoToMain"));
		// The prefs are set before the first frame, and after that frame the buttons match them.
		PlayerPrefs.SetInt("SoundState", 0);
		PlayerPrefs.SetInt("MusicState", 1);
		GameObject pause = Find("Pause"), sound = Find("SoundOn"), music = Find("MusicOff"), blocker = Find("PlayingBlocker");
		AudioSource cam = Sound(), bg = Get<AudioSource>("MusicBG");
		Engine.Frame();
		// Sound pref 0 renames the sound button to SoundOff, mutes the camera source and shows
		// soundOff.
		Assert.Equal(("SoundOff", true, "soundOff"), (sound.name, cam.mute, Spr(sound)));
		Assert.Equal(("MusicOn", false, "musicOn"), (music.name, bg.mute, Spr(music)));

		Engine.Tap(pause);
		// Pausing sets the time scale to 0 and enables the blocker's collider; the second tap
		// undoes both.
		Assert.Equal(("Play", 0f, true, "play"), (pause.name, Time.timeScale, blocker.collider.enabled, Spr(pause)));
		Engine.Tap(pause);
		Assert.Equal(("Pause", 1f, false, "pause"), (pause.name, Time.timeScale, blocker.collider.enabled, Spr(pause)));

		Engine.Tap(sound);
		Assert.Equal(("SoundOn", false, "soundOn", 11), (sound.name, cam.mute, Spr(sound), States()));
		Engine.Tap(music);
		// Turning music off mutes and stops MusicBG and leaves sound on: 0 * 10 + 1 = 1.
		Assert.Equal(("MusicOff", true, false, "musicOff", 1), (music.name, bg.mute, bg.isPlaying, Spr(music), States()));
		Engine.Tap(music);
		Assert.Equal(("MusicOn", false, true, "musicOn", 11), (music.name, bg.mute, bg.isPlaying, Spr(music), States()));
		// The five taps above give only three clicks.
		Assert.Equal(new[] { "click", "click", "click" }, Heard());

		PLevels levels = Levels();
		SpriteRenderer shown = Get<SpriteRenderer>("Loading");
		Collider2D blocks = shown.collider2D;
		Engine.Tap(Find("GoToMain"));
		// The levels object captured before the tap must compare null afterwards, and Loading is
		// shown and made tappable.
		Assert.True(levels == null && shown.enabled && blocks.enabled);
		Assert.EndsWith("_Main", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void GoToMain_from_a_paused_level_or_slider_opens_a_running_main_menu()
	{
		foreach (bool slider in new[] { false, true })
		{
			OpenLevel("Level", () => { if (slider) Slider(null); else Gui("Pause", "GoToMain"); });
			Engine.Frame();
			// Both the level's Pause button and the slider's Play_Pause stop time before GoToMain
			// is tapped.
			Engine.Tap(Find(slider ? "Play_Pause" : "Pause"));
			Assert.Equal(0, Time.timeScale);
			Engine.Tap(Find("GoToMain"));
			Engine.Build(() => MainMenu(new[] { "Level" }));
			Engine.Frame();
			// The menu opened after a pause must accept taps, and Training_Scene must show 0.2 s
			// later.
			Assert.True(Engine.Tap(Find("Training")));
			Engine.RunSeconds(0.2f);
			Assert.Equal(1, Show("Training_Scene"));
		}
		NoErrors();
	}

	[Fact]
	public void Sound_reaches_Main_on_letters_scene_and_music_prefers_Music_Sound()
	{
		Engine.Reset();
		PlayerPrefs.SetInt("SoundState", 1);
		Engine.AddScene("Letters_Writing", () => { Gui("SoundOff", "MusicOn"); Obj("Main").Add<AudioSource>().mute = true; Obj("Music_Sound").Add<AudioSource>(); });
		Engine.LoadScene("Letters_Writing");
		Engine.Frame();
		AudioSource main = Get<AudioSource>("Main"), cam = Sound();
		// With sound pref 1, the Main source that starts muted is unmuted along with the camera.
		Assert.Equal((false, false), (main.mute, cam.mute));
		// With a Music_Sound present, that source is the one muted and MusicBG is left alone.
		Assert.Equal((true, false), (Get<AudioSource>("Music_Sound").mute, Get<AudioSource>("MusicBG").mute));
		foreach (var (b, mute) in new[] { ("SoundOn", true), ("SoundOff", false) }) { Engine.Tap(Find(b)); Assert.Equal((mute, mute), (main.mute, cam.mute)); }
		NoErrors();
	}

	[Fact]
	public void GoToMain_outside_a_test_run_loads_its_games_main()
	{
		Engine.Reset();
		// Music_Sound is kept across loads; only leaving OTD_Level3 removes it.
		Engine.Build(() => Object.DontDestroyOnLoad(Obj("Music_Sound").Add<AudioSource>()));
		foreach (var (scene, main) in new[] { ("Competition_2", "Kids_Letters_Main"), ("Letters_Writing", "Kids_Letters_Main"), ("Level", "Main"), ("OTD_Level3", "OTD_MainMenu") })
		{
			Engine.AddScene(scene, () => Gui("GoToMain"));
			Engine.LoadScene(scene);
			Engine.Frame();
			SpriteRenderer shown = Get<SpriteRenderer>("Loading");
			Engine.Tap(Find("GoToMain"));
			Assert.Equal((main, true), (Application.loadedLevelName, shown.enabled));
			Assert.Equal(scene != "OTD_Level3", Find("Music_Sound") != null);
		}
		NoErrors();
	}

	[Fact]
	public void LevelCleared_reads_the_number_keeps_the_best_and_end_buttons_reload()
	{
		Engine.Reset();
		foreach (int n in new[] { 7, 12 })
			Engine.AddScene("OTD_Level" + n, () => { Gui("LevelCleared", "Restart", "Ooops"); Obj("Num", Obj("LvlNumGUI", Obj("BG"))).Add<TextMesh>(); });
		// Loading level 7 after level 12 keeps 12 as OTD_MaxLevel; Num shows the level number from
		// the scene's name.
		foreach (var (n, best) in new[] { (7, 7), (12, 12), (7, 12) })
		{
			Engine.LoadScene("OTD_Level" + n);
			Engine.Frame();
			Assert.Equal((n + "", best), (Get<TextMesh>("Num").text, PlayerPrefs.GetInt("OTD_MaxLevel")));
			Assert.Equal(new[] { "newLevel" }, Heard());
			Time.timeScale = 0;
			Engine.Tap(Find("LevelCleared"));
			// LevelCleared loads the next number and sets the time scale back to 1 even though it
			// was 0.
			Assert.Equal(("OTD_Level" + (n + 1), 1f), (Application.loadedLevelName, Time.timeScale));
		}
		Assert.Equal((ScreenOrientation.Portrait, -1), (Screen.orientation, Screen.sleepTimeout));
		foreach (string button in new[] { "Restart", "Ooops" })
		{
			Engine.LoadScene("OTD_Level12");
			Engine.Frame();
			GameObject tapped = Find(button);
			Time.timeScale = 0;
			Engine.Tap(tapped);
			// The tapped button is gone and a fresh one of the same name exists, so the same scene
			// was loaded again.
			Assert.Equal(("OTD_Level12", 1f, true), (Application.loadedLevelName, Time.timeScale, tapped == null && Find(button) != null));
		}
		NoErrors();
	}

	[Fact]
	public void Slider_shows_hides_pauses_switches_sound_and_goes_to_menu()
	{
		Engine.Reset();
		PlayerPrefs.SetInt("MusicState", 1);
		Engine.AddScene("Level", () => Slider(typeof(MusicSound)));
		Engine.LoadScene("Level");
		Engine.Frame();
		GameObject slider = Find("Slider"), sound = Find("Sound"), pp = Find("Play_Pause");
		AudioSource music = Get<AudioSource>("Music_Sound"), cam = Sound();
		MusicSound player = music.GetComponent<MusicSound>();
		Assert.Equal(("soundOn", false, false, true), (Spr(sound), music.mute, cam.mute, music.isPlaying));

		Animator panel = slider.GetComponent<Animator>();
		Engine.Tap(slider);
		Assert.Equal(1, panel.GetInteger("ShowHide"));
		Engine.Tap(Find("Slider_Hide"));
		Assert.Equal(0, panel.GetInteger("ShowHide"));
		Engine.Tap(pp);
		Assert.Equal(("play", 0f), (Spr(pp), Time.timeScale));
		Engine.Tap(pp);
		Assert.Equal(("pause", 1f), (Spr(pp), Time.timeScale));

		Engine.Tap(sound);
		Engine.Frame();
		// Turning sound off on the slider mutes and stops the music, disables its player and
		// clears both prefs.
		Assert.Equal(("soundOff", true, true, false, false, 0), (Spr(sound), music.mute, cam.mute, music.isPlaying, player.enabled, States()));
		Engine.Tap(sound);
		Assert.Equal(("soundOn", false, false, true, true, 11), (Spr(sound), music.mute, cam.mute, music.isPlaying, player.enabled, States()));
		// Slider show and hide play their own clips; the pause and sound taps each click.
		Assert.Equal(new[] { "sliderShow", "sliderHide", "click", "click", "click", "click" }, Heard());

		Engine.Tap(Find("GoToMain"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void Sound_switches_MusicSound__on_game_named_scene_and_bare_MusicBG()
	{
		// A test run's GoToMain opens the main-menu scene, named with the game's name.
		OpenLevel("Level", () => Gui("GoToMain"));
		Engine.Frame();
		Engine.Tap(Find("GoToMain"));
		Engine.Build(() => Slider(typeof(MusicSound_)));
		Engine.Frame();
		GameObject sound = Find("Sound");
		AudioSource music = Get<AudioSource>("Music_Sound");
		var player = music.GetComponent<MusicSound_>();
		Assert.Equal(("soundOff", true, true), (Spr(sound), music.mute, Sound().mute));
		Engine.Tap(sound);
		// Turning sound on unmutes the music, and isPlaying is checked as true.
		Assert.Equal(("soundOn", false, true), (Spr(sound), music.mute, music.isPlaying));
		foreach (bool on in new[] { false, true }) { Engine.Tap(sound); Assert.Equal(on, player.enabled); }

		Engine.AddScene("Level2", () => Slider(null));
		Engine.LoadScene("Level2");
		Engine.Frame();
		foreach (bool mute in new[] { true, false }) { Engine.Tap(Find("Sound")); Assert.Equal(mute, Get<AudioSource>("MusicBG").mute); }

		// MusicBG with its own music player and no Music_Sound: the player is switched too.
		Engine.AddScene("Level3", () => Slider(typeof(MusicSound), "MusicBG"));
		Engine.LoadScene("Level3");
		Engine.Frame();
		// Here the player sits on MusicBG itself, and the sound toggle enables and disables it.
		foreach (bool on in new[] { false, true }) { Engine.Tap(Find("Sound")); Assert.Equal(on, Get<MusicSound>("MusicBG").enabled); }
		NoErrors();
	}

	[Fact]
	public void MusicSound_keeps_one_player_following_the_camera_but_not_past_MainMenu()
	{
		Engine.Reset();
		var tracks = Tracks(1);
		// Level1, Level2 and MainMenu each bring their own player; Level3 has none.
		foreach (string s in new[] { "Level1", "Level2", "MainMenu" }) Engine.AddScene(s, () => { MainCamera(); Player(typeof(MusicSound), tracks); });
		Engine.AddScene("Level3", MainCamera);
		System.Func<Object[]> players = () => Object.FindObjectsOfType(typeof(MusicSound));

		Engine.LoadScene("Level1");
		Engine.Frame();
		Object first = players().Single();
		Assert.True(Get<AudioSource>("Music_Sound").isPlaying);
		Camera.main.transform.position = new Vector3(3, 4, -10);
		Engine.Frame();
		// After one frame, Music_Sound sits at the camera's new position.
		Assert.Equal(new Vector3(3, 4, -10), Find("Music_Sound").transform.position);

		Engine.LoadScene("Level2");
		Engine.Frame();
		// The Level1 player outlives the load, and only one player exists.
		Assert.Same(first, players().Single());
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		// MainMenu's player replaces it, and that one does not reach Level3.
		Assert.NotSame(first, players().Single());
		Engine.LoadScene("Level3");
		Engine.Frame();
		Assert.Empty(players());
		NoErrors();
	}

	[Fact]
	public void Music_players_draw_each_track_once_per_round_and_one_survives()
	{
		foreach (var script in new[] { typeof(MusicSound), typeof(MusicSound_) })
		{
			Engine.Reset();
			var tracks = Tracks(0);
			// Two players are built, and one frame later exactly one remains.
			Engine.Build(() => { MainCamera(); Player(script, tracks); Player(script, tracks); });
			Engine.Frame();
			var music = ((Component)Object.FindObjectsOfType(script).Single()).audio;
			// A track of no length ends at once: each frame draws one.
			var drawn = Enumerable.Range(0, 9).Select(i => { if (i > 0) Engine.Frame(); return music.clip; }).ToList();
			for (int round = 0; round < 3; round++)
				Assert.Equal(tracks.OrderBy(t => t.name), drawn.Skip(3 * round).Take(3).OrderBy(t => t.name));
			NoErrors();
		}
	}

	[Fact]
	public void Logo_plays_the_splash_then_shows_play_sound()
	{
		Engine.Reset();
		GameObject logo = null, next = null;
		Engine.Build(() =>
		{
			next = Obj("Screen_PlaySound");
			next.SetActive(false);
			logo = Obj("Logo");
			logo.Add<Animator>();
			logo.Add<Logo>(l => l.screenPlaySound = next);
		});
		Engine.Frame();
		// The first frame starts the Animate parameter, keeps the screen awake and lets the app
		// run in the background.
		Assert.Equal((1, -1, true), (logo.GetComponent<Animator>().GetInteger("Animate"), Screen.sleepTimeout, Application.runInBackground));
		Engine.RunSeconds(7.06f);
		// The switch to Screen_PlaySound happens between 7.06 s and 7.10 s.
		Assert.Equal((true, false), (logo.activeSelf, next.activeSelf));
		Engine.RunSeconds(0.04f);
		Assert.Equal((false, true), (logo.activeSelf, next.activeSelf));
		NoErrors();
	}

	[Fact]
	public void Logo_JS_passes_shrink_slow_time_fade_in_and_load()
	{
		Engine.Reset();
		Logo_JS js = null;
		var fx = new GameObject[2];
		SpriteRenderer sprite = null;
		Engine.Build(() =>
		{
			MainCamera();
			GameObject logo = Obj("Logo");
			sprite = Obj("Sprite", logo).Add<SpriteRenderer>(s => s.color = new Color(1, 1, 1, 0));
			Obj("Text", logo).Add<TextMesh>().color = new Color(1, 1, 1, 0);
			for (int i = 0; i < 2; i++) (fx[i] = Obj("Effect" + i)).SetActive(false);
			Transform ball = Engine.Prefab(Obj("Ball")).transform;
			GameObject anim = Obj("LightningAnim");
			anim.transform.position = new Vector3(-10, 0);
			Obj("Lightning", anim);
			js = Fill(anim.Add<Logo_JS>(j =>
			{
				j.goToScene = "Menu"; j.lightningBall = ball; j.speed = 10; j.div = 4; j.loopCount = 1; j.timeScale = 0.5f;
				j.slowMotionDist = 2; j.borders = new Vector2(8, -8); j.finalEffects = fx; j.logoShowSpeedFactor = 1; j.showEffAfterAlpha = 0.2f;
			}));
		});
		Transform bolt = js.transform.Find("Lightning");
		AudioSource cam = Sound();
		System.Func<float> x = () => js.transform.position.x;
		System.Func<int> whooshes = () => cam.oneShots.Count(c => c.name == "whoosh");

		// The first pass turns the bolt to 90 with x past the right border 8 and the ball at y 0;
		// the second pass turns it to -90 past -8 with the ball at 0.5. Only one Ball clone exists
		// at a time.
		foreach (var (angle, ballY) in new[] { (90f, 0f), (-90f, 0.5f) })
		{
			Assert.True(Engine.RunUntil(() => bolt.localEulerAngles.y == angle, 3));
			Assert.True(angle > 0 ? x() > 8 : x() < -8);
			Assert.Equal(ballY, Find("Ball(Clone)").transform.position.y);
			Assert.Single(Object.FindObjectsOfType(typeof(Transform)), t => t.name == "Ball(Clone)");
		}
		// After the two passes the borders have closed in from (8, -8) to (6, -6), with one whoosh
		// per pass.
		Assert.Equal((new Vector2(6, -6), 2), (js.borders, whooshes()));

		Assert.True(Engine.RunUntil(() => Time.timeScale == 0.5f, 3));
		// Slow motion starts near the middle, x within -2 to 2, and the camera's pitch follows the
		// time scale.
		Assert.InRange(x(), -2, 2);
		Assert.Equal(0.5f, cam.pitch);
		Assert.True(Engine.RunUntil(() => fx[0].activeSelf, 3));
		// Both final effects and one explosion happen while time is still slow.
		Assert.Equal((true, 0.5f, 1), (fx[1].activeSelf, Time.timeScale, cam.oneShots.Count(c => c.name == "explosion")));
		Assert.True(Engine.RunUntil(() => Time.timeScale == 1, 3));
		// Normal time restores the pitch, adds a third whoosh and sets fixedDeltaTime to 0.02.
		Assert.Equal((1f, 3, 0.02f), (cam.pitch, whooshes(), Time.fixedDeltaTime));
		Assert.True(Engine.RunUntil(() => sprite.color.a >= 1, 3));
		// The text's alpha follows the sprite's alpha.
		Assert.Equal(sprite.color.a, Get<TextMesh>("Text").color.a);
		Engine.RunSeconds(3.9f);
		Assert.Equal("", Application.loadedLevelName);
		Engine.RunSeconds(0.3f);
		// The scene loads between 3.9 s and 4.2 s after the fade finishes.
		Assert.Equal("Menu", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void Camera_aspect_scripts_set_orientation_and_aspect()
	{
		// Each case lists the script, then the orientation and aspect it must set;
		// CameraAspect1_33 leaves the orientation Unknown.
		var cases = new[] { (typeof(CameraAspect), ScreenOrientation.LandscapeLeft, 1.33f), (typeof(CameraAspect0_75), ScreenOrientation.Portrait, 0.75f), (typeof(CameraAspect1_33), ScreenOrientation.Unknown, 1.33f) };
		foreach (var (script, orientation, aspect) in cases)
		{
			Engine.Reset();
			Engine.Build(() => { MainCamera(); Find("Main Camera").AddComponent(script); });
			Engine.Frame();
			Assert.Equal((orientation, aspect), (Screen.orientation, Camera.main.aspect));
			// Changing both values and running a frame shows whether the script sets them again.
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			Camera.main.aspect = 2;
			Engine.Frame();
			bool held = script != typeof(CameraAspect1_33); // set every frame
			Assert.Equal(held ? (orientation, aspect) : (ScreenOrientation.PortraitUpsideDown, 2f), (Screen.orientation, Camera.main.aspect));
		}
		NoErrors();
	}

	[Fact]
	public void Score_is_the_players_height_plus_the_bonus()
	{
		Engine.Reset();
		// The height is taken without its sign and its fraction dropped: -12.7 with bonus 5 shows
		// 17, and 40.2 with 5 shows 45.
		Engine.Build(() => { Obj("Player").transform.position = new Vector3(2, -12.7f); Obj("Score").Add<GUIText>().gameObject.Add<Score>(s => s.bonus = 5); });
		Engine.Frame();
		Assert.Equal("Score : 17", Get<GUIText>("Score").text);
		Find("Player").transform.position = new Vector3(0, 40.2f);
		Engine.Frame();
		Assert.Equal(("Score : 45", 45), (Get<GUIText>("Score").text, Get<Score>("Score").score));
		NoErrors();
	}

	[Fact]
	public void GameOver_shows_scores_saves_a_new_best_and_stops_time()
	{
		Engine.Reset();
		float height = 0;
		int bonus = 0;
		GameObject over = null;
		// The builder reads height and bonus each time the scene loads, so the loop below changes
		// them before loading.
		Engine.AddScene("Over", () =>
		{
			MainCamera();
			Obj("Player").transform.position = new Vector3(1, height);
			Obj("Score").Add<GUIText>().gameObject.Add<Score>(s => s.bonus = bonus);
			GUIText best = Obj("_BestScore").Add<GUIText>(t => t.enabled = false), yours = Obj("_YourScore").Add<GUIText>(t => t.enabled = false);
			over = Obj("GameOver");
			over.Add<SpriteRenderer>().gameObject.Add<GameOver>(g => { Fill(g); g.bestScoreTxt = best; g.yourScoreTxt = yours; });
			over.SetActive(false);
		});
		// The player's height plus the bonus: 42 + 8, then 25 + 5.
		foreach (var (shown, newBest) in new[] { (50, true), (30, false) })
		{
			(height, bonus) = newBest ? (-42.3f, 8) : (25.6f, 5);
			Time.timeScale = 1;
			Engine.LoadScene("Over");
			GUIText best = Get<GUIText>("_BestScore"), yours = Get<GUIText>("_YourScore");
			Engine.Frame();
			Assert.Equal("Score : " + shown, Get<GUIText>("Score").text);
			over.SetActive(true);
			Engine.Frame();
			// Showing the GameOver screen destroys the Player.
			Assert.Null(Find("Player"));
			Assert.Equal((newBest ? "newBest" : "normal") + "ScoreBG", Spr(Find("GameOver")));
			// The best is 50 both times: the first load saves 50, and 30 does not replace it.
			Assert.Equal(("50", true, shown + "", true), (best.text, best.enabled, yours.text, yours.enabled));
			// On a new best, _YourScore is deactivated and the best text is anchored at the centre
			// and moved to y 0.53.
			Assert.Equal((!newBest, newBest ? TextAnchor.UpperCenter : TextAnchor.UpperLeft), (yours.gameObject.activeSelf, best.anchor));
			Assert.Equal(newBest ? 0.53f : 0, best.transform.position.y);
			Assert.Equal(new[] { "gameOverMusic" }, Heard());
			Engine.RunSeconds(0.38f);
			Assert.Equal(1, Time.timeScale);
			Engine.RunSeconds(0.06f);
			// Time stops between 0.38 s and 0.44 s after the screen shows.
			Assert.Equal(0, Time.timeScale);
		}
		NoErrors();
	}

	[Fact]
	public void GameOver_buttons_load_main_or_demo_whose_GoToMain_returns()
	{
		Engine.Reset();
		Engine.AddScene("Over", () =>
		{
			MainCamera();
			Loading();
			foreach (string n in Texts) Obj(n).Add<GUIText>();
			foreach (string n in new[] { "GoToMainMenu", "PlayAgain" }) Button(n).Add<GameOverButtons>();
		});
		Engine.LoadScene("Over");
		Time.timeScale = 0;
		GUIText[] texts = Texts.Select(Get<GUIText>).ToArray();
		SpriteRenderer shown = Get<SpriteRenderer>("Loading");
		Engine.Tap(Find("GoToMainMenu"));
		string main = Application.loadedLevelName;
		Assert.EndsWith("_Main", main);
		// Going to the main menu shows Loading, hides all three score texts and sets time back to
		// 1.
		Assert.Equal((true, true, 1f), (shown.enabled, texts.All(t => !t.enabled), Time.timeScale));

		// After a new best _YourScore is hidden.
		Engine.LoadScene("Over");
		// The button still loads the same main scene when _YourScore is inactive.
		Find("_YourScore").SetActive(false);
		Engine.Tap(Find("GoToMainMenu"));
		Assert.Equal(main, Application.loadedLevelName);

		Engine.LoadScene("Over");
		Time.timeScale = 0;
		Engine.Tap(Find("PlayAgain"));
		Assert.EndsWith("_Demo", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Engine.Build(() => { Gui("GoToMain"); Obj("Score").Add<GUIText>(); });
		Engine.Frame();
		GUIText score = Get<GUIText>("Score");
		shown = Get<SpriteRenderer>("Loading");
		Engine.Tap(Find("GoToMain"));
		// The demo's GoToMain returns to the same main scene, hides its Score text and shows
		// Loading.
		Assert.Equal((main, false, true), (Application.loadedLevelName, score.enabled, shown.enabled));
		NoErrors();
	}
}

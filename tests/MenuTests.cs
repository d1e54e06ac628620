/*
 * Tests the main menu, the level timer and scoring in PLevels, a complete test run through its
 * levels, and the score chart with its share and link buttons. Menu resets the engine, registers a
 * Main scene, a LevelCommon scene per level name and a Tests_Chart scene, then loads Main; ToChart
 * goes on from there to the chart with fixed scores. Levels() gives the live PLevels, which stays
 * in place across level loads during a run. PlayerPrefs, AdsManager.Instance.requests and
 * Application.openedURLs record what the menu stored, asked for or opened.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Scenes;

public class MenuTests
{
	/// <summary>
	/// The menu gives level index i a target of 5(i+1), so L7 has 40, and a score step of i+1.
	/// </summary>
	static readonly string[] Names = Enumerable.Range(0, 20).Select(i => "L" + i).ToArray();
	static readonly int[] Targets = Enumerable.Range(1, 20).Select(i => 5 * i).ToArray();
	/// <summary>
	/// Against a target of 30, the first, second and fourth scores meet it, and all five total 187.
	/// </summary>
	static readonly int[] Scores = { 100, 30, 0, 45, 12 };

	/// <summary>The main menu (targets 5, 10, .. and score steps 1, 2, .. by index), every level and the chart.</summary>
	static void Menu(int[] targets = null, string[] names = null, Action prefs = null, Action extra = null)
	{
		Engine.Reset();
		// training is static, so it is cleared before each menu.
		PLevels.training = false;
		// prefs runs before Main loads, so the menu starts from those saved values.
		prefs?.Invoke();
		names = names ?? Names;
		Engine.AddScene("Main", () => { MainMenu(names, targets ?? Targets, Enumerable.Range(1, 20).ToArray()); extra?.Invoke(); });
		// A null name, as in the CompleteTest test, gets no scene.
		foreach (string n in names.Where(n => n != null)) Engine.AddScene(n, LevelCommon);
		Engine.AddScene("Tests_Chart", Chart);
		Engine.LoadScene("Main");
		Engine.Frame();
	}

	static void Press(string name, float wait = 0.2f)
	{
		Assert.True(Engine.Tap(Find(name)));
		Engine.RunSeconds(wait);
	}

	static int Played(AudioSource s, string clip) { return s.oneShots.Count(c => c.name == clip); }
	/// <summary>
	/// A level counts as open when it takes taps and its Locked sprite is hidden.
	/// </summary>
	static bool Open(string level) { return Find(level).collider2D.enabled && !Find(level).transform.Find("Locked").GetComponent<SpriteRenderer>().enabled; }

	static void Chart()
	{
		MainCamera();
		var cols = new Transform[5];
		var txts = new Transform[5];
		// Five columns at x 0 to 4 start with zero height on a baseline of -3, each with a score
		// text 0.4 above it at -2.6.
		for (int i = 0; i < 5; i++)
		{
			cols[i] = Obj("Column" + i).transform;
			cols[i].position = new Vector3(i, -3);
			cols[i].localScale = new Vector3(1, 0, 1);
			txts[i] = Obj("ScoreTxt" + i).transform;
			txts[i].position = new Vector3(i, -2.6f);
			txts[i].gameObject.Add<TextMesh>().text = "0";
		}
		Obj("TotalScore").Add<TextMesh>();
		Obj("Chart").Add<Tests_Chart>(c => { c.lvlsColumns = cols; c.lvlsScoreTxt = txts; c.lvlsScore_ = new int[5]; c.growUpSnd = Clip("grow"); });
		// Loading starts hidden, and Next and GoBack must show it before they change scene.
		GameObject loading = Button("Loading");
		loading.GetComponent<SpriteRenderer>().enabled = false;
		loading.collider2D.enabled = false;
		GameObject share = Obj("Share_Scene");
		share.Add<Animator>().SetInteger("Show", 1);
		// back sits on Share_Scene and hides it; Next stands alone.
		foreach (string n in new[] { "back", "Next" })
			Button(n, n == "back" ? share : null).Add<Next_Back_Btns>(b => { b.click = Clip("click"); b.trainingClick = Clip("trainingClick"); });
		Obj("facebook_share").Add<BoxCollider2D>().gameObject.Add<SocialSharing>(s =>
		{
			s.fbAppID = "123"; s.fbPostLink = "http://x.example/a b"; s.fbPostTitle = "My score"; s.fbPostCaption = "cap"; s.playStorePublisher = "pub";
		});
	}

	/// <summary>CompleteTest with every target 30, the five scores kept, then the chart.</summary>
	static void ToChart()
	{
		Menu(Enumerable.Repeat(30, 20).ToArray());
		Press("CompleteTest");
		// The scores are written after CompleteTest has started the run, so the chart reads these
		// five.
		Scores.CopyTo(Levels().lvlsScore, 0);
		Engine.LoadScene("Tests_Chart");
	}

	[Fact]
	public void Main_menu_sets_up_the_levels_and_its_buttons_act()
	{
		Menu(prefs: () => { PlayerPrefs.SetInt("L1", 100); PlayerPrefs.SetInt("L2", 3); });
		// Loading Main creates the missing keys with 0 (L0, Stars) and keeps saved ones such as
		// L2's 3.
		Assert.True(PlayerPrefs.HasKey("L0") && PlayerPrefs.HasKey("Stars"));
		Assert.Equal(new[] { 0, 3, 0 }, new[] { "L0", "L2", "Stars" }.Select(n => PlayerPrefs.GetInt(n)));
		Assert.Equal("40", Get<TextMesh>("L7/Locked/TargetedStars/Txt").text);
		AudioSource snd = Sound();

		Assert.True(Engine.Tap(Find("Training")));
		Assert.Equal(new Color(1, 0.6f, 0.6f), Get<SpriteRenderer>("Training").color);
		Engine.RunSeconds(0.2f);
		Assert.Equal(Color.white, Get<SpriteRenderer>("Training").color);
		// In training, L1 (saved 100) is open while L0 (0) and L2 (3) stay locked.
		Assert.Equal(new[] { false, true, false }, new[] { "L0", "L1", "L2" }.Select(Open));
		Assert.Equal("0", Get<TextMesh>("Training_Scene/Stars/Txt").text);
		Assert.Equal(1, Show("Training_Scene"));
		Assert.True(PLevels.training);
		Press("SpecialTests");
		Assert.Equal(1, Show("SpecialTests_Scene"));
		// Both Training and SpecialTests play trainingClick.
		Assert.Equal(2, Played(snd, "trainingClick"));

		Press("OpenAll");
		// OpenAll saves 5000 for every level and unlocks it; Reset saves 0 and locks it again.
		Assert.All(Names, n => Assert.True(PlayerPrefs.GetInt(n) == 5000 && Open(n)));
		Press("Reset");
		Assert.All(Names, n => Assert.True(PlayerPrefs.GetInt(n) == 0 && !Find(n).collider2D.enabled && Find(n + "/Locked").GetComponent<SpriteRenderer>().enabled));
		Press("MoreGames");
		Assert.Equal(new[] { "MoreGames" }, AdsManager.Instance.requests);

		Press("Exit");
		Assert.True(Find("Screen_Exit") != null);
		Assert.False(Application.quit);
		// Exit quits after a delay shorter than 0.7 s, and a tap on Screen_Exit quits at once.
		Engine.RunSeconds(0.7f);
		Assert.True(Application.quit);
		Application.quit = false;
		Assert.True(Engine.Tap(Find("Screen_Exit")));
		Assert.True(Application.quit);

		Behaviour[] loading = { Get<SpriteRenderer>("Loading"), Get<BoxCollider2D>("Loading") };
		PLevels old = Levels();
		Press("GoBack");
		Assert.All(loading, b => Assert.True(b.enabled));
		Assert.Equal("Main", Application.loadedLevelName);
		// GoBack reloads Main, where a new PLevels replaces the old one.
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(PLevels)).Single() != old);
		Assert.Equal(4, Played(snd, "click"));
		NoErrors();
	}

	[Fact]
	public void CompleteTest_queues_one_level_per_category_and_leaves_training()
	{
		string[] names = Names.ToArray();
		names[9] = null;
		Menu(names: names, prefs: () => { foreach (int i in new[] { 0, 4, 5, 6, 7, 8, 16, 17, 18 }) PlayerPrefs.SetInt("L" + i, 500); });
		PLevels.training = true;
		AudioSource snd = Sound();
		Press("CompleteTest");
		// Below target first, all met (last), an empty name (the one before), below target, below at the end.
		Assert.Equal(new[] { "L1", "L7", "L8", "L12", "L19" }, Levels().pLevels.Cast<object>());
		// Each target is the picked level's own: L1 10, L7 40, L8 45, L12 65 and L19 100.
		Assert.Equal(new object[] { 10, 40, 45, 65, 100 }, Levels().targetedLvlsScore.Cast<object>());
		// Starting the test switches training off and loads the first queued level.
		Assert.False(PLevels.training);
		Assert.Equal("L1", Application.loadedLevelName);
		Assert.Equal(1, Played(snd, "click"));
		NoErrors();
	}

	[Fact]
	public void Training_buttons_open_their_panel_or_load_their_level()
	{
		Menu();
		AudioSource snd = Sound();
		for (int c = 0; c < 5; c++)
		{
			// Categories comes from Scenes; each press opens its own panel, and earlier panels
			// stay shown.
			Press(Categories[c]);
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i <= c ? 1 : 0), Categories.Select(n => Show(n + "_Scene")));
		}
		Assert.Equal(5, Played(snd, "trainingClick"));
		// L6 is enabled by hand so it can be tapped; the tap flashes grey and loads L6 0.2 s
		// later.
		Find("L6").collider2D.enabled = true;
		Assert.True(Engine.Tap(Find("L6")));
		Assert.Equal(Color.gray, Get<SpriteRenderer>("L6").color);
		Engine.RunSeconds(0.2f);
		Assert.Equal("L6", Application.loadedLevelName);
		Assert.Equal(1, Played(snd, "click"));
		NoErrors();
	}

	[Fact]
	public void Level_timer_counts_down_pulses_and_completes_the_level_once()
	{
		Menu();
		Engine.LoadScene("L4");
		Engine.Frame();
		PLevels p = Levels();
		p.levelsTiming = 12;
		Vector3 start = p.transform.position;
		TextMesh time = p.transform.Find("Time").GetComponent<TextMesh>();
		AudioSource snd = Sound();
		// The blocker is switched off so the test can see the end of the timer switch it back on.
		Find("PlayingBlocker").collider.enabled = false;
		p.SetTimerPos("BottomLeft");
		// BottomLeft moves the board to a fixed spot, and the end of the timer restores the start
		// position.
		Assert.Equal(new Vector3(0.46f, -6.78f, -4), p.transform.position);
		p.SetTimer();
		Assert.True(time.renderer.enabled && Get<SpriteRenderer>("pLevels/BG").enabled);
		Engine.Frame();
		Assert.Equal("12", time.text);
		// 12 is shown at once and 11 after a second; the first timeOut falls between 1.9 s and 2.2
		// s and enlarges the text from 50 to 70 for less than 0.7 s.
		Engine.RunSeconds(1.9f);
		Assert.Equal("11", time.text);
		Assert.Equal(0, Played(snd, "timeOut"));
		Engine.RunSeconds(0.3f);
		Assert.Equal(1, Played(snd, "timeOut"));
		Assert.Equal(70, time.fontSize);
		Engine.RunSeconds(0.7f);
		Assert.Equal(50, time.fontSize);

		Assert.True(Engine.RunUntil(() => !time.renderer.enabled, 12));
		Assert.Equal("0", time.text);
		// The whole 12 s run plays timeOut 10 or 11 times.
		Assert.InRange(Played(snd, "timeOut"), 10, 11);
		Assert.False(Get<SpriteRenderer>("pLevels/BG").enabled);
		Assert.True(Find("PlayingBlocker").collider.enabled);
		Assert.Equal(1, Get<Animator>("GameCompleted").GetInteger("Animate"));
		Assert.Equal(start, p.transform.position);
		p.LevelCompleted();
		// LevelCompleted asks for one interstitial ad.
		Assert.Equal(new[] { "Interstital" }, AdsManager.Instance.requests);
		NoErrors();
	}

	[Fact]
	public void Answers_score_by_the_level_step_only_while_a_timer_runs_or_in_training()
	{
		Menu();
		Engine.LoadScene("L4");
		Engine.Frame();
		PLevels p = Levels();
		AudioSource snd = Sound();
		// Starts UpdateScore as a game would; the score changes within the call, while the sound
		// may follow later.
		void Answer(string a) { p.StartCoroutine(p.UpdateScore(a)); }

		// With neither a timer nor training, the answer is ignored.
		Answer("Correct_7");
		Assert.Equal(0, Score());
		PLevels.training = true;
		// In training the timer stays hidden but answers still count; the number after Correct_
		// gives the points, here 7.
		p.SetTimer();
		Assert.False(p.transform.Find("Time").renderer.enabled);
		Answer("Correct_7");
		Assert.Equal(7, Score());
		Engine.RunSeconds(0.34f);
		PLevels.training = false;
		p.SetTimer();
		// A plain Correct adds L4's step of 5 to give 12; its sound is delayed, so after one frame
		// only the earlier answer's sound is heard, and this one comes within 0.34 s.
		Answer("Correct");
		Assert.Equal(12, Score());
		Engine.Frame();
		Assert.Equal(1, Played(snd, "correct"));
		Engine.RunSeconds(0.34f);
		Assert.Equal(2, Played(snd, "correct"));
		// Incorrect takes 3 here, from 12 to 9, and its wrong sound is delayed too.
		Answer("Incorrect");
		Assert.Equal(9, Score());
		Engine.Frame();
		Assert.Equal(0, Played(snd, "wrong"));
		Engine.RunSeconds(0.34f);
		Assert.Equal(1, Played(snd, "wrong"));
		p.StartCoroutine(p.SaveScore());
		Assert.Equal(9, PlayerPrefs.GetInt("L4"));
		p.lvlsScore[0] = 2;
		// noWait plays the sound by the next frame, and the score stops at 0, since 2 minus 3
		// would be -1.
		Answer("Incorrect|noWait");
		Assert.Equal(0, Score());
		Engine.Frame();
		Assert.Equal(2, Played(snd, "wrong"));

		p.PlayDockCorrectSnd();
		Assert.Equal(1, Played(snd, "dock"));
		// The target of a menu level, 25 for L4, or -1 for a name the menu lacks.
		Assert.Equal(25, p.GetTargetedScoreForLevel("L4"));
		Assert.Equal(-1, p.GetTargetedScoreForLevel("X"));
		NoErrors();
	}

	[Fact]
	public void GameCompleted_counts_in_then_a_tap_after_show_saves_and_moves_on()
	{
		Menu();
		Press("CompleteTest");
		AudioSource snd = Sound();
		// Within 1.55 s the count-in plays startTestCounting three times and letGo once.
		Engine.RunSeconds(1.55f);
		Assert.Equal(3, Played(snd, "startTestCounting"));
		Assert.Equal(1, Played(snd, "letGo"));
		PLevels p = Levels();
		p.lvlsScore[0] = 33;
		// A tap before GameCompleted is shown does nothing: the level and its saved 0 stay.
		Assert.True(Engine.Tap(Find("GameCompleted")));
		Engine.RunSeconds(0.1f);
		Assert.Equal("L0", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("L0"));

		// No timer board is up when the count-in's ten seconds end.
		Engine.RunSeconds(240.2f);
		// One interstitial by 240.2 s, and a second by 470.2 s, while the level stays open.
		Assert.Equal(new[] { "Interstital" }, AdsManager.Instance.requests);
		Engine.RunSeconds(230);
		Assert.Equal(2, AdsManager.Instance.requests.Count);
		p.SetTimer();
		p.LevelCompleted();
		Engine.RunSeconds(0.85f);
		// 0.85 s after LevelCompleted the sound is muted and the board takes a tap, which saves
		// the level's 33 and loads the next queued level, L4.
		Assert.True(snd.mute);
		Assert.True(Engine.Tap(Find("GameCompleted")));
		Engine.Frame();
		Assert.Equal(33, PlayerPrefs.GetInt("L0"));
		Assert.Equal("L4", Application.loadedLevelName);
		Assert.Equal(1, p.currentLevel);

		// Setting currentLevel to 4 makes this the last of five levels, so the tap goes to the
		// chart and resets currentLevel to 0.
		p.currentLevel = 4;
		p.SetTimer();
		p.LevelCompleted();
		Engine.RunSeconds(0.85f);
		Assert.True(Engine.Tap(Find("GameCompleted")));
		Engine.Frame();
		Assert.Equal("Tests_Chart", Application.loadedLevelName);
		Assert.Equal(0, p.currentLevel);
		NoErrors();
	}

	[Fact]
	public void Chart_grows_bars_to_the_scores_and_adds_stars_for_met_targets()
	{
		ToChart();
		AudioSource snd = Sound();
		Engine.RunSeconds(1.5f);
		// After 1.5 s the first bar is still counting up towards 100, and Stars already holds 15
		// for the three scores that reach 30.
		Assert.InRange(int.Parse(Get<TextMesh>("ScoreTxt0").text), 1, 20);
		Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
		Engine.RunSeconds(6.5f);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(Scores[i] + "", Get<TextMesh>("ScoreTxt" + i).text);
			// The bars stop at their caps: 100 gives 2.8, capped at 1.38, while 45 gives 1.26; the
			// text for 100 would sit at 4.7 and stops at 2.24.
			Assert.Equal(Math.Min(Scores[i] * 0.028f, 1.38f), Find("Column" + i).transform.localScale.y, 4);
			Assert.Equal(Math.Min(-3 + Scores[i] * 0.073f + 0.4f, 2.24f), Find("ScoreTxt" + i).transform.position.y, 4);
		}
		Assert.Equal("187", Get<TextMesh>("TotalScore").text);
		Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
		// grow is played repeatedly while the bars rise, between 50 and 100 times.
		Assert.InRange(Played(snd, "grow"), 50, 100);
		NoErrors();
	}

	[Fact]
	public void Chart_back_hides_its_panel_and_next_goes_to_the_main_scene()
	{
		ToChart();
		AudioSource snd = Sound();
		Behaviour[] loading = { Get<SpriteRenderer>("Loading"), Get<BoxCollider2D>("Loading") };
		Press("back");
		Assert.Equal(0, Show("Share_Scene"));
		Assert.Equal(1, Played(snd, "trainingClick"));
		Press("Next");
		Assert.All(loading, b => Assert.True(b.enabled));
		// Next removes PLevels and loads a scene whose name ends in _Main.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(PLevels)));
		Assert.EndsWith("_Main", Application.loadedLevelName);
		Assert.Equal(1, Played(snd, "click"));
		NoErrors();
	}

	[Fact]
	public void Facebook_share_opens_the_dialog_with_the_five_scores_escaped()
	{
		ToChart();
		Engine.Frame();
		Assert.True(Engine.Tap(Find("facebook_share")));
		string url = Application.openedURLs.Single();
		// The feed dialog carries the app id, link, title and caption form-encoded, with spaces as
		// +, and ends with a redirect to the publisher's store search.
		Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=123&link=http%3A%2F%2Fx.example%2Fa+b&name=My+score&caption=cap&description=", url);
		Assert.EndsWith("&redirect_uri=http%3A%2F%2Fplay.google.com%2Fstore%2Fsearch%3Fq%3Dpub%3Apub", url);
		// Only printable ASCII may remain, so every other character must be escaped.
		Assert.Matches("^[!-~]+$", url);
		// Decoding the description gives one line per level ending in its score, in the chart's
		// order.
		string description = Uri.UnescapeDataString(Regex.Match(url, "description=([^&]*)").Groups[1].Value.Replace('+', ' '));
		Assert.Equal(Scores.Select(s => s + ""), Regex.Matches(description, @": (\d+)\n").Select(m => m.Groups[1].Value));
		NoErrors();
	}

	[Fact]
	public void Rewarded_video_popup_and_locked_levels_bought_with_stars()
	{
		// Twelve stars are saved, and extra adds the popup, its opening button and a buying
		// component on the locks of L1 and L2.
		Menu(prefs: () => PlayerPrefs.SetInt("Stars", 12), extra: () =>
		{
			GameObject popup = Obj("RewardedVideoPopup");
			popup.Add<Animator>();
			foreach (string n in new[] { "WatchNow_Eng", "RewardedVideoUnavailable_Eng", "Close" }) Button(n, popup).Add<RewardedVideoPopUp>();
			Button("RewardedVideo").Add<RewardedVideoPopUp>();
			foreach (string n in new[] { "L1", "L2" })
				Find(n + "/Locked").Add<BoxCollider2D>().gameObject.Add<RewardedVideoPopUp>(r => r.starsUsed = Clip("starsUsed"));
		});
		Transform popup = Find("RewardedVideoPopup").transform;
		bool Watch() { return popup.Find("WatchNow_Eng").gameObject.activeSelf; }
		bool Unavailable() { return popup.Find("RewardedVideoUnavailable_Eng").gameObject.activeSelf; }
		Press("RewardedVideo");
		Assert.Equal(1, Show("RewardedVideoPopup"));
		// With no ad ready the popup shows the unavailable notice; after MakeReady it shows
		// WatchNow instead.
		Assert.True(!Watch() && Unavailable());
		AdsManager.Instance.MakeReady("RewardedVideo");
		Press("RewardedVideo");
		Assert.True(Watch() && !Unavailable());
		Press("WatchNow_Eng");
		Assert.Equal(new[] { "RewardedVideo" }, AdsManager.Instance.requests);
		Press("Close");
		Assert.Equal(0, Show("RewardedVideoPopup"));

		AudioSource snd = Sound();
		GameObject locked = Find("L1/Locked");
		Press("L1/Locked");
		// Buying L1 takes the stars from 12 to 2 and sets its score to 10, its target, which
		// unlocks it.
		Assert.Equal(2, PlayerPrefs.GetInt("Stars"));
		Assert.Equal(10, PlayerPrefs.GetInt("L1"));
		Assert.Equal("2", Get<TextMesh>("Training_Scene/Stars/Txt").text);
		Assert.True(Find("L1").collider2D.enabled && !locked.activeSelf);
		Assert.Equal(1, Played(snd, "starsUsed"));

		Press("L2/Locked");
		// With 2 stars L2 cannot be bought: its target label shows for less than a second, and
		// nothing else changes.
		Assert.Equal(1, Show("L2/Locked/TargetedStars"));
		Engine.RunSeconds(1);
		Assert.Equal(0, Show("L2/Locked/TargetedStars"));
		Assert.Equal(2, PlayerPrefs.GetInt("Stars"));
		Assert.False(Find("L2").collider2D.enabled);
		NoErrors();
	}

	static void Links()
	{
		MainCamera();
		GameObject about = Obj("About_");
		about.Add<Animator>();
		foreach (string n in new[] { "About", "GoBack", "_Amazon", "_Facebook", "_PlayStore", "_Rate", "_Twitter", "_Website", "_Youtube", "_Gmail" })
			Button(n, n == "GoBack" ? about : null).Add<Play_Buttons_Main>(b =>
			{
				b.tap = Clip("tap"); b.gamePackage = "pkg"; b.facebookPage = "page"; b.email = "me@mail.example"; b.playStorePublisher = "pub";
				b.twitterUsername = "user"; b.websiteURL = "http://web.example"; b.youtubeChannelURL = "http://tube.example";
			});
	}

	[Fact]
	public void Play_buttons_open_the_about_page_and_the_links()
	{
		Engine.Reset();
		// Both scenes use Links, but only loading Main asks for an interstitial.
		Engine.AddScene("Settings", Links);
		Engine.AddScene("Main", Links);
		Engine.LoadScene("Settings");
		Engine.Frame();
		Assert.Empty(AdsManager.Instance.requests);
		Engine.LoadScene("Main");
		Engine.Frame();
		Assert.Equal(new[] { "Interstital" }, AdsManager.Instance.requests);
		AudioSource snd = Sound();
		Press("About");
		Assert.Equal(1, Show("About_"));
		Press("GoBack");
		Assert.Equal(0, Show("About_"));
		// Eight link buttons open seven addresses in order, while _Gmail instead puts the email
		// address into the keyboard.
		foreach (string n in new[] { "_Amazon", "_Facebook", "_PlayStore", "_Rate", "_Twitter", "_Website", "_Youtube", "_Gmail" }) Press(n);
		Assert.Equal(new[]
		{
			"http://www.amazon.com/gp/mas/dl/android?p=pkg&showAll=1", "https://www.facebook.com/page", "http://play.google.com/store/search?q=pub:pub",
			"http://play.google.com/store/apps/details?id=pkg", "https://twitter.com/user", "http://web.example", "http://tube.example"
		}, Application.openedURLs);
		Assert.Equal("me@mail.example", TouchScreenKeyboard.last.text);
		// tap plays once for each of the ten presses.
		Assert.Equal(10, Played(snd, "tap"));
		NoErrors();
	}

	[Fact]
	public void A_complete_test_runs_five_timed_levels_to_the_chart_and_its_stars()
	{
		// Targets of 20 and a 3 s timer keep the run short.
		Menu(Enumerable.Repeat(20, 20).ToArray());
		Levels().levelsTiming = 3;
		Press("CompleteTest");
		for (int c = 0; c < 5; c++)
		{
			// The run takes the first level of each category: L0, L4, L8, L12 and L16.
			Assert.Equal("L" + 4 * c, Application.loadedLevelName);
			Engine.Frame();
			PLevels p = Levels();
			p.SetTimer();
			// c correct answers without waiting, each worth the level's step.
			for (int k = 0; k < c; k++) p.StartCoroutine(p.UpdateScore("Correct|noWait"));
			Assert.True(Engine.RunUntil(() => !p.transform.Find("Time").renderer.enabled, 5));
			// The wait after the timer ends lets GameCompleted take the tap.
			Engine.RunSeconds(0.85f);
			Assert.True(Engine.Tap(Find("GameCompleted")));
			Engine.Frame();
		}
		// Level 4c scores c steps of 4c + 1: 0, 5, 18, 39, 68 against 20.
		int[] scores = { 0, 5, 18, 39, 68 };
		Assert.Equal("Tests_Chart", Application.loadedLevelName);
		Assert.Equal(0, Levels().currentLevel);
		Assert.Equal(scores, Enumerable.Range(0, 5).Select(c => PlayerPrefs.GetInt("L" + 4 * c)));
		// Two of the five scores reach 20, so Stars is 10, and the total is 0+5+18+39+68 = 130.
		Engine.RunSeconds(6);
		Assert.Equal(10, PlayerPrefs.GetInt("Stars"));
		Assert.Equal("130", Get<TextMesh>("TotalScore").text);
		NoErrors();
	}
}

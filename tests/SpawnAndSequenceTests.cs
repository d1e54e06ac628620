/*
 * Drives the Sequence, MindReader, MindReader2, CorrectPath, LargestObject and Squares minigames
 * through the simulated Engine and the Scenes helpers, and checks what a player would see and
 * hear. Each game has a Build method that creates the objects and component settings its scripts
 * look up; OpenLevel (or Engine.AddScene) runs it when the scene loads. The Fact then advances
 * frames with RunUntil or RunSeconds and acts with Tap and Touch. Most taps go through TapFree,
 * which first waits for the playing blocker to let taps through. Every Fact ends with NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class SpawnAndSequenceTests
{
	/// <summary>
	/// Matches the object name exactly, so instantiated copies must be asked for as "Name(Clone)".
	/// Returns an empty list when no object matches.
	/// </summary>
	static List<T> All<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.name == name).ToList();
	}

	/// <summary>Runs until the PlayingBlocker lets taps through, calling each on every frame waited.</summary>
	static void Free(Action each = null)
	{
		// Scenes.Free has to be qualified, because an unqualified Free() here would resolve to
		// this method itself. The assertion fails if the blocker is still up when the limit of 25
		// runs out.
		Assert.True(Engine.RunUntil(() => { each?.Invoke(); return Scenes.Free(); }, 25));
	}

	/// <summary>
	/// Fails as soon as Engine.Tap reports that the tap did not reach the object.
	/// </summary>
	static void TapFree(GameObject go, Action each = null) { Free(each); Assert.True(Engine.Tap(go)); }

	/// <summary>
	/// The 0.01 tolerance applies to the distance over all three axes together, so small float
	/// drift from per-frame movement still passes.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }

	// Sequence

	static void BuildSequence()
	{
		// Subject holds the TextMesh whose text Playback reads for the watch and repeat prompts;
		// Subject_Eng is its child.
		Obj("Subject", Obj("Subject_Eng")).Add<TextMesh>();
		Obj("Sequence").Add<Sequence>();
		GameObject docks = Obj("Docks");
		// Four tappable docks under one parent, which Playback walks in child order on every
		// frame.
		for (int d = 1; d <= 4; d++) Button("Dock" + d, docks).Add<Sequence_Dock>();
	}

	/// <summary>Watches a playback: the docks in the order they fade out.</summary>
	static List<GameObject> Playback()
	{
		TextMesh subject = Get<TextMesh>("Subject");
		// Waits for the watch prompt before recording anything, so only the playback phase is
		// observed.
		Assert.True(Engine.RunUntil(() => subject.text == "Watch . . .", 3));
		var played = new List<GameObject>();
		var faded = new HashSet<GameObject>();
		// A dock is recorded each time its alpha drops below 0.5, and it leaves the set once its
		// alpha is back at 0.5 or above. A dock that lights twice is therefore listed twice: Dock2
		// fading, recovering and fading again gives [Dock2, Dock2].
		Assert.True(Engine.RunUntil(() =>
		{
			foreach (Transform dock in Find("Docks").transform)
				if (dock.GetComponent<SpriteRenderer>().color.a >= 0.5f) faded.Remove(dock.gameObject);
				else if (faded.Add(dock.gameObject)) played.Add(dock.gameObject);
			// Stops only when the prompt asks for input and the blocker is down, so the returned
			// list is the whole playback.
			return subject.text == "Repeat the sequence" && Scenes.Free();
		}, 20));
		return played;
	}

	[Fact]
	public void Sequence_grows_by_one_each_round_and_a_wrong_tap_restarts_it()
	{
		OpenLevel("Sequence", BuildSequence);
		var last = new List<GameObject>();
		for (int round = 1; round <= 3; round++)
		{
			List<GameObject> played = Playback();
			// Round n plays n docks, and the first n-1 of them equal the previous round's list, so
			// the sequence only grows at its end.
			Assert.Equal(round, played.Count);
			Assert.Equal(last, played.Take(round - 1));
			foreach (GameObject dock in played) TapFree(dock);
			Assert.True(Engine.RunUntil(() => Show("Correct") == 1, 2));
			// The score accumulates: 2, then 2+4=6, then 6+6=12.
			Assert.Equal(round * (round + 1), Score()); // Correct_2, Correct_4, Correct_6
			last = played;
		}
		List<GameObject> four = Playback();
		TapFree(four[0]);
		// Taps the first dock that is not the expected second one, so this second tap is wrong
		// whichever dock four[1] is.
		TapFree(Find("Docks").transform.Cast<Transform>().First(d => d.gameObject != four[1]).gameObject);
		Assert.Equal(1, Show("Incorrect"));
		// The wrong tap takes 8 from the 12 earned over the three rounds.
		Assert.Equal(12 - 8, Score());
		// One right tap, then the player leaves: the next visit plays from a fresh round.
		TapFree(Assert.Single(Playback()));
		Revisit();
		// Whatever length the fresh playback has, tapping it back in full must show Correct.
		foreach (GameObject dock in Playback()) TapFree(dock);
		Assert.True(Engine.RunUntil(() => Show("Correct") == 1, 2));
		NoErrors();
	}

	// MindReader

	static void BuildMindReader(bool arabic)
	{
		// The mere presence of an object named InArabic switches the scene to Arabic. The Fact
		// confirms the switch by checking that the other language's OK button is gone.
		if (arabic) Obj("InArabic");
		GameObject fx = Engine.Prefab(Obj("BoxFx"));
		var boxes = new Transform[13];
		// Box b sits at x = b, so the x of each BoxFx clone tells which box was destroyed.
		for (int b = 0; b < 13; b++) { boxes[b] = Obj("Box" + b).transform; boxes[b].position = new Vector3(b, 0); }
		// Nineteen message sprites, m0 to m18, shared by all six MindReader components.
		Sprite[] messages = Enumerable.Range(0, 19).Select(m => Sprite("m" + m)).ToArray();
		foreach (string lang in new[] { "Eng", "Ar" })
			foreach (string name in new[] { "MindReader_1_", "MindReader_2_", "OK_" })
			{
				GameObject go = Button(name + lang);
				go.Add<Animator>();
				// Every button carries its own MindReader with the same arrays and clips, so
				// whichever copies survive the language choice have full settings.
				go.Add<MindReader>(m => { m.messages = messages; m.boxes = boxes; m.destroyBoxParticles = fx.transform; m.trainingClick = Clip("trainingClick"); m.click = Clip("click"); m.destroySnd = Clip("destroy"); });
			}
		GameObject loading = Button("Loading");
		// Loading starts hidden and untappable; the last OK tap must turn both back on.
		loading.renderer.enabled = loading.collider2D.enabled = false;
	}

	[Fact]
	public void MindReader_walks_the_tutorial_in_the_scene_language_and_loads_the_main_scene()
	{
		foreach (string lang in new[] { "Eng", "Ar" })
		{
			OpenLevel("MindReader", () => BuildMindReader(lang == "Ar"));
			// One frame lets the scripts run their start-up before the wrong-language OK is
			// checked to be gone.
			Engine.Frame();
			Assert.Null(Find(lang == "Ar" ? "OK_Eng" : "OK_Ar"));
			var shown = new List<string>();
			var fxAt = new HashSet<float>();
			// Polled on every frame of each wait. A message sprite is recorded on the first frame
			// its object is shown with a name not yet seen, and the x of each live BoxFx clone is
			// collected.
			Action watch = () =>
			{
				foreach (string msg in new[] { "MindReader_1_", "MindReader_2_" })
					if (Show(msg + lang) == 1 && !shown.Contains(Get<SpriteRenderer>(msg + lang).sprite.name)) shown.Add(Get<SpriteRenderer>(msg + lang).sprite.name);
				foreach (Transform t in All<Transform>("BoxFx(Clone)")) fxAt.Add(t.position.x);
			};
			// OK_ moves on the steps 0, 4 and 10; any tutorial object the others.
			foreach (string tap in "OK_ 1 1 OK_ 1 1 1 1 OK_ 2".Split())
				TapFree(Find((tap == "OK_" ? tap : "MindReader_" + tap + "_") + lang), watch);
			Free(watch);
			// All nineteen messages must appear exactly once, in order, across the ten taps.
			Assert.Equal(Enumerable.Range(0, 19).Select(m => "m" + m), shown);
			// Only Box5 survives. An effect must have spawned at the x of each of the other twelve
			// boxes, and one destroy sound must have played per removed box: 13 - 1 = 12.
			Assert.Equal(new[] { 5 }, Enumerable.Range(0, 13).Where(b => Find("Box" + b) != null));
			Assert.Equal(Enumerable.Range(0, 13).Where(b => b != 5).Select(b => (float)b), fxAt.OrderBy(x => x));
			Assert.Equal(12, Sound().oneShots.Count(c => c.name == "destroy"));

			// The renderer and collider are fetched before the final tap, which changes the loaded
			// level.
			Renderer loading = Get<Renderer>("Loading");
			Collider2D loadingTap = loading.collider2D;
			TapFree(Find("OK_" + lang));
			Assert.True(loading.enabled && loadingTap.enabled);
			Assert.EndsWith("_Main", Application.loadedLevelName);
			NoErrors();
		}
	}

	// MindReader2

	static void BuildCards()
	{
		// Eight red and four black sprites; cardsSprites is the red ones followed by the black
		// ones, twelve in all.
		Sprite[] red = Enumerable.Range(0, 8).Select(i => Sprite("red" + i)).ToArray(), black = Enumerable.Range(0, 4).Select(i => Sprite("black" + i)).ToArray();
		// The same deck is handed to both MindReader2 components, the one on Cards and the one on
		// OK.
		Action<MindReader2> deck = m => { m.redCards = red; m.blackCards = black; m.cardsSprites = red.Concat(black).ToArray(); };
		GameObject cards = Obj("Cards");
		cards.Add<Animator>();
		// Cards starts untappable; its collider turning on marks the second deal as ready.
		cards.Add<BoxCollider>().enabled = false;
		for (int i = 1; i <= 5; i++)
		{
			// Each slot holds a Card with a Front sprite, plus a disabled disappear effect that
			// the reveal switches on.
			GameObject slot = Obj("Card" + i, cards), card = Obj("Card", slot);
			card.Add<Animator>();
			Obj("Front", card).Add<SpriteRenderer>();
			Obj("CardDisappearEff", slot).Add<Animator>().enabled = false;
		}
		cards.Add(deck);
		GameObject ok = Button("OK");
		ok.renderer.enabled = ok.collider2D.enabled = false;
		ok.Add(deck);
	}

	static Transform Slot(int i) { return Find("Cards").transform.Find("Card" + i); }
	/// <summary>
	/// Reads the Animator integer parameter "Animate", which the game steps through during the
	/// deal, the flip and the reveal.
	/// </summary>
	static int Animate(Component c) { return c.GetComponent<Animator>().GetInteger("Animate"); }
	static List<string> Fronts() { return Enumerable.Range(1, 5).Select(i => Slot(i).Find("Card/Front").GetComponent<SpriteRenderer>().sprite.name).ToList(); }

	[Fact]
	public void MindReader2_deals_five_flips_to_five_new_and_reveals_one_gone()
	{
		// Built with Engine directly instead of OpenLevel, so no level hub or score is involved.
		Engine.Reset();
		Engine.AddScene("MindReader2", BuildCards);
		Engine.LoadScene("MindReader2");
		Engine.Frame();
		List<string> first = Fronts();
		// The first deal is five different cards, two of them red.
		Assert.Equal(5, first.Distinct().Count());
		Assert.Equal(2, first.Count(s => s.StartsWith("red")));
		// OK is hidden with its collider off, so a tap before the deal finishes misses.
		Assert.False(Engine.Tap(Find("OK")));
		Assert.True(Engine.RunUntil(() => Find("OK").renderer.enabled, 10));
		Assert.Equal(1, Animate(Find("Cards").transform));
		Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(1, Animate(Slot(i).Find("Card"))));

		Assert.True(Engine.Tap(Find("OK")));
		// OK flips every card to Animate 2 and deals five distinct fronts, none of them from the
		// first deal; the twelve-sprite deck allows this.
		Assert.True(Engine.RunUntil(() => Find("Cards").collider.enabled, 5));
		Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(2, Animate(Slot(i).Find("Card"))));
		Assert.Equal(5, Fronts().Distinct().Count());
		Assert.Empty(Fronts().Intersect(first));

		Assert.True(Engine.Tap(Find("Cards")));
		// Tapping Cards runs the reveal until Cards reaches Animate 5. Exactly one card is then
		// inactive with its disappear effect running, and the other four are back at Animate 1.
		Assert.True(Engine.RunUntil(() => Animate(Find("Cards").transform) == 5, 25));
		Transform gone = Assert.Single(Enumerable.Range(1, 5).Select(Slot), s => !s.Find("Card").gameObject.activeSelf);
		Assert.True(gone.Find("CardDisappearEff").GetComponent<Animator>().enabled);
		Assert.All(Enumerable.Range(1, 5).Select(Slot).Where(s => s != gone), s => Assert.Equal(1, Animate(s.Find("Card"))));
		NoErrors();
	}

	// CorrectPath

	static void BuildCorrectPath()
	{
		// Two ship prefabs, each a button with a CorrectPath_Ship, handed to the spawner as its
		// ships array.
		Transform[] ships = new[] { "Red", "Blue" }.Select(c => Engine.Prefab(Button("Ship" + c)).transform).ToArray();
		foreach (Transform ship in ships) ship.gameObject.Add<CorrectPath_Ship>();
		Obj("CorrectPath").Add<CorrectPath>(c => c.ships = ships);
		GameObject sw = Button("Switch");
		// Switch carries its own CorrectPath with only the switch sound set. Its Track_A child
		// starts active and Track_B inactive.
		sw.Add<CorrectPath>(c => c.switchSnd = Clip("switch"));
		Obj("Track_A", sw);
		Obj("Track_B", sw).SetActive(false);
		// The gates Trig_Red and Trig_Blue and the four corner arcs are trigger objects that the
		// ships touch.
		foreach (string name in new[] { "Trig_Red", "Trig_Blue", "wArc_BL", "wArc_BR", "wArc_TR", "wArc_TL" }) Button(name);
	}

	static List<CorrectPath_Ship> Ships() { return UnityEngine.Object.FindObjectsOfType(typeof(CorrectPath_Ship)).Cast<CorrectPath_Ship>().ToList(); }

	[Fact]
	public void CorrectPath_spawns_ships_down_the_track_and_switches_swap_pieces()
	{
		OpenLevel("CorrectPath", BuildCorrectPath);
		Assert.True(Engine.RunUntil(() => Ships().Count == 1, 3));
		// Opening the level moves the Levels object to this position and shows its Time display.
		Assert.True(Near(new Vector3(0.46f, -6.78f, -4), Levels().transform.position));
		Assert.True(Levels().transform.Find("Time").renderer.enabled);
		CorrectPath_Ship ship = Ships()[0];
		Assert.True(Near(new Vector3(-5, 8, -0.1f), ship.transform.position));
		var spawns = new List<float> { Time.time };
		// A spawn time is stamped each time the live ship count rises; six spawns must appear
		// within 20.
		Assert.True(Engine.RunUntil(() => { if (Ships().Count > spawns.Count) spawns.Add(Time.time); return spawns.Count == 6; }, 20));
		// Zip pairs each stamp with the one before it, giving five gaps that must each be 1.64 to
		// 3.04.
		Assert.All(spawns.Skip(1).Zip(spawns, (b, a) => b - a), gap => Assert.InRange(gap, 1.64f, 3.04f));

		// Each row is the arc touched and the direction expected afterwards, at 1.5 per second.
		// The ship starts moving down; wArc_BL then sends it right, wArc_BR up, wArc_TR down and
		// wArc_TL right. For wArc_BL, one second moves it by (1.5, 0).
		foreach (var (arc, x, y) in new[] { (null, 0, -1), ("wArc_BL", 1, 0), ("wArc_BR", 0, 1), ("wArc_TR", 0, -1), ("wArc_TL", 1, 0) })
		{
			if (arc != null) Engine.Touch(ship.gameObject, Find(arc));
			Vector3 from = ship.transform.position;
			Engine.RunSeconds(1);
			// The arc name is passed as the failure message, so a failing row names its arc.
			Assert.True(Near(new Vector3(1.5f * x, 1.5f * y), ship.transform.position - from), arc);
		}

		Transform sw = Find("Switch").transform;
		for (int tap = 1; tap <= 2; tap++)
		{
			Assert.True(Engine.Tap(sw.gameObject));
			// Each tap swaps which track is active: after tap 1 only Track_B is active, after tap
			// 2 only Track_A. Each tap also plays one switch sound.
			Assert.Equal(tap == 1, sw.Find("Track_B").gameObject.activeSelf);
			Assert.Equal(tap == 2, sw.Find("Track_A").gameObject.activeSelf);
			Assert.Equal(tap, Sound().oneShots.Count(c => c.name == "switch"));
		}
		NoErrors();
	}

	[Fact]
	public void CorrectPath_own_gate_scores_correct_and_blinks_another_scores_incorrect_and_flashes_black()
	{
		OpenLevel("CorrectPath", BuildCorrectPath);
		// Starting the score at 20 makes both changes visible: the own gate takes it from 20 to
		// 30, then the wrong gate from 30 to 22.
		Levels().lvlsScore[0] = 20;
		foreach (bool own in new[] { true, false })
		{
			Assert.True(Engine.RunUntil(() => Ships().Count == 1, 4));
			CorrectPath_Ship ship = Ships()[0];
			Engine.RunSeconds(0.5f);
			// "ShipRed(Clone)" becomes "ShipRed", and Substring(4) leaves "Red".
			string color = ship.name.Replace("(Clone)", "").Substring(4);
			// When own is true this picks the gate of the ship's colour, otherwise the other gate:
			// a red ship goes to Trig_Red when own is true and to Trig_Blue when it is false.
			GameObject gate = Find(own == (color == "Red") ? "Trig_Red" : "Trig_Blue");
			SpriteRenderer rend = gate.GetComponent<SpriteRenderer>();
			Engine.Touch(ship.gameObject, gate);
			Assert.False(ship.collider2D.enabled || ship.renderer.enabled);
			Assert.Equal(own ? 30 : 22, Score());
			if (!own) Assert.Equal(Color.black, rend.color);
			float least = 1;
			// Tracks the lowest gate alpha until the ship is destroyed. The own gate dips to about
			// 0.5, while the wrong gate, already black, stays opaque; both end white.
			Assert.True(Engine.RunUntil(() => { least = Math.Min(least, rend.color.a); return ship == null; }, 1));
			Assert.Equal(own ? 0.5f : 1, least, 0.05f);
			Assert.Equal(Color.white, rend.color);
		}
		NoErrors();
	}

	// LargestObject

	static void BuildLargest()
	{
		GameObject shape = Engine.Prefab(Obj("Shape"));
		shape.Add<SpriteRenderer>();
		Obj("LargestObject").Add<LargestObject>(l => l.instance = shape.transform);
		// Six docks, each a button with its own LargestObject. Their sprite colours are what Dock
		// and the free-dock search match on.
		for (int d = 1; d <= 6; d++) Button("Dock" + d).Add<LargestObject>();
	}

	/// <summary>
	/// Only fully opaque clones count, so shapes that are already fading out are left out.
	/// </summary>
	static List<SpriteRenderer> Shapes() { return All<SpriteRenderer>("Shape(Clone)").Where(s => s.color.a == 1).ToList(); }
	static GameObject Dock(Color c) { return Enumerable.Range(1, 6).Select(d => Find("Dock" + d)).First(d => d.GetComponent<SpriteRenderer>().color == c); }

	[Fact]
	public void LargestObject_tapping_the_largest_colour_scores_correct_another_incorrect_a_missing_one_nothing()
	{
		OpenLevel("LargestObject", BuildLargest);
		Assert.True(Engine.RunUntil(() => Shapes().Count > 0, 3));
		Levels().lvlsScore[0] = 20;
		// Sorted by x scale with the largest first, so shapes[0] is the right answer and shapes[1]
		// a wrong one.
		List<SpriteRenderer> shapes = Shapes().OrderByDescending(s => s.transform.localScale.x).ToList();
		Assert.InRange(shapes.Count, 2, 6);
		Assert.Equal(shapes.Count, shapes.Select(s => s.color.ToString()).Distinct().Count());
		Vector3 size = shapes[0].transform.localScale, turn = shapes[0].transform.eulerAngles;
		Engine.RunSeconds(0.1f);
		// The largest shape keeps growing and turning as time runs.
		Assert.True(shapes[0].transform.localScale.x > size.x && shapes[0].transform.eulerAngles != turn);

		// Picks a dock whose colour no live shape has; tapping it changes neither the score nor
		// the shapes.
		GameObject free = Enumerable.Range(1, 6).Select(d => Find("Dock" + d)).First(d => !Shapes().Any(s => s.color == d.GetComponent<SpriteRenderer>().color));
		// The sound count is taken before the free-dock tap, so the later +2 also shows that this
		// tap played nothing.
		int sounds = Sound().oneShots.Count;
		Assert.True(Engine.Tap(free));
		Assert.Equal(20, Score());
		Assert.Equal(shapes.Count, Shapes().Count);

		Assert.True(Engine.Tap(Dock(shapes[1].color)));
		Assert.Equal(12, Score());
		Color fading = shapes[1].color;
		// The wrong shape starts fading, and with its alpha reset to 1 its colour is magenta.
		Assert.True(fading.a < 1);
		fading.a = 1;
		Assert.Equal(Color.magenta, fading);
		Assert.True(Engine.Tap(Dock(shapes[0].color)));
		Assert.Equal(22, Score());
		// Both tapped shapes must be destroyed within 0.5.
		Assert.True(Engine.RunUntil(() => shapes[0] == null && shapes[1] == null, 0.5f));
		Assert.Equal(sounds + 2, Sound().oneShots.Count);
		Assert.DoesNotContain(shapes[0], Shapes());
		NoErrors();
	}

	[Fact]
	public void LargestObject_a_shape_grown_past_one_and_a_half_counts_as_a_miss()
	{
		OpenLevel("LargestObject", BuildLargest);
		Assert.True(Engine.RunUntil(() => Shapes().Count > 0, 3));
		Levels().lvlsScore[0] = 20;
		// With no taps, the first shape to grow past the size limit costs 8, taking the score from
		// 20 to 12.
		Assert.True(Engine.RunUntil(() => Score() != 20, 5));
		Assert.Equal(12, Score());
		// Exactly one clone is fading, and it is the one grown past 1.5; every opaque shape is
		// still at or below 1.5.
		SpriteRenderer missed = Assert.Single(All<SpriteRenderer>("Shape(Clone)"), s => s.color.a < 1);
		Assert.True(missed.transform.localScale.x > 1.5f);
		Assert.True(Shapes().All(s => s.transform.localScale.x <= 1.5f));
		NoErrors();
	}

	// Squares

	static void BuildSquares()
	{
		GameObject shape = Engine.Prefab(Obj("Shape"));
		shape.Add<SpriteRenderer>();
		shape.Add<Rigidbody2D>();
		shape.Add<Squares_Dock>();
		// Of the three sprites, only the one whose name starts with "Squares" counts as a square
		// in this Fact.
		Obj("Squares").Add<Squares>(s => { s.shapeInst = shape.transform; s.force = 300; s.shapes = new[] { Sprite("Squares_0"), Sprite("circles_0"), Sprite("triangles_0") }; });
		Button("DeadZone");
	}

	[Fact]
	public void Squares_a_tapped_square_scores_correct_another_shape_incorrect_and_deadzone_removes()
	{
		OpenLevel("Squares", BuildSquares);
		// Returns the first clone whose sprite is a square (true) or is not (false), or null if
		// there is none yet.
		Func<bool, SpriteRenderer> pick = square => All<SpriteRenderer>("Shape(Clone)").FirstOrDefault(s => s.sprite.name.StartsWith("Squares") == square);
		Assert.True(Engine.RunUntil(() => pick(true) != null && pick(false) != null, 10));
		foreach (SpriteRenderer s in All<SpriteRenderer>("Shape(Clone)"))
		{
			// Every shape starts at y -5.44, moving up at 6 with a sideways speed within 2.4
			// either way and a spin of 200.
			Assert.Equal(-5.44f, s.transform.position.y);
			Assert.Equal(6, s.rigidbody2D.velocity.y, 0.01f);
			Assert.InRange(s.rigidbody2D.velocity.x, -2.4f, 2.4f);
			Assert.Equal(200, s.rigidbody2D.angularVelocity);
		}
		SpriteRenderer square = pick(true), other = pick(false);
		foreach (SpriteRenderer s in new[] { square, other })
		{
			Assert.True(Engine.Tap(s.gameObject));
			// The square adds 10, then the other shape takes 8: 0 to 10 to 2.
			Assert.Equal(s == square ? 10 : 2, Score());
			// A tapped shape loses its collider and its upward speed and falls with gravity scale
			// 2.5. A square turns translucent white; any other shape turns black.
			Assert.False(s.collider2D.enabled);
			Assert.Equal(0, s.rigidbody2D.velocity.y);
			Assert.Equal(2.5f, s.rigidbody2D.gravityScale);
			Assert.Equal(s == square ? new Color(1, 1, 1, 0.6f) : Color.black, s.color);
		}
		Engine.Touch(square.gameObject, other.gameObject);
		// Unity's bool conversion is false for a destroyed object. Two shapes touching each other
		// both survive, while DeadZone destroys the shape that reaches it.
		Assert.True(square && other);
		Engine.Touch(other.gameObject, Find("DeadZone"));
		Assert.True(square && !other);
		NoErrors();
	}
}

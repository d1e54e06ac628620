/*
 * Plays each choice mini-game in a built scene, reading the board the way a player would to pick a
 * right or a wrong choice. Each Build method makes the objects a game finds by name and adds its
 * component, and is handed to OpenLevel; Wait then blocks until the game takes input and the level
 * timer is shown. Play runs one right and one wrong tap against the shared score, rating and
 * feedback popups. A second test per game checks that game's own rules over several rounds. A
 * choice is any child or grandchild of a root whose collider is enabled, so hidden or unused slots
 * never count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class ChoiceGamesTests
{
	/// <summary>
	/// Passed as answerDegreesTime; with 2 and 4, a right tap at once rates Quick, one after 2 s
	/// Slow and one after 4 s VerySlow, as the Play calls expect.
	/// </summary>
	static readonly float[] Times = { 2, 4 };
	static readonly Color[] Colors = { Color.red, Color.green, Color.blue, Color.yellow };
	/// <summary>
	/// English ordinals, then Arabic ones in the same order, so an index modulo 4 gives the
	/// position asked for in either language.
	/// </summary>
	static readonly string[] Ordinals = { "1st", "2nd", "3rd", "4th", "الأول", "الثاني", "الثالث", "الرابع" };

	static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => Sprite(name + i)).ToArray();
	static SpriteRenderer R(GameObject g) => g.GetComponent<SpriteRenderer>();
	static string Text(string name) => Get<TextMesh>(name).text;
	static bool TimerOn() => Levels().transform.Find("Time").renderer.enabled;
	/// <summary>
	/// At most eight seconds; also requiring the timer keeps a round that is free but not yet timed
	/// from counting as ready.
	/// </summary>
	static void Wait(Func<bool> ready) => Assert.True(Engine.RunUntil(() => ready() && TimerOn(), 8));
	static Func<bool> Shown(string root) => () => Free() && Show(root) == 1;
	/// <summary>
	/// Yields each child of root followed by that child's own children, two levels deep, without
	/// root itself.
	/// </summary>
	static IEnumerable<GameObject> All(string root) => Find(root).transform.Cast<Transform>().SelectMany(t => t.Cast<Transform>().Prepend(t)).Select(t => t.gameObject);
	static IEnumerable<GameObject> Choices(string root) => All(root).Where(g => g.collider2D != null && g.collider2D.enabled);
	static GameObject Anim(string name, GameObject parent = null) => Obj(name, parent).Add<Animator>().gameObject;
	static (Sprite, Color) Look(GameObject g) => (R(g).sprite, R(g).color);
	static void Tap(GameObject g)
	{
		Assert.True(Engine.Tap(g));
		Engine.RunSeconds(0.5f);
	}
	// A choice with its script and a background.
	static T Choice<T>(string name, GameObject row, bool on) where T : MonoBehaviour
	{
		GameObject c = Button(name, row);
		c.collider2D.enabled = on;
		Obj("BG", c).Add<SpriteRenderer>();
		return c.Add<T>();
	}

	// After the start delay: a right tap after wait seconds, then a wrong one next round.
	static void Play(float delay, Func<bool> ready, Func<bool, GameObject> choice, float wait, string rating, string flash = "BG")
	{
		// The ready check must stay false for the whole start delay, with no timer, before the
		// first round. The right tap must block input at once (the game stops being Free, or
		// MakeMe_Choice.click is set) and flash green on the choice's BG child, on the choice
		// itself when flash is empty, or go unchecked when flash is null. The wrong tap then takes
		// the score from 10 to 2 and vibrates the device once.
		Assert.False(Engine.RunUntil(ready, delay));
		Assert.False(TimerOn());
		Wait(ready);
		Engine.RunSeconds(wait);
		var right = choice(true);
		Assert.True(Engine.Tap(right));
		Assert.True(!Free() || MakeMe_Choice.click);
		if (flash != null) Assert.Equal(Color.green, R(flash == "" ? right : right.transform.Find(flash).gameObject).color);
		Engine.RunSeconds(0.5f);
		Assert.Equal(10, Score());
		Assert.Equal(1, Show("Correct"));
		Assert.Equal(rating, Rating());
		Wait(ready);
		Tap(choice(false));
		Assert.Equal(2, Score());
		Assert.Equal(1, Show("Incorrect"));
		Assert.Equal(1, Handheld.vibrations);
		Wait(ready);
		NoErrors();
	}

	// Balance: three balances and a choice row, rebuilt from prefabs each round.
	static void BuildBalance()
	{
		// cases holds eight flags, and the test below takes the single true one as the round's
		// case; balance and balancePrefabs are filled in the loop.
		Balance b = Obj("BalanceControl").Add<Balance>(c =>
		{
			c.cases = new bool[8]; c.answerDegreesTime = Times; c.balanceEqu = Sprite("equ");
			c.fruits = Sprites("f", 4); c.toons = Sprites("t", 4); c.coffee = Sprites("c", 4);
			c.animals = Sprites("a", 4); c.balls = Sprites("b", 4); c.studies = Sprites("s", 4);
			c.balance = new Transform[3]; c.balancePrefabs = new Transform[3];
			c.balancePos = new[] { new Vector3(-4, 0), Vector3.zero, new Vector3(4, 0) };
		});
		for (int i = 0; i < 3; i++)
		{
			// Each balance i gets a scene object and a prefab B<i> holding a scale with two pans;
			// slot pan_n_s is item s of n, so a pan has 1+2+3+4 = 10 slots.
			b.balance[i] = Anim("Balance" + i).transform;
			GameObject prefab = Anim("B" + i);
			GameObject scale = Obj("Balance", prefab);
			scale.Add<SpriteRenderer>();
			foreach (string pan in new[] { "Heaviest", "Lightest" })
			{
					GameObject p = Obj(pan, scale);
				p.transform.localPosition = new Vector3(0, pan == "Heaviest" ? -1 : i == 1 ? 2 : 1); // light pans: the middle one higher
				for (int n = 1; n <= 4; n++)
					for (int s = 1; s <= n; s++) Obj(pan + "_" + n + "_" + s, p).Add<SpriteRenderer>();
			}
			// The prefab is what appears as B<i>(Clone) in the rounds the tests read.
			b.balancePrefabs[i] = Engine.Prefab(prefab).transform;
		}
		Anim("Balance_Choices");
		GameObject row = Anim("Row");
		// Nine choices in rows of two, three and four, all starting disabled, so only the ones the
		// game enables count.
		for (int n = 2; n <= 4; n++)
			for (int j = 1; j <= n; j++)
			{
				var c = Choice<Balance_Choice>("Choice_" + n + "_" + j, row, false);
				c.normalBG = Sprite("normal"); c.clickedBG = Sprite("clicked");
			}
		b.choicesPrefab = Engine.Prefab(row).transform;
	}

	/// <summary>
	/// Clones that exist but whose Animator has Show 0 are skipped.
	/// </summary>
	static IEnumerable<Transform> Balances() => new[] { 0, 1, 2 }.Select(i => Find("B" + i + "(Clone)")).Where(g => g != null && g.GetComponent<Animator>().GetInteger("Show") == 1).Select(g => g.transform);
	static Sprite[] Pan(Transform b, string pan) => b.Find("Balance/" + pan).Cast<Transform>().Select(t => R(t.gameObject).sprite).Where(s => s != null).ToArray();
	/// <summary>
	/// A balance counts as level when its scale renderer has a sprite.
	/// </summary>
	static bool Level(Transform b) => R(b.Find("Balance").gameObject).sprite != null;

	// The heaviest as a player reads it: one kind of item outweighs (or balances more than) as
	// many items or more on the other pan; the answer wins so and never loses.
	static GameObject BalanceChoice(bool right)
	{
		List<Sprite> won = new(), lost = new();
		foreach (Transform b in Balances())
		{
			Sprite[] h = Pan(b, "Heaviest"), l = Pan(b, "Lightest");
			// A level balance needs strictly more items on the light pan: one kind, 2 on Heaviest
			// against 3 on Lightest, wins when level, while a tipped balance wins with 2 against
			// 2. Any item on a losing pan is ruled out, and Single fails unless exactly one winner
			// is left.
			if (h.Distinct().Count() == 1 && l.Length >= h.Length + (Level(b) ? 1 : 0)) { won.Add(h[0]); lost.AddRange(l); }
		}
		Sprite heaviest = won.Except(lost).Single();
		return Choices("Row(Clone)").First(g => (R(g).sprite == heaviest) == right);
	}

	[Fact]
	public void Balance_right_then_wrong_choice()
	{
		OpenLevel("Balance", BuildBalance);
		Play(1.7f, Free, BalanceChoice, 0, "Quick", null);
	}

	[Fact]
	public void Balance_builds_all_eight_cases_and_the_heaviest_is_right_in_each()
	{
		OpenLevel("Balance", BuildBalance);
		// 600 s keeps the level timer from ending within up to 80 rounds.
		Levels().levelsTiming = 600;
		var control = Get<Balance>("BalanceControl");
		var cases = new HashSet<int>();
		int rounds = 0;
		// Rounds continue until all eight cases have been seen, with 80 as a bound so that a case
		// never drawn fails the count check instead of looping.
		for (; cases.Count < 8 && rounds < 80; rounds++)
		{
			Wait(Free);
			// The round's case is the index of its true flag.
			int c = Array.IndexOf(control.cases, true);
			cases.Add(c);
			var shown = Balances().ToArray();
			// Cases 0, 2, 6 and 7 show only the middle balance, and cases 1, 3, 4 and 5 show the
			// two outer ones.
			Assert.Equal(c == 0 || c == 2 || c > 5 ? "B1(Clone)" : "B0(Clone)B2(Clone)", string.Concat(shown.Select(t => t.name)));
			// Cases 2 and 5 level one balance, its pans at one height.
			Assert.Equal(c == 2 || c == 5 ? 1 : 0, shown.Count(Level));
			foreach (Transform t in shown.Where(Level))
				Assert.Equal(t.Find("Balance/Lightest").position.y, t.Find("Balance/Heaviest").position.y);
			// The row shows each item on the pans once.
			Assert.Equal(shown.SelectMany(t => Pan(t, "Heaviest").Concat(Pan(t, "Lightest"))).Distinct().OrderBy(s => s.name),
				Choices("Row(Clone)").Select(g => R(g).sprite).OrderBy(s => s.name));
			Tap(BalanceChoice(true));
		}
		Assert.Equal(8, cases.Count);
		// Every round was a right tap worth 10.
		Assert.Equal(10 * rounds, Score());
		NoErrors();
	}

	// Distance: two runners and three number choices.
	static void BuildDistance()
	{
		// Each runner has a position text and an animated child of its own name.
		GameObject scene = Anim("Scene");
		foreach (string runner in new[] { "Tom", "Jerry" })
		{
			GameObject r = Obj(runner, scene);
			Obj(runner + "_Pos", r).Add<TextMesh>();
			Anim(runner, r);
		}
		Anim("SceneCut");
		GameObject row = Anim("Distance_Choices");
		for (int i = 1; i <= 3; i++) Choice<Distance_Choice>("Choice_" + i, row, true).gameObject.Add<TextMesh>();
		Obj("Distance").Add<Distance>(d => d.answerDegreesTime = Times);
	}

	/// <summary>
	/// Turns a shown position into metres: "1.25 km" is 1250 and "840 m" is 840.
	/// </summary>
	static float Metres(string t) => float.Parse(t.Split(' ')[0]) * (t.EndsWith(" km") ? 1000 : 1);
	/// <summary>
	/// Rounded to tens: 1250 and 843 differ by 407, 40.7 rounds to 41, and the gap is 410.
	/// </summary>
	static int Gap() => (int)Math.Round((Metres(Text("Jerry_Pos")) - Metres(Text("Tom_Pos"))) / 10) * 10;
	static string[] Numbers() => Choices("Distance_Choices").Select(g => g.GetComponent<TextMesh>().text).ToArray();
	/// <summary>
	/// The right pick is the choice whose text is the gap; a wrong one is any other.
	/// </summary>
	static GameObject DistanceChoice(bool right) => Choices("Distance_Choices").First(g => (g.GetComponent<TextMesh>().text == Gap() + "") == right);

	[Fact]
	public void Distance_right_then_wrong_choice()
	{
		OpenLevel("Distance", BuildDistance);
		Play(5, Free, DistanceChoice, 2, "Slow");
	}

	[Fact]
	public void Distance_runners_move_two_seconds_and_one_choice_is_the_gap()
	{
		OpenLevel("Distance", BuildDistance);
		var shown = new List<string>();
		// Both texts are recorded every frame until the game is free, and texts that are still
		// empty are dropped afterwards.
		Wait(() => { shown.Add(Text("Tom_Pos")); shown.Add(Text("Jerry_Pos")); return Free(); });
		shown.RemoveAll(t => t == "");
		// 200 m a second for 2 s; from 1000 m on the position is shown in km.
		Assert.InRange(Metres(shown[^2]) - Metres(shown[0]), 385, 405);
		Assert.All(shown, t => Assert.Matches(Metres(t) < 1000 ? @"^\d+ m$" : @"^\d\.\d\d km$", t));
		int gap = Gap();
		// The decoys: never the answer, never each other.
		var distance = Get<Distance>("Distance");
		// Clearing the texts before each of 3000 redraws ensures that SetChoices writes all three,
		// and every draw must hold the gap once among three different numbers.
		for (int i = 0; i < 3000; i++)
		{
			foreach (GameObject c in Choices("Distance_Choices")) c.GetComponent<TextMesh>().text = null;
			distance.SetChoices();
			Assert.Single(Numbers(), gap + "");
			Assert.Equal(3, Numbers().Distinct().Count());
		}
		NoErrors();
	}

	// MagicRule: two rows of three shapes and four choices.
	static void BuildMagicRule()
	{
		// Left and right rows of three shape renderers, four enabled choices, and a MagicRule with
		// four sprites and the four colours.
		GameObject shapes = Anim("Shapes");
		foreach (string side in new[] { "LeftShapes", "RightShapes" })
		{
			GameObject row = Obj(side, shapes);
			for (int i = 1; i <= 3; i++) Obj("Shape" + i, row).Add<SpriteRenderer>();
		}
		GameObject choices = Anim("MagicRule_Choices");
		for (int i = 1; i <= 4; i++) Choice<MagicRule_Choice>("Choice_" + i, choices, true);
		Obj("MagicRule").Add<MagicRule>(m => { m.sprites = Sprites("s", 4); m.colors = Colors; m.answerDegreesTime = Times; });
	}

	static SpriteRenderer[] Row(string side) => Enumerable.Range(1, 3).Select(i => Get<SpriteRenderer>(side + "Shapes/Shape" + i)).ToArray();
	// The hidden shape as a player reads it: its pair's colour (the slot of its left colour); the
	// pair's sprite where the left pair shares one, else the left sprite above it.
	static (Sprite, Color) Hidden()
	{
		SpriteRenderer[] l = Row("Left"), r = Row("Right");
		// With left slots 0 and 2 both red and right slot 2 hidden, p is 0; the answer takes right
		// slot 0's colour, and right slot 0's sprite if left 0 and left 2 share a sprite,
		// otherwise left 2's sprite.
		int h = Array.FindIndex(r, x => !x.enabled), p = Enumerable.Range(0, 3).First(k => k != h && l[k].color == l[h].color);
		return (l[h].sprite == l[p].sprite ? r[p].sprite : l[h].sprite, r[p].color);
	}
	static GameObject MagicRuleChoice(bool right) => Choices("MagicRule_Choices").First(g => (Look(g) == Hidden()) == right);

	[Fact]
	public void MagicRule_right_then_wrong_choice()
	{
		OpenLevel("MagicRule", BuildMagicRule);
		Play(3.1f, Free, MagicRuleChoice, 4, "VerySlow");
	}

	[Fact]
	public void MagicRule_hides_one_of_the_right_pair_and_only_its_copy_is_right()
	{
		OpenLevel("MagicRule", BuildMagicRule);
		for (int n = 1; n <= 6; n++)
		{
			Wait(Free);
			SpriteRenderer[] left = Row("Left"), right = Row("Right");
			// The hidden shape keeps its sprite and colour while disabled, which lets the test
			// compare it with Hidden.
			var hidden = Assert.Single(right, r => !r.enabled);
			int h = Array.IndexOf(right, hidden);
			// The right pair's colour is not the left pair's.
			Assert.Equal(2, right.Count(s => s.color == hidden.color));
			Assert.NotEqual(left[h].color, hidden.color);
			Assert.Equal(Hidden(), (hidden.sprite, hidden.color));
			Assert.Single(Choices("MagicRule_Choices"), g => Look(g) == Hidden());
			Tap(MagicRuleChoice(true));
			// The right tap shows the hidden shape again.
			Assert.True(right[h].enabled);
			Assert.Equal(10 * n, Score());
		}
		NoErrors();
	}

	// MakeMe and Expressions: a face's name and 2 to 4 faces.
	static Action BuildMakeMe(string name) => () =>
	{
		GameObject level = Obj("Level");
		// The face names are the sprite names, so the shown text matches exactly one face sprite.
		Obj(name, level).Add<MakeMe>(m => { m.faces = Sprites("face", 8); m.facesNames = m.faces.Select(f => f.name).ToArray(); m.answerDegreesTime = Times; });
		Obj(name + "Txt", level).Add<TextMesh>();
		GameObject row = Anim(name + "_Choices");
		for (int n = 2; n <= 4; n++)
			for (int i = 1; i <= n; i++) Choice<MakeMe_Choice>("Choice_" + n + "_" + i, row, false);
	};

	/// <summary>
	/// Ready once no tap is pending and the row is shown.
	/// </summary>
	static Func<bool> FacesReady(string name) => () => !MakeMe_Choice.click && Show(name + "_Choices") == 1;
	static Func<bool, GameObject> Face(string name) => right => Choices(name + "_Choices").First(g => (R(g).sprite.name == Text(name + "Txt")) == right);

	[Fact]
	public void MakeMe_right_then_wrong_choice()
	{
		OpenLevel("MakeMe", BuildMakeMe("MakeMe"));
		Play(1.9f, FacesReady("MakeMe"), Face("MakeMe"), 0, "Quick", "");
		// A tap, then the player leaves during its feedback: the next visit takes taps again.
		Assert.True(Engine.Tap(Face("MakeMe")(true)));
		// FacesReady needs click cleared, so this fails if the pending tap outlives the visit.
		Revisit();
		Assert.True(Engine.RunUntil(FacesReady("MakeMe"), 4));
	}

	[Fact]
	public void Expressions_shows_two_to_four_faces_and_takes_one_tap_at_a_time()
	{
		OpenLevel("Expressions", BuildMakeMe("Expressions"));
		var counts = new HashSet<int>();
		for (int n = 1; n <= 8; n++)
		{
			Wait(FacesReady("Expressions"));
			var faces = Choices("Expressions_Choices").Select(g => R(g).sprite).ToArray();
			counts.Add(faces.Length);
			// Enabled choices match the slots holding a sprite, so unused slots are both disabled
			// and empty.
			Assert.Equal(faces.Length, All("Expressions_Choices").Count(g => R(g).sprite != null));
			Assert.Equal(faces.Length, faces.Distinct().Count());
			// The wrong face is picked before the right tap changes the round; tapped during the
			// feedback, it must neither score nor show Incorrect.
			var wrong = Face("Expressions")(false);
			Tap(Face("Expressions")(true));
			Tap(wrong);
			Assert.Equal(10 * n, Score());
			Assert.Equal(0, Show("Incorrect"));
		}
		// Eight rounds are expected to show every count from two to four.
		Assert.Equal(new[] { 2, 3, 4 }, counts.OrderBy(c => c));
		NoErrors();
	}

	// Order: 2 to 4 shapes shown one by one, then asked by position.
	static Action BuildOrder(bool arabic) => () =>
	{
		// With arabic, the scene gets an InArabic object and a Subject_Ar parent, and the Arabic
		// test expects Arabic ordinals in OrderTxt.
		if (arabic) Obj("InArabic");
		GameObject docks = Obj("Docks"), subject = Obj(arabic ? "Subject_Ar" : "Subject_Eng"), row = Anim("Order_Choices");
		Obj("OrderTxt", subject).Add<TextMesh>();
		Obj("Subject", subject).Add<TextMesh>();
		Obj("Choices_BG", row);
		for (int n = 2; n <= 4; n++)
		{
			GameObject d = Obj("Docks" + n, docks), c = Obj("Choices_" + n, row);
			for (int i = 1; i <= n; i++) { Obj("Dock" + i, d).Add<SpriteRenderer>(); Choice<Order_Choice>("Choice_" + i, c, false); }
		}
		Obj("Order").Add<Order>(o => { o.sprites = Sprites("s", 3); o.colors = Colors; o.answerDegreesTime = Times; });
		// watched is static and would otherwise carry shapes over from an earlier test.
		watched.Clear();
	};

	static readonly List<(SpriteRenderer dock, (Sprite, Color) look)> watched = new();
	// Notes each shape as a dock shows it.
	static bool Watch()
	{
		// The first dock under Docks with a sprite is the one showing now; it is noted only when
		// it differs from the last one noted, so a shape shown over many frames counts once.
		SpriteRenderer dock = All("Docks").Select(R).FirstOrDefault(r => r != null && r.sprite != null);
		if (dock != null && (watched.Count == 0 || watched[^1].dock != dock)) watched.Add((dock, Look(dock.gameObject)));
		return Free();
	}
	static bool OrderReady() => Watch() && Show("Order_Choices") == 1;
	static GameObject OrderChoice(bool right)
	{
		// The last N shapes watched belong to this round, N being the choice count; with 10
		// watched, 3 choices and "2nd" (index 1), the asked shape is watched[8].
		var asked = watched[watched.Count - Choices("Order_Choices").Count() + Array.IndexOf(Ordinals, Text("OrderTxt")) % 4].look;
		return Choices("Order_Choices").First(g => (Look(g) == asked) == right);
	}

	[Fact]
	public void Order_right_then_wrong_choice()
	{
		OpenLevel("Order", BuildOrder(false));
		Play(4.4f, OrderReady, OrderChoice, 2, "Slow");
	}

	[Fact]
	public void Order_in_Arabic_asks_by_Arabic_word_for_shapes_shown_one_by_one()
	{
		OpenLevel("Order", BuildOrder(true));
		Levels().levelsTiming = 600;
		var counts = new HashSet<int>();
		for (int n = 1; n <= 8; n++)
		{
			int before = watched.Count;
			Wait(OrderReady);
			// The shapes watched this round match the number of choices and all have different
			// colours.
			int r = watched.Count - before;
			counts.Add(r);
			Assert.Equal(r, Choices("Order_Choices").Count());
			Assert.Equal(r, watched.Skip(before).Select(w => w.look.Item2).Distinct().Count());
			Assert.Contains(Text("OrderTxt"), Ordinals.Skip(4));
			Tap(OrderChoice(true));
			Assert.Equal(10 * n, Score());
		}
		Assert.Equal(new[] { 2, 3, 4 }, counts.OrderBy(c => c));
		NoErrors();
	}

	// Reflection: a shape on the left dock, four turned copies, one mirrored.
	static void BuildReflection()
	{
		GameObject docks = Anim("Docks");
		Obj("Dock_Left", docks).Add<SpriteRenderer>();
		Obj("Dock_Right", docks).Add<SpriteRenderer>();
		GameObject row = Anim("Reflection_Choices");
		// Each Choice_i copy is only a picture; its BG_i button takes the tap.
		for (int i = 1; i <= 4; i++) { Obj("Choice_" + i, row).Add<SpriteRenderer>(); Button("BG_" + i, row).Add<Reflection_Choice>(); }
		Obj("Reflection").Add<Reflection>(r =>
		{
			r.sprites = Sprites("s", 3); r.spriteSameRef_Y = new[] { r.sprites[0] }; r.colors = Colors;
			r.angles = new[] { 0, 45, 90, 135, 180, 225, 270, 315 }; r.unknown = Sprite("unknown"); r.answerDegreesTime = Times;
		});
	}

	static Transform Copy(int i) => Find("Choice_" + i).transform;
	/// <summary>
	/// The mirrored copy has a negative x scale, and its BG button is the right tap.
	/// </summary>
	static GameObject Mirror(bool right) => Find("BG_" + Enumerable.Range(1, 4).First(i => (Copy(i).localScale.x < 0) == right));

	[Fact]
	public void Reflection_right_then_wrong_choice()
	{
		OpenLevel("Reflection", BuildReflection);
		Play(2.9f, Shown("Reflection_Choices"), Mirror, 0, "Quick", "");
	}

	[Fact]
	public void Reflection_mirrors_one_copy_at_the_dock_angle_and_its_tap_fills_the_dock()
	{
		OpenLevel("Reflection", BuildReflection);
		for (int n = 1; n <= 6; n++)
		{
			Wait(Shown("Reflection_Choices"));
			var look = Look(Find("Dock_Left"));
			float angle = Find("Docks").transform.localEulerAngles.z;
			Assert.Equal("unknown", R(Find("Dock_Right")).sprite.name);
			var copies = Enumerable.Range(1, 4).Select(Copy).ToArray();
			Assert.All(copies, c => Assert.Equal(look, Look(c.gameObject)));
			var mirrored = Assert.Single(copies, c => c.localScale.x < 0);
			Assert.Equal(angle, mirrored.localEulerAngles.z);
			var turns = copies.Where(c => c != mirrored).Select(c => c.localEulerAngles.z).ToArray();
			Assert.Equal(3, turns.Distinct().Count());
			// Every other copy is turned from the dock angle by an amount that is not a multiple
			// of 90, such as 45 or 135 degrees.
			Assert.All(turns, t => Assert.NotEqual(0, (t - angle) % 90));
			Tap(Mirror(true));
			// The tap puts the shown shape into Dock_Right in place of the unknown sprite.
			Assert.Equal(look, Look(Find("Dock_Right")));
			Assert.Equal(10 * n, Score());
		}
		NoErrors();
	}
}

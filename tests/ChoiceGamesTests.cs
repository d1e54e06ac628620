using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class ChoiceGamesTests
{
	static readonly float[] Times = { 2, 4 };
	static readonly Color[] Colors = { Color.red, Color.green, Color.blue, Color.yellow };
	static readonly string[] Ordinals = { "1st", "2nd", "3rd", "4th", "الأول", "الثاني", "الثالث", "الرابع" };

	static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => Sprite(name + i)).ToArray(); }
	static SpriteRenderer R(GameObject g) { return g.GetComponent<SpriteRenderer>(); }
	static string Text(string name) { return Get<TextMesh>(name).text; }
	static bool Open() { return !Find("PlayingBlocker").collider.enabled; }
	static bool TimerOn() { return Levels().transform.Find("Time").renderer.enabled; }
	static void Wait(Func<bool> ready) { Assert.True(Engine.RunUntil(() => ready() && TimerOn(), 8)); }
	static Func<bool> Shown(string root) { return () => Open() && Show(root) == 1; }
	static IEnumerable<GameObject> All(string root) { return Find(root).transform.Cast<Transform>().SelectMany(t => t.Cast<Transform>().Prepend(t)).Select(t => t.gameObject); }
	static IEnumerable<GameObject> Choices(string root) { return All(root).Where(g => g.collider2D != null && g.collider2D.enabled); }
	static GameObject Button(string name, GameObject parent, bool on)
	{
		GameObject b = Scenes.Button(name, parent);
		b.collider2D.enabled = on;
		return b;
	}

	/// <summary>Waits out the start delay, taps the right choice after wait seconds, then a wrong one in the next round.</summary>
	static void Play(float delay, Func<bool> ready, Func<bool, GameObject> choice, float wait, string rating, string flash = "BG")
	{
		Assert.False(Engine.RunUntil(ready, delay));
		Assert.False(TimerOn());
		Assert.True(Engine.RunUntil(() => ready() && TimerOn(), 5));
		Engine.RunSeconds(wait);
		GameObject right = choice(true);
		Assert.True(Engine.Tap(right));
		Assert.True(!Open() || MakeMe_Choice.click);
		if (flash != null) Assert.Equal(Color.green, R(flash == "" ? right : right.transform.Find(flash).gameObject).color);
		Engine.RunSeconds(0.5f);
		Assert.Equal(10, Score());
		Assert.Equal(1, Show("Correct"));
		Assert.Equal(rating, Rating());
		Assert.True(Engine.RunUntil(ready, 10));
		Assert.True(Engine.Tap(choice(false)));
		Engine.RunSeconds(0.5f);
		Assert.Equal(2, Score());
		Assert.Equal(1, Show("Incorrect"));
		Assert.Equal(1, Handheld.vibrations);
		Assert.True(Engine.RunUntil(ready, 10));
		NoErrors();
	}

	// Balance: three balances and a choice row, all made again from prefabs each round.
	static void BuildBalance()
	{
		Balance b = Obj("BalanceControl").Add<Balance>(c =>
		{
			c.cases = new bool[8]; c.answerDegreesTime = Times; c.balanceEqu = Sprite("equ");
			c.fruits = Sprites("fruit", 4); c.toons = Sprites("toon", 4); c.coffee = Sprites("coffee", 4);
			c.animals = Sprites("animal", 4); c.balls = Sprites("ball", 4); c.studies = Sprites("study", 4);
			c.balance = new Transform[3]; c.balancePrefabs = new Transform[3];
			c.balancePos = new[] { new Vector3(-4, 0), Vector3.zero, new Vector3(4, 0) };
		});
		for (int i = 0; i < 3; i++)
		{
			b.balance[i] = Obj("Balance" + i).Add<Animator>().transform;
			GameObject prefab = Obj("B" + i);
			prefab.Add<Animator>();
			GameObject scale = Obj("Balance", prefab);
			scale.Add<SpriteRenderer>();
			foreach (string pan in new[] { "Heaviest", "Lightest" })
			{
				// The middle balance's light pan sits higher than the side ones'.
				GameObject p = Obj(pan, scale);
				p.transform.localPosition = new Vector3(0, pan == "Heaviest" ? -1 : i == 1 ? 2 : 1);
				for (int n = 1; n <= 4; n++)
					for (int s = 1; s <= n; s++) Obj(pan + "_" + n + "_" + s, p).Add<SpriteRenderer>();
			}
			b.balancePrefabs[i] = Engine.Prefab(prefab).transform;
		}
		Obj("Balance_Choices").Add<Animator>();
		GameObject row = Obj("Row");
		row.Add<Animator>();
		for (int n = 2; n <= 4; n++)
			for (int j = 1; j <= n; j++)
			{
				GameObject c = Button("Choice_" + n + "_" + j, row, false);
				c.Add<Balance_Choice>(x => { x.normalBG = Sprite("normal"); x.clickedBG = Sprite("clicked"); });
				Obj("BG", c).Add<SpriteRenderer>();
			}
		b.choicesPrefab = Engine.Prefab(row).transform;
	}

	static IEnumerable<Transform> Balances()
	{
		return new[] { 0, 1, 2 }.Select(i => Find("B" + i + "(Clone)")).Where(g => g != null && g.GetComponent<Animator>().GetInteger("Show") == 1).Select(g => g.transform);
	}
	static Sprite[] Pan(Transform b, string pan) { return b.Find("Balance/" + pan).Cast<Transform>().Select(t => R(t.gameObject).sprite).Where(s => s != null).ToArray(); }
	static bool Level(Transform b) { return R(b.Find("Balance").gameObject).sprite != null; }

	/// <summary>
	/// The heaviest as a player reads the balances: a pan of one kind of item outweighs (or, more
	/// than one item against it, balances) at least as many items; the answer wins there and loses nowhere.
	/// </summary>
	static GameObject BalanceChoice(bool right)
	{
		var won = new List<Sprite>();
		var lost = new List<Sprite>();
		foreach (Transform b in Balances())
		{
			Sprite[] h = Pan(b, "Heaviest"), l = Pan(b, "Lightest");
			if (h.Distinct().Count() == 1 && l.Length >= h.Length + (Level(b) ? 1 : 0)) { won.Add(h[0]); lost.AddRange(l); }
		}
		Sprite heaviest = won.Except(lost).Single();
		return Choices("Row(Clone)").First(g => (R(g).sprite == heaviest) == right);
	}

	[Fact]
	public void Balance_plays_a_right_and_a_wrong_choice()
	{
		OpenLevel("Balance", BuildBalance);
		Play(1.7f, Open, BalanceChoice, 0, "Quick", null);
	}

	[Fact]
	public void Balance_builds_all_eight_cases_and_the_heaviest_is_right_in_each()
	{
		OpenLevel("Balance", BuildBalance);
		Levels().levelsTiming = 600;
		Balance control = Get<Balance>("BalanceControl");
		var cases = new HashSet<int>();
		int rounds = 0;
		for (; cases.Count < 8 && rounds < 80; rounds++)
		{
			Wait(Open);
			int c = Array.IndexOf(control.cases, true);
			cases.Add(c);
			Transform[] shown = Balances().ToArray();
			Assert.Equal(c == 0 || c == 2 || c > 5 ? new[] { "B1(Clone)" } : new[] { "B0(Clone)", "B2(Clone)" }, shown.Select(t => t.name));
			// Cases 2 and 5 show one balance level, its pans at one height.
			Assert.Equal(c == 2 || c == 5 ? 1 : 0, shown.Count(Level));
			foreach (Transform t in shown.Where(Level))
				Assert.Equal(t.Find("Balance/Lightest").position.y, t.Find("Balance/Heaviest").position.y);
			// The row shows each item on the pans once.
			Assert.Equal(shown.SelectMany(t => Pan(t, "Heaviest").Concat(Pan(t, "Lightest"))).Distinct().OrderBy(s => s.name),
				Choices("Row(Clone)").Select(g => R(g).sprite).OrderBy(s => s.name));
			Assert.True(Engine.Tap(BalanceChoice(true)));
		}
		Assert.Equal(8, cases.Count);
		Engine.RunSeconds(0.5f);
		Assert.Equal(10 * rounds, Score());
		NoErrors();
	}

	// Distance: two runners and three number choices.
	static void BuildDistance()
	{
		GameObject scene = Obj("Scene");
		scene.Add<Animator>();
		foreach (string runner in new[] { "Tom", "Jerry" })
		{
			GameObject r = Obj(runner, scene);
			Obj(runner + "_Pos", r).Add<TextMesh>();
			Obj(runner, r).Add<Animator>();
		}
		Obj("SceneCut").Add<Animator>();
		GameObject row = Obj("Distance_Choices");
		row.Add<Animator>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject c = Button("Choice_" + i, row, true);
			c.Add<TextMesh>();
			c.Add<Distance_Choice>();
			Obj("BG", c).Add<SpriteRenderer>();
		}
		Obj("Distance").Add<Distance>(d => d.answerDegreesTime = Times);
	}

	static float Metres(string t) { return float.Parse(t.Split(' ')[0]) * (t.EndsWith(" km") ? 1000 : 1); }
	static int Gap() { return (int)Math.Round((Metres(Text("Jerry_Pos")) - Metres(Text("Tom_Pos"))) / 10) * 10; }
	static string[] Numbers() { return Choices("Distance_Choices").Select(g => g.GetComponent<TextMesh>().text).ToArray(); }
	static GameObject DistanceChoice(bool right) { return Choices("Distance_Choices").First(g => (g.GetComponent<TextMesh>().text == Gap() + "") == right); }

	[Fact]
	public void Distance_plays_a_right_and_a_wrong_choice()
	{
		OpenLevel("Distance", BuildDistance);
		Play(5, Open, DistanceChoice, 2, "Slow");
	}

	[Fact]
	public void Distance_runners_move_two_seconds_and_one_choice_is_the_gap()
	{
		OpenLevel("Distance", BuildDistance);
		var shown = new List<string>();
		Wait(() => { shown.Add(Text("Tom_Pos")); shown.Add(Text("Jerry_Pos")); return Open(); });
		shown.RemoveAll(t => t == "");
		// 200 m a second for 2 s; from 1000 m on the position is shown in km.
		Assert.InRange(Metres(shown[^2]) - Metres(shown[0]), 385, 405);
		Assert.All(shown, t => Assert.Matches(Metres(t) < 1000 ? @"^\d+ m$" : @"^\d\.\d\d km$", t));
		int gap = Gap();
		Assert.Equal(0, gap % 10);
		Assert.Single(Numbers(), gap + "");
		// The decoys: never the answer, never each other.
		Distance distance = Get<Distance>("Distance");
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
		GameObject shapes = Obj("Shapes");
		shapes.Add<Animator>();
		foreach (string side in new[] { "LeftShapes", "RightShapes" })
		{
			GameObject row = Obj(side, shapes);
			for (int i = 1; i <= 3; i++) Obj("Shape" + i, row).Add<SpriteRenderer>();
		}
		GameObject choices = Obj("MagicRule_Choices");
		choices.Add<Animator>();
		for (int i = 1; i <= 4; i++)
		{
			GameObject c = Button("Choice_" + i, choices, true);
			c.Add<MagicRule_Choice>();
			Obj("BG", c).Add<SpriteRenderer>();
		}
		Obj("MagicRule").Add<MagicRule>(m => { m.sprites = Sprites("shape", 4); m.colors = Colors; m.answerDegreesTime = Times; });
	}

	static SpriteRenderer[] Row(string side) { return Enumerable.Range(1, 3).Select(i => Get<SpriteRenderer>(side + "Shapes/Shape" + i)).ToArray(); }
	/// <summary>
	/// The hidden right shape as a player reads it: the colour of its pair, the slot whose left shape
	/// has the hidden slot's left colour; the pair's sprite where the left pair shares one, else the
	/// left sprite above it.
	/// </summary>
	static (Sprite, Color) Hidden()
	{
		SpriteRenderer[] l = Row("Left"), r = Row("Right");
		int h = Array.FindIndex(r, x => !x.enabled), p = Enumerable.Range(0, 3).First(k => k != h && l[k].color == l[h].color);
		return (l[h].sprite == l[p].sprite ? r[p].sprite : l[h].sprite, r[p].color);
	}
	static GameObject MagicRuleChoice(bool right) { return Choices("MagicRule_Choices").First(g => ((R(g).sprite, R(g).color) == Hidden()) == right); }

	[Fact]
	public void MagicRule_plays_a_right_and_a_wrong_choice()
	{
		OpenLevel("MagicRule", BuildMagicRule);
		Play(3.1f, Open, MagicRuleChoice, 4, "VerySlow");
	}

	[Fact]
	public void MagicRule_hides_one_of_the_right_pair_and_only_its_copy_is_right()
	{
		OpenLevel("MagicRule", BuildMagicRule);
		for (int round = 1; round <= 6; round++)
		{
			Wait(Open);
			SpriteRenderer[] left = Row("Left"), right = Row("Right");
			SpriteRenderer hidden = Assert.Single(right, r => !r.enabled);
			int h = Array.IndexOf(right, hidden);
			// Two slots share a colour on each row, the right pair's not the left pair's.
			Assert.Equal(2, left.Count(s => s.color == left[h].color));
			Assert.Equal(2, right.Count(s => s.color == hidden.color));
			Assert.NotEqual(left[h].color, hidden.color);
			Assert.Equal(Hidden(), (hidden.sprite, hidden.color));
			Assert.Single(Choices("MagicRule_Choices"), g => (R(g).sprite, R(g).color) == Hidden());
			Assert.True(Engine.Tap(MagicRuleChoice(true)));
			Engine.RunSeconds(0.1f);
			Assert.True(right[h].enabled);
			Assert.Equal(10 * round, Score());
		}
		NoErrors();
	}

	// MakeMe and Expressions: a face's name and 2 to 4 faces.
	static Action BuildMakeMe(string name)
	{
		return () =>
		{
			GameObject level = Obj("Level");
			Obj(name, level).Add<MakeMe>(m => { m.faces = Sprites("face", 8); m.facesNames = m.faces.Select(f => f.name).ToArray(); m.answerDegreesTime = Times; });
			Obj(name + "Txt", level).Add<TextMesh>();
			GameObject row = Obj(name + "_Choices");
			row.Add<Animator>();
			for (int n = 2; n <= 4; n++)
				for (int i = 1; i <= n; i++) Button("Choice_" + n + "_" + i, row, false).Add<MakeMe_Choice>();
		};
	}

	static Func<bool> FacesReady(string name) { return () => !MakeMe_Choice.click && Show(name + "_Choices") == 1; }
	static Func<bool, GameObject> Face(string name)
	{
		return right => Choices(name + "_Choices").First(g => (R(g).sprite.name == Text(name + "Txt")) == right);
	}

	[Fact]
	public void MakeMe_plays_a_right_and_a_wrong_choice()
	{
		MakeMe_Choice.click = false;
		OpenLevel("MakeMe", BuildMakeMe("MakeMe"));
		Play(1.9f, FacesReady("MakeMe"), Face("MakeMe"), 0, "Quick", "");
	}

	[Fact]
	public void Expressions_shows_two_to_four_faces_and_takes_one_tap_at_a_time()
	{
		MakeMe_Choice.click = false;
		OpenLevel("Expressions", BuildMakeMe("Expressions"));
		var counts = new HashSet<int>();
		for (int round = 1; round <= 8; round++)
		{
			Wait(FacesReady("Expressions"));
			Sprite[] faces = Choices("Expressions_Choices").Select(g => R(g).sprite).ToArray();
			counts.Add(faces.Length);
			Assert.Equal(faces.Length, All("Expressions_Choices").Count(g => R(g).sprite != null));
			Assert.Equal(faces.Length, faces.Distinct().Count());
			Assert.Single(faces, f => f.name == Text("ExpressionsTxt"));
			GameObject wrong = Face("Expressions")(false);
			Assert.True(Engine.Tap(Face("Expressions")(true)));
			Assert.True(Engine.Tap(wrong));
			Engine.RunSeconds(0.5f);
			Assert.Equal(10 * round, Score());
			Assert.Equal(0, Show("Incorrect"));
		}
		Assert.Equal(new[] { 2, 3, 4 }, counts.OrderBy(c => c));
		NoErrors();
	}

	// Order: 2 to 4 shapes shown one by one on the docks, then asked by position.
	static Action BuildOrder(bool arabic)
	{
		return () =>
		{
			if (arabic) Obj("InArabic");
			GameObject docks = Obj("Docks"), subject = Obj(arabic ? "Subject_Ar" : "Subject_Eng"), row = Obj("Order_Choices");
			Obj("OrderTxt", subject).Add<TextMesh>();
			Obj("Subject", subject).Add<TextMesh>();
			row.Add<Animator>();
			Obj("Choices_BG", row);
			for (int n = 2; n <= 4; n++)
			{
				GameObject d = Obj("Docks" + n, docks), c = Obj("Choices_" + n, row);
				for (int i = 1; i <= n; i++)
				{
					Obj("Dock" + i, d).Add<SpriteRenderer>();
					GameObject choice = Button("Choice_" + i, c, false);
					choice.Add<Order_Choice>();
					Obj("BG", choice).Add<SpriteRenderer>().enabled = false;
				}
			}
			Obj("Order").Add<Order>(o => { o.sprites = Sprites("shape", 3); o.colors = Colors; o.answerDegreesTime = Times; });
			watched.Clear();
		};
	}

	static readonly List<(SpriteRenderer dock, Sprite sprite, Color color)> watched = new List<(SpriteRenderer, Sprite, Color)>();
	/// <summary>Notes each shape as a dock shows it; says whether the choices are open.</summary>
	static bool Watch()
	{
		SpriteRenderer dock = All("Docks").Select(R).FirstOrDefault(r => r != null && r.sprite != null);
		if (dock != null && (watched.Count == 0 || watched[^1].dock != dock)) watched.Add((dock, dock.sprite, dock.color));
		return Open();
	}
	static bool OrderReady() { return Watch() && Show("Order_Choices") == 1; }
	static GameObject OrderChoice(bool right)
	{
		var asked = watched[watched.Count - Choices("Order_Choices").Count() + Array.IndexOf(Ordinals, Text("OrderTxt")) % 4];
		return Choices("Order_Choices").First(g => (R(g).sprite == asked.sprite && R(g).color == asked.color) == right);
	}

	[Fact]
	public void Order_plays_a_right_and_a_wrong_choice()
	{
		OpenLevel("Order", BuildOrder(false));
		Play(4.4f, OrderReady, OrderChoice, 2, "Slow");
	}

	[Fact]
	public void Order_in_Arabic_asks_by_the_Arabic_word_for_the_shapes_shown_one_by_one()
	{
		OpenLevel("Order", BuildOrder(true));
		Levels().levelsTiming = 600;
		var counts = new HashSet<int>();
		for (int round = 1; round <= 8; round++)
		{
			int before = watched.Count;
			Wait(OrderReady);
			int r = watched.Count - before;
			counts.Add(r);
			Assert.Equal(r, Choices("Order_Choices").Count());
			Assert.Equal(r, watched.Skip(before).Select(w => w.color).Distinct().Count());
			Assert.Contains(Text("OrderTxt"), Ordinals.Skip(4));
			Assert.True(Engine.Tap(OrderChoice(true)));
			Engine.RunSeconds(0.5f);
			Assert.Equal(10 * round, Score());
		}
		Assert.Equal(new[] { 2, 3, 4 }, counts.OrderBy(c => c));
		NoErrors();
	}

	// Reflection: a shape on the left dock and four turned copies, one of them mirrored.
	static void BuildReflection()
	{
		GameObject docks = Obj("Docks");
		docks.Add<Animator>();
		Obj("Dock_Left", docks).Add<SpriteRenderer>();
		Obj("Dock_Right", docks).Add<SpriteRenderer>();
		GameObject row = Obj("Reflection_Choices");
		row.Add<Animator>();
		for (int i = 1; i <= 4; i++)
		{
			Obj("Choice_" + i, row).Add<SpriteRenderer>();
			Button("BG_" + i, row, true).Add<Reflection_Choice>();
		}
		Obj("Reflection").Add<Reflection>(r =>
		{
			r.sprites = Sprites("shape", 3); r.spriteSameRef_Y = new[] { r.sprites[0] }; r.colors = Colors;
			r.angles = new[] { 0, 45, 90, 135, 180, 225, 270, 315 }; r.unknown = Sprite("unknown"); r.answerDegreesTime = Times;
		});
	}

	static Transform Copy(int i) { return Find("Choice_" + i).transform; }
	static GameObject Mirror(bool right) { return Find("BG_" + Enumerable.Range(1, 4).First(i => (Copy(i).localScale.x < 0) == right)); }

	[Fact]
	public void Reflection_plays_a_right_and_a_wrong_choice()
	{
		OpenLevel("Reflection", BuildReflection);
		Play(2.9f, Shown("Reflection_Choices"), Mirror, 0, "Quick", "");
	}

	[Fact]
	public void Reflection_mirrors_one_copy_at_the_dock_angle_and_the_right_tap_fills_the_dock()
	{
		OpenLevel("Reflection", BuildReflection);
		for (int round = 1; round <= 6; round++)
		{
			Wait(Shown("Reflection_Choices"));
			SpriteRenderer left = Get<SpriteRenderer>("Dock_Left"), dock = Get<SpriteRenderer>("Dock_Right");
			float angle = Find("Docks").transform.localEulerAngles.z;
			Assert.Equal("unknown", dock.sprite.name);
			Transform[] copies = Enumerable.Range(1, 4).Select(Copy).ToArray();
			Assert.All(copies, c => Assert.Equal((left.sprite, left.color), (R(c.gameObject).sprite, R(c.gameObject).color)));
			Transform mirrored = Assert.Single(copies, c => c.localScale.x < 0);
			Assert.Equal(angle, mirrored.localEulerAngles.z);
			float[] turns = copies.Where(c => c != mirrored).Select(c => c.localEulerAngles.z).ToArray();
			Assert.Equal(3, turns.Distinct().Count());
			Assert.All(turns, t => Assert.NotEqual(0, (t - angle) % 90));
			Assert.True(Engine.Tap(Mirror(true)));
			Engine.RunSeconds(0.5f);
			Assert.Equal((left.sprite, left.color), (dock.sprite, dock.color));
			Assert.Equal(10 * round, Score());
		}
		NoErrors();
	}
}

/*
 * Tests for several tap-to-answer games. Each test builds a scene through OpenLevel with a builder
 * lambda and runs the engine until the game is ready. It then checks the puzzle the game set up
 * and drives whole rounds through the shared Play and Return helpers. Per-game helpers read
 * sprites, positions and texts from the scene to find the right tap and a wrong one. These are
 * passed as delegates, so they are worked out again after every tap. The static fields seen, snap
 * and path are filled by a game's ready check, so that check must have run before the tap pickers
 * that read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class MultiTapGamesTests
{
	static readonly float[] T = { 1, 2 };
	/// <summary>
	/// N and U are compared by reference against renderers. N is the normal tile look in
	/// MathArithProgress and Memory1; U is Mosaic's unknown mark and MathArithProgress's wrong
	/// sprite.
	/// </summary>
	static readonly Sprite N = Sprite("normal"), U = Sprite("unknown");
	static readonly string[] Colours = { "Red", "Blue", "Orange", "Green" };
	/// <summary>
	/// Gives n distinct sprites named s0 to s(n-1); S(3) yields s0, s1 and s2.
	/// </summary>
	static Sprite[] S(int n) { return Enumerable.Range(0, n).Select(i => Sprite("s" + i)).ToArray(); }
	static SpriteRenderer R(Component c) { return c.GetComponent<SpriteRenderer>(); }
	static SpriteRenderer R(string path) { return Get<SpriteRenderer>(path); }
	/// <summary>
	/// Counts the "dock" one-shots heard so far; Play compares the count before and after a round,
	/// so only the difference matters.
	/// </summary>
	static int Docked() { return Sound().oneShots.Count(c => c.name == "dock"); }

	/// <summary>Tappable objects of a game that show a picture.</summary>
	static IEnumerable<GameObject> Live<T>()
	{
		// The type parameter T hides the field T here. A picture means a non-null sprite on the
		// object's own renderer, and tappable means its 2D collider is enabled.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Select(c => ((Component)c).gameObject).Where(g => g.collider2D.enabled && R(g.transform).sprite != null);
	}

	/// <summary>
	/// Builds a choices panel: a root with an Animator, a Choices_BG child, and one row Choices_n
	/// per count holding n buttons, each with a T and a BG sprite child. Counts 2, 4 give rows of 2
	/// and 4 buttons.
	/// </summary>
	static void Choices<T>(string name, params int[] counts) where T : MonoBehaviour
	{
		GameObject choices = Obj(name);
		choices.Add<Animator>();
		Obj("Choices_BG", choices);
		foreach (int n in counts)
		{
			GameObject row = Obj("Choices_" + n, choices);
			for (int i = 1; i <= n; i++)
			{
				GameObject c = Button("Choice_" + i, row);
				c.Add<T>();
				Obj("BG", c).Add<SpriteRenderer>();
			}
		}
	}

	/// <summary>
	/// Plays a round right, 1.4 s a tap (checking score, dock sounds, rating and the next round),
	/// then a round with a wrong tap (after one right tap where partial says so), then a round right.
	/// </summary>
	static void Play(Func<bool> ready, Func<GameObject> right, Func<GameObject> wrong, string rating, bool perTap, Func<bool> partial = null)
	{
		// Taps the right object every 1.4 s until "Correct" shows, allowing at most nine taps.
		// With perTap, three taps add 30 points and no dock sounds; without it, the round adds 10
		// once and one dock sound per tap.
		void Round()
		{
			int score = Score(), docked = Docked(), n = 0;
			for (; Show("Correct") == 0; n++)
			{
				Assert.True(n < 9);
				Engine.RunSeconds(1.4f);
				Assert.True(Engine.Tap(right()));
				Engine.RunFrames(5);
			}
			// Input must already be blocked once the round is won.
			Assert.False(Free());
			Assert.Equal(score + (perTap ? 10 * n : 10), Score());
			Assert.Equal(docked + (perTap ? 0 : n), Docked());
			Engine.RunSeconds(0.4f);
			Assert.Equal(rating, Rating());
			// The next round must be ready within 15 s and must start with "Correct" cleared.
			Assert.True(Engine.RunUntil(ready, 15));
			Assert.Equal(0, Show("Correct"));
		}
		Assert.True(Engine.RunUntil(ready, 15));
		Round();
		// The level's Time child is only checked after the first won round.
		Assert.True(Levels().transform.Find("Time").renderer.enabled);
		// A right tap first makes the following wrong tap land in the middle of a round rather
		// than at its start.
		if (partial != null && partial())
		{
			Assert.True(Engine.Tap(right()));
			Engine.RunFrames(5);
		}
		int s = Score();
		Assert.True(Engine.Tap(wrong()));
		// A wrong tap costs 8 points at once; the vibration count of 1 covers the whole level so
		// far.
		Assert.Equal(s - 8, Score());
		Assert.False(Free());
		Engine.RunSeconds(0.5f);
		Assert.Equal(1, Show("Incorrect"));
		Assert.Equal(1, Handheld.vibrations);
		Assert.True(Engine.RunUntil(ready, 15));
		Assert.Equal(0, Show("Incorrect"));
		Round();
		NoErrors();
	}

	/// <summary>One right tap mid-round, then the player leaves and comes back to the level.</summary>
	static void Return(Func<bool> ready, Func<GameObject> right)
	{
		Assert.True(Engine.Tap(right()));
		Engine.RunFrames(5);
		Assert.Equal(0, Show("Correct"));
		Revisit();
		Assert.True(Engine.RunUntil(ready, 15));
	}

	// MissingTile: the tiles seen while the row is shown, less those left after, are missing.
	static List<Sprite> seen = new List<Sprite>();
	static Sprite[] Row()
	{
		// Reads rows Docks_1 to Docks_6, where row n has n docks, and drops empty docks.
		return Enumerable.Range(1, 6).SelectMany(n => Enumerable.Range(1, n).Select(i => R("Docks_" + n + "/Dock_" + i).sprite)).Where(s => s != null).ToArray();
	}
	/// <summary>
	/// Has a side effect on seen, so it must be polled before Missing or MtChoice are used.
	/// </summary>
	static bool MtReady()
	{
		if (Show("Docks") == 1) seen = Row().ToList();
		return Free() && Show("MissingTile_Choices") == 1;
	}
	/// <summary>
	/// Except works as a set operation, so a tile shown twice in the row counts once.
	/// </summary>
	static Sprite[] Missing() { return seen.Except(Row()).ToArray(); }
	/// <summary>
	/// A right pick shows a missing tile and a wrong pick shows any other tile; First throws when
	/// no such choice is live.
	/// </summary>
	static GameObject MtChoice(bool right) { return Live<MissingTile_Choice>().First(c => Missing().Contains(R(c.transform).sprite) == right); }

	[Fact]
	public void MissingTile_removed_tiles_are_picked_from_the_choices()
	{
		OpenLevel("MissingTile", () =>
		{
			Obj("Subject", Obj("Subject_Eng")).Add<TextMesh>();
			Obj("MissingTile").Add<MissingTile>(m => { m.sprites = S(12); m.answerDegreesTime = T.ToArray(); });
			GameObject docks = Obj("Docks");
			docks.Add<Animator>();
			Obj("Factory", docks);
			GameObject rows = Obj("Docks", docks);
			for (int n = 1; n <= 6; n++)
			{
				GameObject row = Obj("Docks_" + n, rows);
				for (int i = 1; i <= n; i++) Obj("Dock_" + i, row).Add<SpriteRenderer>();
			}
			Choices<MissingTile_Choice>("MissingTile_Choices", 3, 4, 5, 6);
		}, seed: 4);
		// seed fixes the level's random layout, so the asserts below see the same puzzle each run.
		Assert.True(Engine.RunUntil(MtReady, 12));
		Assert.InRange(seen.Count, 2, 6);
		Sprite[] left = Row(), missing = Missing(), shown = Live<MissingTile_Choice>().Select(c => R(c.transform).sprite).ToArray();
		// At least one tile is missing. For example, 4 seen tiles leave 2 or 3 in the row.
		Assert.InRange(left.Length, Math.Min(2, seen.Count - 1), seen.Count - 1);
		// xUnit's Subset takes the superset first: the tiles left are a subset of those seen, and
		// the missing ones all appear among the choices.
		Assert.Subset(seen.ToHashSet(), left.ToHashSet());
		Assert.Subset(shown.ToHashSet(), missing.ToHashSet());
		// With 2 missing tiles there are 4 to 6 choices. Exactly 2 of them come from the row, so
		// the decoys are tiles never seen.
		Assert.InRange(shown.Length, missing.Length + 2, 6);
		Assert.Equal(missing.Length, shown.Intersect(seen).Count());
		Assert.Equal("Find the missing tile", Get<TextMesh>("Subject_Eng/Subject").text);
		// partial holds only with two or more tiles missing, so that one right tap cannot end the
		// round.
		Play(MtReady, () => MtChoice(true), () => MtChoice(false), "Slow", true, () => Missing().Length > 1);
		// The next visit's round ends with its last missing tile.
		Return(MtReady, () => MtChoice(true));
		// n is fixed at the start; "Correct" must stay 0 until the last missing tile is tapped.
		for (int n = Missing().Length; n > 0; n--)
		{
			Assert.Equal(0, Show("Correct"));
			Assert.True(Engine.Tap(MtChoice(true)));
			Engine.RunFrames(5);
		}
		Assert.Equal(1, Show("Correct"));
		NoErrors();
	}

	// Mosaic: the slot showing the unknown mark wants the piece shown above it.
	static Sprite Wanted()
	{
		foreach (int r in new[] { 2, 4 })
			for (int i = 1; i <= r; i++)
			{
				string slot = "Docks" + r + "/Docks_" + r + "_" + i;
				Sprite mark = R("pDocks/" + slot).sprite, piece = R("Docks/" + slot).sprite;
				if (mark == U) return piece;
				if (mark != null) Assert.Equal(piece, mark);
			}
		return null;
	}
	/// <summary>
	/// A wrong pick is any live choice not showing the wanted piece.
	/// </summary>
	static GameObject MoChoice(bool right) { return Live<Mosaic_Choice>().First(c => (R(c.transform).sprite == Wanted()) == right); }

	[Fact]
	public void Mosaic_pieces_are_picked_in_order()
	{
		OpenLevel("Mosaic", () =>
		{
			Obj("Mosaic").Add<Mosaic>(m => { m.sprites1 = S(6); m.sprites2 = S(6); m.unknown = U; m.answerDegreesTime = T.ToArray(); });
			GameObject docks = Obj("Docks");
			docks.Add<Animator>();
			// Docks and pDocks get identical slot names, so Wanted can address a slot in both with
			// one path.
			foreach (string name in new[] { "Docks", "pDocks" })
			{
				GameObject set = Obj(name, docks);
				foreach (int r in new[] { 2, 4 })
				{
					GameObject row = Obj("Docks" + r, set);
					Obj("Docks" + r + "_BG", row).Add<SpriteRenderer>();
					for (int i = 1; i <= r; i++) Obj("Docks_" + r + "_" + i, row).Add<SpriteRenderer>();
				}
			}
			Choices<Mosaic_Choice>("Mosaic_Choices", 2, 4);
		}, seed: 2);
		Func<bool> ready = () => Free() && Show("Mosaic_Choices") == 1;
		Assert.True(Engine.RunUntil(ready, 4));
		int pieces = Live<Mosaic_Choice>().Count();
		Assert.Contains(pieces, new[] { 2, 4 });
		// The first slot of the active row starts as the unknown mark.
		Assert.Equal(U, R("pDocks/Docks" + pieces + "/Docks_" + pieces + "_1").sprite);
		// The choices hold exactly that row's pieces. Both sides are ordered by hash code only to
		// compare them as multisets.
		Assert.Equal(Live<Mosaic_Choice>().Select(c => R(c.transform).sprite).OrderBy(s => s.GetHashCode()),
			Enumerable.Range(1, pieces).Select(i => R("Docks/Docks" + pieces + "/Docks_" + pieces + "_" + i).sprite).OrderBy(s => s.GetHashCode()));
		Play(ready, () => MoChoice(true), () => MoChoice(false), "Slow", true, () => true);
		// The next visit starts from the first piece.
		Return(ready, () => MoChoice(true));
		// The first piece is wanted again after the return, so a right tap gives no "Incorrect".
		Assert.True(Engine.Tap(MoChoice(true)));
		Engine.RunFrames(5);
		Assert.Equal(0, Show("Incorrect"));
		NoErrors();
	}

	/// <summary>Fading1: watches the shown pictures 5 s; their choices, the farthest turn first.</summary>
	static GameObject[] Ranked()
	{
		// Only docks whose grandparent Animator has Show equal to 1 are watched.
		var docks = UnityEngine.Object.FindObjectsOfType(typeof(Fading1_Dock)).Cast<Component>().Select(c => c.transform)
			.Where(d => d.parent.parent.GetComponent<Animator>().GetInteger("Show") == 1).ToList();
		var last = docks.ToDictionary(d => d, d => d.position.x);
		var peak = docks.ToDictionary(d => d, d => float.MinValue);
		var rising = docks.ToDictionary(d => d, d => false);
		// Over 250 frames, a dock that was moving right and then moves left records the x it
		// turned at. A later turn overwrites an earlier one, and a dock that never turns keeps
		// float.MinValue.
		for (int f = 0; f < 250; f++)
		{
			Engine.Frame();
			foreach (Transform d in docks)
			{
				float x = d.position.x;
				if (rising[d] && x < last[d]) peak[d] = last[d];
				rising[d] = x > last[d];
				last[d] = x;
			}
		}
		// Every turning point must differ, so the ranking has no ties.
		Assert.Equal(docks.Count, peak.Values.Distinct().Count());
		// Returns each dock's Choice, ordered from the highest recorded turn to the lowest.
		return docks.OrderByDescending(d => peak[d]).Select(d => d.parent.parent.Find("Choice").gameObject).ToArray();
	}

	[Fact]
	public void Fading1_the_picture_that_goes_farthest_is_the_answer()
	{
		OpenLevel("Fading1", () =>
		{
			var layouts = new Transform[3];
			for (int r = 2; r <= 4; r++)
			{
				layouts[r - 2] = Obj("Docks" + r).transform;
				for (int i = 1; i <= r; i++)
				{
					GameObject dock = Obj("Dock_" + r + "_" + i, layouts[r - 2].gameObject);
					dock.Add<Animator>();
					Obj("Dock", Obj("Sprites", dock)).Add<Fading1_Dock>(d => { d.enabled = false; d.borders = new float[] { 0, 8 }; }).gameObject.Add<SpriteRenderer>();
					GameObject choice = Button("Choice", dock);
					choice.Add<Fading1_Choice>();
					Obj("BG", choice).Add<SpriteRenderer>();
				}
			}
			Obj("Fading1").Add<Fading1>(f => { f.docks = layouts; f.sprites = S(6); f.answerDegreesTime = new float[] { 13, 26 }; });
		});
		Assert.True(Engine.RunUntil(Free, 6));
		GameObject[] shown = Ranked();
		Assert.InRange(shown.Length, 2, 4);
		Assert.Equal(shown.Length, shown.Select(c => R(c.transform).sprite).Distinct().Count());
		// The farthest picture is right and the nearest is wrong. Ranked runs 250 frames on every
		// call.
		Play(Free, () => Ranked()[0], () => Ranked().Last(), "Quick", true);
	}

	// Ascending: the shown groups, smallest first.
	static GameObject[][] Groups()
	{
		// Groups are made of the docks tagged with a colour whose renderer is on; empty colours
		// are dropped. OrderBy is stable, so groups of equal size keep the colour order.
		return Colours.Select(c => GameObject.FindGameObjectsWithTag(c + "Dock").Where(d => R(d.transform).enabled).ToArray())
			.Where(g => g.Length > 0).OrderBy(g => g.Length).ToArray();
	}

	/// <summary>Spots that Red or Blue shares with Orange or Green where both show their item.</summary>
	static int Overlaps()
	{
		// For each Red or Blue colour, each Orange or Green colour, and each spot 1 to 9, it
		// counts the cases where both mirrored docks show.
		return (from c in Colours.Take(2) from p in Colours.Skip(2) from n in Enumerable.Range(1, 9)
				where R(c + "/" + p + "_" + n).enabled && R(p + "/" + c + "_" + n).enabled
				select n).Count();
	}

	[Fact]
	public void Ascending_groups_are_cleared_from_the_smallest_up()
	{
		OpenLevel("Ascending", () =>
		{
			Obj("Ascending").Add<Ascending>(a => a.answerDegreesTime = T);
			for (int x = 0; x < 4; x++)
			{
				GameObject group = Obj(Colours[x]);
				// 13 slots of its own, then one on each spot shared with a colour of the other pair:
				// Red's "Orange_3" sits on Orange's "Red_3".
				var slots = Enumerable.Range(1, 13).Select(i => Colours[x] + "_" + i)
					.Concat(Colours.Where((p, y) => y / 2 != x / 2).SelectMany(p => Enumerable.Range(1, 9).Select(n => p + "_" + n)));
				foreach (string slot in slots)
				{
					GameObject dock = Button(slot, group);
					dock.tag = Colours[x] + "Dock";
					// Every dock starts hidden and untappable; anything shown comes from the game.
					R(dock.transform).enabled = dock.collider2D.enabled = false;
					dock.Add<Ascending_Dock>();
				}
			}
		});
		// No shared spot ever shows both colours' items.
		Func<bool> ready = () => { Assert.Equal(0, Overlaps()); return Free() && Groups().Length > 0; };
		Assert.True(Engine.RunUntil(ready, 2));
		int[] counts = Groups().Select(g => g.Length).ToArray();
		Assert.Equal(4, counts.Length);
		// Each count is paired with the one before it, and the first with 1. Sizes 3, 5, 6, 9 give
		// steps 2, 2, 1, 3, so the sizes rise strictly and the smallest group has 2 to 4 docks.
		Assert.All(counts.Zip(counts.Prepend(1)), p => Assert.InRange(p.First - p.Second, 1, 3));
		GameObject[][] groups = Groups();
		// One tap on any dock of the smallest group clears that whole group and plays one dock
		// sound.
		Assert.True(Engine.Tap(groups[0][0]));
		Assert.Equal(groups.Skip(1), Groups());
		Assert.Equal(1, Docked());
		// perTap is false: a round takes one tap per group, and a wrong tap hits the largest
		// group.
		Play(ready, () => Groups()[0][0], () => Groups().Last()[0], "VerySlow", false, () => true);
		// The next visit starts from the smallest group.
		Return(ready, () => Groups()[0][0]);
		Assert.True(Engine.Tap(Groups()[0][0]));
		// One tap after the return leaves three groups, so the revisited round had all four.
		Assert.Equal((3, 0), (Groups().Length, Show("Incorrect")));
		NoErrors();
	}

	// MathArithProgress: the number under the highlight plus the step shown is the next.
	static TextMesh[] Nums() { return UnityEngine.Object.FindObjectsOfType(typeof(MathArithProg_Dock)).Cast<Component>().Select(c => c.GetComponent<TextMesh>()).ToArray(); }
	static string Next()
	{
		// The highlighted number is the one whose tile sits at DockBG_Eff's position, and that
		// tile must show "clicked". The step is the subject's last word: 7 with "+3" gives "10".
		TextMesh at = Nums().Single(t => t.transform.root.position == Find("DockBG_Eff").transform.position);
		Assert.Equal("clicked", R(at.transform.root).sprite.name);
		return int.Parse(at.text) + int.Parse(Get<TextMesh>("Subject").text.Split(' ').Last()) + "";
	}

	static GameObject MathRight()
	{
		TextMesh next = Nums().Single(t => t.text == Next());
		// The next number must be one grid step away, since tiles are 2 apart; this is compared to
		// 3 decimal places.
		Assert.Equal(2, (next.transform.root.position - Find("DockBG_Eff").transform.position).magnitude, 3);
		return next.gameObject;
	}

	static void MathScene(string lang)
	{
		Obj("Subject", Obj("Subject_" + lang)).Add<TextMesh>();
		Obj("DockBG_Eff");
		var docks = new Transform[9];
		for (int i = 8; i >= 0; i--)
		{
			GameObject tile = Obj("Dock");
			tile.Add<SpriteRenderer>();
			// A 3 by 3 grid, 2 units apart and row by row: i = 5 sits at (4, 2).
			tile.transform.position = new Vector3(i % 3 * 2, i / 3 * 2);
			docks[i] = Button("DockTxt_" + (i + 1), tile).Add<TextMesh>().transform;
			docks[i].gameObject.Add<MathArithProg_Dock>();
		}
		Obj("MathArithProgress").Add<MathArithProgress>(m => { m.docks = docks; m.clicked = Sprite("clicked"); m.normal = N; m.wrong = U; m.answerDegreesTime = T.ToArray(); });
	}

	[Fact]
	public void MathArithProgress_the_path_is_tapped_number_by_number()
	{
		OpenLevel("MathArithProgress", () => MathScene("Eng"));
		Assert.True(Engine.RunUntil(Free, 3));
		Assert.Matches("^Calculate the route [+-][1-9]$", Get<TextMesh>("Subject").text);
		Assert.All(Nums(), t => Assert.InRange(int.Parse(t.text), 1, 99));
		// Exactly one number starts untappable.
		Assert.Single(Nums(), t => !t.collider2D.enabled);
		Play(Free, MathRight, () => Nums().First(t => t.collider2D.enabled && t.text != Next()).gameObject, "Slow", false);
	}

	// Memory1: the last display before the path hides, followed from the start tile arrow by arrow.
	static Dictionary<Transform, string> snap;
	static List<Transform> path;
	/// <summary>
	/// Only an offset of length exactly 2, a single grid step, gets a direction: (0, 2) is "up" and
	/// (-2, 0) is "left". Diagonals (length about 2.83) and farther tiles give "".
	/// </summary>
	static string Dir(Vector3 d) { return d.magnitude != 2 ? "" : d.y > 1 ? "up" : d.y < -1 ? "down" : d.x > 1 ? "right" : "left"; }
	static bool MemReady()
	{
		// Lit tiles are docks not showing N, each keyed to its sprite's name.
		var lit = UnityEngine.Object.FindObjectsOfType(typeof(Memory1_Dock)).Cast<Component>().Select(c => c.transform)
			.Where(t => R(t).sprite != N).ToDictionary(t => t, t => R(t).sprite.name);
		if (!Free())
		{
			// While input is blocked, snap keeps the last display with more than one lit tile.
			if (lit.Count > 1) snap = lit;
			return false;
		}
		path = new List<Transform> { snap.Keys.Single(t => snap[t] == "start") };
		// Starting from the start tile, the next tile is the one whose arrow names the direction
		// from the current tile to it. The walk stops when no tile fits.
		for (Transform t = path[0]; (t = snap.Keys.FirstOrDefault(n => Dir(n.position - t.position) == snap[n])) != null;) path.Add(t);
		// The walk must use every lit tile, so the arrows form a single chain.
		Assert.Equal(snap.Count, path.Count);
		return true;
	}

	static void MemoryScene()
	{
		var docks = new Transform[25];
		for (int i = 0; i < 25; i++)
		{
			GameObject d = Button(i + 1 + "");
			// A 5 by 5 grid, 2 units apart, with rows going down: i = 7 sits at (4, -2).
			d.transform.position = new Vector3(i % 5 * 2, -(i / 5) * 2);
			R(d.transform).sprite = N;
			docks[i] = d.Add<Memory1_Dock>().transform;
		}
		Obj("Memory1").Add<Memory1>(m =>
		{
			m.docks = docks; m.normal = N; m.startSprite = Sprite("start"); m.up = Sprite("up"); m.down = Sprite("down"); m.left = Sprite("left"); m.right = Sprite("right");
			m.diffTime = new[] { 0.5f }; m.answerDegreesTime = T.ToArray();
		});
	}

	/// <summary>
	/// Takes the first tile after the start that still shows N. The next call moves on only because
	/// a right tap changes the tile's sprite.
	/// </summary>
	static GameObject MemRight() { return path.Skip(1).First(t => R(t).sprite == N).gameObject; }

	[Fact]
	public void Memory1_the_path_shown_is_tapped_in_order()
	{
		OpenLevel("Memory1", MemoryScene);
		Assert.True(Engine.RunUntil(MemReady, 9));
		Assert.InRange(path.Count, 4, 8);
		Assert.Equal("start", R(path[0]).sprite.name);
		Assert.All(path.Skip(1), t => Assert.Equal(N, R(t).sprite));
		// Any tappable dock other than the current right one counts as wrong.
		Play(MemReady, MemRight, () => Live<Memory1_Dock>().First(g => g != MemRight()), "Slow", false, () => true);
		// The next visit starts from the tile after the start.
		Return(MemReady, MemRight);
		Assert.True(Engine.Tap(MemRight()));
		Assert.Equal(0, Show("Incorrect"));
		NoErrors();
	}

	[Fact]
	public void MathArithProgress_paths_step_either_way_in_Arabic_through_neighbours_within_1_to_99()
	{
		OpenLevel("MathArithProgress", () => { Obj("InArabic"); MathScene("Ar"); });
		var signs = new HashSet<char>();
		for (int round = 0; round < 20; round++)
		{
			Assert.True(Engine.RunUntil(Free, 4));
			string subject = Get<TextMesh>("Subject_Ar/Subject").text;
			Assert.Matches("^احسب المسلك [+-][1-9]$", subject);
			// The subject ends with a sign and one digit, so the second-to-last character is the
			// sign.
			signs.Add(subject[subject.Length - 2]);
			Assert.All(Nums(), t => Assert.InRange(int.Parse(t.text), 1, 99));
			while (Show("Correct") == 0) Assert.True(Engine.Tap(MathRight()));
		}
		// Across 20 rounds, both + and - steps must have appeared.
		Assert.Equal(2, signs.Count);
		NoErrors();
	}

	[Fact]
	public void Memory1_paths_run_through_neighbours_all_over_the_grid()
	{
		OpenLevel("Memory1", MemoryScene);
		var tiles = new HashSet<Transform>();
		for (int round = 0; round < 30; round++)
		{
			Assert.True(Engine.RunUntil(MemReady, 12));
			Assert.InRange(path.Count, 2, 8);
			tiles.UnionWith(path);
			Engine.RunSeconds(0.1f);
			while (Show("Correct") == 0) Assert.True(Engine.Tap(MemRight()));
		}
		// Across 30 rounds, every one of the 25 tiles must have been on some path.
		Assert.Equal(25, tiles.Count);
		NoErrors();
	}
}

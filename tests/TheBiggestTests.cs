/*
 * Plays TheBiggest minigame. Build creates five dock groups of 3 to 7 docks, and Shown reads which
 * docks display a number and what it sums to. A round is played by tapping the largest shown value
 * until Correct appears, or by tapping a smaller one to get Incorrect. Ready waits for the blocker
 * and at least one shown dock before each tap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class TheBiggestTests
{
	static void Build()
	{
		Obj("Subject").Add<TextMesh>();
		// answerDegreesTime is given two thresholds, 2 and 4.
		Obj("TheBiggest").Add<TheBiggest>(t => t.answerDegreesTime = new[] { 2f, 4f });
		for (int n = 3; n <= 7; n++)
		{
			GameObject docks = Obj("Docks" + n);
			for (int i = 0; i < n; i++)
			{
				GameObject dock = Obj("Dock" + i, docks);
				dock.Add<Animator>();
				dock.Add<TextMesh>();
				dock.Add<BoxCollider2D>();
				dock.Add<TheBiggest_Dock>();
				Obj("Txt", dock).Add<TextMesh>();
			}
		}
	}

	/// <summary>The docks showing a number, with the number as a player reads it ("3+4" is 7).</summary>
	static Dictionary<GameObject, int> Shown()
	{
		// Docks are looked up by path in every group. A text such as "3+4" splits on '+' and sums
		// to 7; a plain number parses as itself.
		return Enumerable.Range(3, 5).SelectMany(n => Enumerable.Range(0, n).Select(i => Find("Docks" + n + "/Dock" + i)))
			.Where(d => d.GetComponent<Animator>().GetInteger("Show") == 1)
			.ToDictionary(d => d, d => d.transform.Find("Txt").GetComponent<TextMesh>().text.Split('+').Sum(int.Parse));
	}

	static bool Ready() { return Free() && Shown().Count > 0; }

	[Fact]
	public void A_round_shows_numbers_and_the_largest_taps_score_correct()
	{
		OpenLevel("TheBiggest", Build);
		Assert.True(Engine.RunUntil(Ready, 5));
		// Between 3 and 7 docks show a number.
		Assert.InRange(Shown().Count, 3, 7);
		Assert.True(Levels().transform.Find("Time").GetComponent<TextMesh>().renderer.enabled);
		List<GameObject> first = Shown().Keys.ToList();

		// The round asks for one to three picks: the largest left each time.
		while (Show("Correct") == 0)
		{
			Assert.True(Engine.RunUntil(Ready, 2));
			// Taps the largest value still shown, repeating until the round ends.
			Assert.True(Engine.Tap(Shown().OrderByDescending(d => d.Value).First().Key));
		}
		Assert.Equal(10, Score());
		Engine.RunSeconds(0.4f);
		// An answer given this quickly must be rated "Quick".
		Assert.Equal("Quick", Rating());
		Assert.True(Engine.RunUntil(() => Show("Correct") == 0, 2));
		Assert.True(Engine.RunUntil(Ready, 3));
		Assert.NotEqual(first, Shown().Keys.ToList());
		NoErrors();
	}

	[Fact]
	public void A_smaller_number_scores_incorrect_and_starts_a_new_round()
	{
		OpenLevel("TheBiggest", Build);
		Assert.True(Engine.RunUntil(Ready, 5));
		// Presetting 20 makes the 8-point deduction visible: 20 to 12.
		Levels().lvlsScore[0] = 20;
		Dictionary<GameObject, int> shown = Shown();
		// Any dock below the maximum is a wrong pick.
		GameObject smaller = shown.Where(d => d.Value < shown.Values.Max()).Select(d => d.Key).First();

		Assert.True(Engine.Tap(smaller));
		Assert.Equal(12, Score());
		Assert.Equal(1, Show("Incorrect"));
		Engine.RunSeconds(0.4f);
		// A wrong answer vibrates exactly once within 0.4.
		Assert.Equal(1, Handheld.vibrations);
		Assert.True(Engine.RunUntil(() => Show("Incorrect") == 0, 2));
		Assert.True(Engine.RunUntil(Ready, 3));
		NoErrors();
	}
}

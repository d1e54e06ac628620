/*
 * Handles a tap on one of the four choices: it blocks further taps, compares the tapped choice
 * with the hidden shape, plays correct or incorrect feedback with a score update, and then starts
 * the next round through MagicRule.NewTest.
 */
using UnityEngine;
using System.Collections;

public class MagicRule_Choice : MonoBehaviour
{
	private Animator correct, incorrect;
	private SpriteRenderer correctDegree;
	private Collider playingBlocker;
	private MagicRule magicRule;
	private SpriteRenderer rend;
	[System.NonSerialized]
	public static SpriteRenderer pShape;
	SpriteRenderer bg;

	public void Start ()
	{
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		magicRule = (MagicRule)GameObject.Find("MagicRule").GetComponent(typeof(MagicRule));
		rend = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}

	public IEnumerator OnMouseDown ()
	{
		playingBlocker.enabled = true;

		// A choice counts as right only when both its sprite and its exact color match the hidden
		// shape.
		if (rend.sprite == pShape.sprite && rend.color == pShape.color) {
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));

			bg.color = Color.green;
			yield return new WaitForSeconds(.07f);
			bg.color = Color.black;

			pShape.enabled = true;
			correct.SetInteger("Show", 1);

			yield return new WaitForSeconds(.33f);

			// Elapsed time is read after the 0.4 seconds of flash and wait, and the limits are
			// checked in order: with limits 2 and 4, an answer read at 3 seconds shows Slow.
			if (Time.time - magicRule.test_StartTime <= magicRule.answerDegreesTime[0])
				correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			else if (Time.time - magicRule.test_StartTime <= magicRule.answerDegreesTime[1])
				correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			else
				correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			correctDegree.enabled = true;

			yield return new WaitForSeconds(1f);

			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);

			yield return new WaitForSeconds(.33f);
		}
		else {
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));

			bg.color = Color.red;
			yield return new WaitForSeconds(.07f);
			bg.color = Color.black;

			incorrect.SetInteger("Show", 1);

			yield return new WaitForSeconds(.33f);

			Handheld.Vibrate();
			yield return new WaitForSeconds(1f);

			incorrect.SetInteger("Show", 0);

			yield return new WaitForSeconds(.33f);
		}
		// The blocker stays on here; NewTest only lifts it once the next round is shown.
		yield return StartCoroutine(magicRule.NewTest());
	}
}

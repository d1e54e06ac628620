/*
 * Handles a click on one choice. It asks the sibling Fading1_Dock whether its sprite went
 * farthest, scores the answer through PLevels, flashes feedback, and then starts the next round
 * with Fading1.NewTest. A correct answer also shows a Quick, Slow or VerySlow label, chosen by
 * comparing the elapsed time against answerDegreesTime, whose two entries act as rising
 * thresholds. The PlayingBlocker collider is enabled at the click and stays enabled until NewTest
 * disables it again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fading1_Choice : MonoBehaviour
{
	Animator correct, incorrect;
	SpriteRenderer correctDegree;//Quick, Slow or VerySlow
	Collider playingBlocker;
	Fading1 fading1;
	SpriteRenderer bg;
	
	public void Start()
	{
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		fading1 = (Fading1)GameObject.Find("Fading1").GetComponent(typeof(Fading1));
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
	}
	
	public IEnumerator OnMouseDown()//clicked when sprites animated
	{
		playingBlocker.enabled = true;
		// isFarthest clears the shared widths list on either result, so it gives a meaningful
		// answer only once per round, before the next docks push fresh widths.
		if (((Fading1_Dock)transform.parent.Find("Sprites/Dock").GetComponent(typeof(Fading1_Dock))).isFarthest())
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			bg.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			correct.SetInteger("Show", 1);
			// The elapsed time is measured after the 0.4 seconds of feedback above. For example,
			// with thresholds 3 and 6, an elapsed 4 seconds fails the first test, passes the
			// second, and picks Slow.
			yield return new WaitForSeconds(0.33f);
			//show correct answer degree (QUICK, SLOW or VERY SLOW) and try newtest
			if ((Time.time - fading1.test_StartTime) <= fading1.answerDegreesTime[0])
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			}
			else if ((Time.time - fading1.test_StartTime) <= fading1.answerDegreesTime[1])
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			}
			else
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			}
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1);
			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		else
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			bg.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			Handheld.Vibrate();
			yield return new WaitForSeconds(1);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		// Waits for the whole next round to be set up, including Reset's clean-up of this one.
		yield return StartCoroutine(fading1.NewTest());
	}
}

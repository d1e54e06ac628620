/*
 * Handles a tap on one number dock in the "biggest" test. A tap on the current maximum hides the
 * dock and calls UpdateMax on TheBiggest. A result of 0 wins the round: it scores Correct, shows a
 * Quick, Slow or VerySlow badge by answer time, then starts a new round. Any other result just
 * unblocks input. A wrong tap scores Incorrect, vibrates and starts a new round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class TheBiggest_Dock : MonoBehaviour
{
	public void Start ()
	{
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		theBiggest = (TheBiggest)GameObject.Find("TheBiggest").GetComponent(typeof(TheBiggest));
		txt = (TextMesh)GetComponent(typeof(TextMesh));
	}

	public IEnumerator OnMouseDown ()
	{
		// The blocker goes up first so that no other dock can be tapped while this one's feedback
		// plays.
		playingBlocker.enabled = true;
		if (myNum == theBiggest.max)
		{
			((Animator)GetComponent(typeof(Animator))).SetInteger("Show", 0);
			if (0 == theBiggest.UpdateMax())
			{
				StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
				correct.SetInteger("Show", 1);
				// Answer time is measured after this wait, so the 0.33 seconds counts toward it.
				yield return new WaitForSeconds(0.33f);
				// answerDegreesTime needs at least two entries. With thresholds of 3 and 6, an
				// answer after 2 seconds is Quick, after 5 is Slow, and after 8 is VerySlow.
				if (UnityEngine.Time.time - theBiggest.test_StartTime <= theBiggest.answerDegreesTime[0])
				{
					correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
				}
				else if (UnityEngine.Time.time - theBiggest.test_StartTime <= theBiggest.answerDegreesTime[1])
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
				theBiggest.NewTest_();
			}
			else
			{
				// More picks are still owed this round, so only input is reopened.
				playingBlocker.enabled = false;
			}
		}
		else
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			Handheld.Vibrate();
			yield return new WaitForSeconds(1);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
			theBiggest.NewTest_();
		}
	}
	

	public int myNum;
	
	Animator correct;
	
	Animator incorrect;
	
	SpriteRenderer correctDegree;
	
	Collider playingBlocker;
	
	TheBiggest theBiggest;
	
	TextMesh txt;
}

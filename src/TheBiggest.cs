/*
 * Runs rounds of a "tap the biggest numbers" test. Start caches the Subject text and the
 * PlayingBlocker collider, waits 2.5 seconds, unblocks input, starts the first round and starts
 * the pLevels timer. NewTest hides the previous docks one at a time, picks a group of 3 to 7 docks
 * and labels each with a number or a sum, keeping every value in numbers and the largest in max.
 * It then unblocks input and records the round's start time. Dock taps call UpdateMax to move on
 * to the next largest value, and NewTest_ to begin another round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class TheBiggest : MonoBehaviour
{
	public IEnumerator Start ()
	{
		subject = (TextMesh)GameObject.Find("Subject").GetComponent(typeof(TextMesh));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		yield return new WaitForSeconds(2.5f);
		GameObject.Find("PlayingBlocker").collider.enabled = false;
		StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public IEnumerator NewTest ()
	{
		// The integer upper bound is exclusive, so a round asks for 1 to 3 correct picks.
		iteration = UnityEngine.Random.Range(1, 4);
		print(iteration);
		int i;
		if (currentDocks)
		{
			i = 0;
			while (i < currentDocks.childCount)
			{
				((Animator)currentDocks.GetChild(i).GetComponent(typeof(Animator))).SetInteger("Show", 0);
				yield return new WaitForSeconds(0.07f);
				i++;
			}
		}
		numbers.clear();
		// Gives 3 to 7 docks, so the scene needs objects named Docks3 through Docks7.
		var docksCount = UnityEngine.Random.Range(3, 8);
		currentDocks = GameObject.Find("Docks" + docksCount).transform;
		playingBlocker.enabled = true;
		// The value range grows from the last round's max. In the first round max is 0, so range
		// is 15: plain numbers fall in 4..14 and each sum term in 3..6.
		var range = max + 15;
		max = 0;
		i = 0;
		while (i < docksCount)
		{
			string label = string.Empty;
			// The draw is 0..11 and only 0, 5 and 10 pass, so about one dock in four shows a sum,
			// with its text drawn smaller.
			if (UnityEngine.Random.Range(0, 12) % 5 == 0)
			{
				var first = UnityEngine.Random.Range(3, range / 2);
				var second = UnityEngine.Random.Range(3, range / 2);
				max = Mathf.Max(max, first + second);
				label = first + "+" + second;
				((TheBiggest_Dock)currentDocks.GetChild(i).GetComponent(typeof(TheBiggest_Dock))).myNum = first + second;
				numbers.push(first + second);
				currentDocks.GetChild(i).Find("Txt").localScale = Vector3.one * 0.2f;
			}
			else
			{
				var number = UnityEngine.Random.Range(4, range);
				max = Mathf.Max(max, number);
				label = number + string.Empty;
				((TheBiggest_Dock)currentDocks.GetChild(i).GetComponent(typeof(TheBiggest_Dock))).myNum = number;
				numbers.push(number);
				currentDocks.GetChild(i).Find("Txt").localScale = Vector3.one * 0.3f;
			}
			((TextMesh)currentDocks.GetChild(i).Find("Txt").GetComponent(typeof(TextMesh))).text = label;
			((Animator)currentDocks.GetChild(i).GetComponent(typeof(Animator))).SetInteger("Show", 1);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		playingBlocker.enabled = false;
		test_StartTime = UnityEngine.Time.time;
	}

	public int UpdateMax ()
	{
		// The count drops before the search, so the return value reaches 0 once the required
		// number of correct picks is made.
		iteration--;
		int index = 0;
		for (; index < numbers.length; index++)
		{
			// Only the first entry equal to max is removed, so equal values stay in numbers and
			// each one needs its own tap.
			if (int.Parse(numbers[index] + string.Empty) == max)
			{
				numbers.RemoveAt(index);
				break;
			}
		}
		// When every value has been picked, the round ends at once, whatever picks were still
		// owed.
		if (0 == numbers.length)
		{
			iteration = 0;
			return 0;
		}
		else
		{
			// The new max is found by scanning the values that remain.
			max = (int)numbers[0];
			for (index = 0; index < numbers.length; index++)
			{
				if (int.Parse(numbers[index] + string.Empty) > max)
				{
					max = (int)numbers[index];
				}
			}
			return iteration;
		}
	}
	

	public void NewTest_ ()
	{
		StartCoroutine(NewTest());
	}


	public float test_StartTime;
	
	public float[] answerDegreesTime;
	
	int i;
	
	int r;
	
	TextMesh subject;
	
	Collider playingBlocker;
	
	Order_Choice order_Choice;
	
	Transform currentDocks;
	
	UnityScript.Lang.Array numbers;
	
	public int max;

	int iteration;
	
	public TheBiggest ()
	{
		this.numbers = new UnityScript.Lang.Array();
	}
}

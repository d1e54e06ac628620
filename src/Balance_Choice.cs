/*
 * Handles a tap on one answer of a balance test. It flashes the answer's background and checks
 * whether the answer's sprite is the heaviest one held by the Balance controller. It then reports
 * the result to PLevels, plays the correct animation with a speed grade or the incorrect animation
 * with a vibration, and waits for Balance.NewTest. Awake must run before any tap, because the tap
 * uses the references it finds by object name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Balance_Choice : MonoBehaviour
{
	public Sprite normalBG;
	public Sprite clickedBG;

	private Sprite heaviest;
	private Balance balance;
	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;
	private Collider playingBlocker;	

	public virtual void Awake()
	{
		balance = (Balance) GameObject.Find("BalanceControl").GetComponent(typeof(Balance));
		correct = (Animator) GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator) GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
	}

	public virtual IEnumerator OnMouseDown()
	{
		// The blocker collider is switched on before any delay, so later taps are caught while
		// this feedback plays; this method never switches it off again.
		playingBlocker.enabled = true;
		// Read at tap time, so the answer is judged against the test on screen when the player
		// tapped.
		heaviest = balance.heaviest;
		((SpriteRenderer) transform.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = clickedBG;

		yield return new WaitForSeconds(0.07f);
		((SpriteRenderer) transform.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = normalBG;
		
		if (((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite == heaviest)
		{
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			correct.SetInteger("Show", 1);			
			yield return new WaitForSeconds(0.33f);

			// Elapsed time counts from the test start and includes the 0.4 s of waits above. With
			// thresholds 3 and 6, an elapsed 4.5 passes the first and falls within the second, so
			// "Slow" is shown.
			if (Time.time - balance.test_StartTime <= balance.answerDegreesTime[0]) correctDegree = (SpriteRenderer) correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			else if (Time.time - balance.test_StartTime <= balance.answerDegreesTime[1]) correctDegree = (SpriteRenderer) correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			else correctDegree = (SpriteRenderer) correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			
			correctDegree.enabled = true;			
			yield return new WaitForSeconds(1);
			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		else
		{
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			incorrect.SetInteger("Show", 1);	
			yield return new WaitForSeconds(0.33f);
			Handheld.Vibrate();
			yield return new WaitForSeconds(1);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}

		yield return StartCoroutine(balance.NewTest());
	}

	public virtual void Main()
	{
	}
}

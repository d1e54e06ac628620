/*
 * Handles a tap on one answer slot by comparing its sprite and color with the target set by Order.
 * A correct tap scores, flashes green and shows a speed grade from the elapsed time. A wrong tap
 * scores, flashes red and vibrates. Either path ends by starting Order's next round.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Order_Choice : MonoBehaviour {
	
	Animator                 correct;
	Animator                 incorrect;
	
	SpriteRenderer           correctDegree;
	
	Collider                 playingBlocker;
	 
	Order                    order;
	
	SpriteRenderer           bg;
	SpriteRenderer           rend;
	
	[System.NonSerialized]
	public static Sprite     sprite;
	/// <summary>
	/// Static fields hold the single current target for all slots at once.
	/// </summary>
	[System.NonSerialized]
	public static Color      color;
	
	public void Start()
    {
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		order = (Order)GameObject.Find("Order").GetComponent(typeof(Order));

		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		rend = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}
	
	public IEnumerator OnMouseDown()
    {
		// Blocks further taps until the next round re-enables input.
		playingBlocker.enabled = true;
		
		// Both sprite and color must match, since two items in a round can share a sprite but not
		// a color.
		if(rend.sprite == sprite && rend.color == color)
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));

			bg.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			
			correct.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			
			// Thresholds are checked in order: with answerDegreesTime {3, 6}, an answer after 4
			// seconds fails the first check and shows Slow.
			if(Time.time - order.test_StartTime <= order.answerDegreesTime[0])
				correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			else if(Time.time - order.test_StartTime <= order.answerDegreesTime[1])
				correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			else 
				correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
				
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1f);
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
			yield return new WaitForSeconds(1f);
			
			incorrect.SetInteger("Show", 0);	
			yield return new WaitForSeconds(0.33f);
		}
		
		// Waiting on NewTest means this coroutine ends only after the next round is set up.
		yield return StartCoroutine(order.NewTest());
	}
	
	public void Main () {
	}
}

/*
 * Checks the player's taps on the docks against Sequence.seq. All dock instances share the static
 * index i, which counts taps in the current round and is reset to -1 at Start and after each
 * round. A matching tap flashes the dock. If it completes the sequence, PLevels scores it and
 * Sequence starts a longer round. A wrong tap scores Incorrect, vibrates and restarts from a
 * cleared sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sequence_Dock : MonoBehaviour
{
	
	[System.NonSerialized]
	public static int i = -1;

	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;
	private Collider playingBlocker;
	private Sequence sequence;
	
	public void Start ()
	{
		i = -1;
		correct  	= (GameObject.Find("Correct").GetComponent(typeof(Animator))) as Animator;
		incorrect	= (GameObject.Find("Incorrect").GetComponent(typeof(Animator))) as Animator;
		playingBlocker  	= GameObject.Find("PlayingBlocker").collider;
		sequence 	= (GameObject.Find("Sequence").GetComponent(typeof(Sequence))) as Sequence;
		correctDegree 	= ((correct.transform.Find("OK")).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
	}

	public IEnumerator OnMouseDown()
	{
		// The blocker is switched back off only for a correct tap in the middle of the sequence.
		// In every other case NewTest handles it.
		playingBlocker.enabled = true;
		i++;
		// The stored number is compared with the last character of the dock's name parsed as a
		// digit, so Dock3 matches a stored 3.
		if ( object.Equals(sequence.seq[i], 
			int.Parse (gameObject.name.Substring (gameObject.name.Length - 1, 1))) )
		{
			yield return StartCoroutine(Fade("Out"));
			yield return StartCoroutine(Fade("In"));

			if (i == (sequence.seq.length)-1)
			{
				// The score key grows with the sequence length: completing three items sends
				// Correct_6.
				StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Correct_"+((i+1)*2)));
				correct.SetInteger("Show", 1);

				yield return new WaitForSeconds(0.33f);
				correctDegree.enabled = true;
				yield return new WaitForSeconds(0.4f);
				correctDegree.enabled = false;
				correct.SetInteger("Show", 0);
				
				yield return new WaitForSeconds(0.33f);
				i = -1;
				yield return StartCoroutine(sequence.NewTest(false));
			}
			else
				playingBlocker.enabled = false;
		}
		else
		{
			StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Incorrect"));
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			Handheld.Vibrate();
			yield return new WaitForSeconds(0.5f);
			incorrect.SetInteger("Show", 0);
			
			yield return new WaitForSeconds(0.33f);
			i = -1;
			yield return StartCoroutine(sequence.NewTest(true));
		}
	}
	
	
	public IEnumerator Fade (string inout)
	{
		SpriteRenderer rend = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);

		if(inout == "In")
			while (rend.color.a < 0.8f)
			{
				rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, rend.color.a+0.2f);
				yield return new WaitForSeconds(0.04f);
			}
		else
			while (rend.color.a > 0.2f)
			{
				rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, rend.color.a-0.2f);
				yield return new WaitForSeconds(0.04f);
			}
	}
}

/*
 * Plays a growing memory sequence on four dock sprites. Start waits 2.5 seconds, disables the
 * PlayingBlocker collider, plays the first round and then starts the PLevels timer. Each NewTest
 * call appends one random dock number to seq and replays the whole list by fading each dock out
 * and back in. Sequence_Dock checks taps against seq and calls NewTest again after each answer.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;


[System.Serializable]
public class Sequence : MonoBehaviour
{
	
	public Array seq = new Array();
	
	private int i;
	private int r;
	private Transform docks;
	private float diffTime;
	private TextMesh subject;
	private Collider playingBlocker;
	private Order_Choice order_Choice;
	public float test_StartTime;
	
	private string lang;
	
	public IEnumerator Start ()
	{
		lang = (!(GameObject.Find("InArabic")))? "Eng": "Ar";
		
		docks 		= GameObject.Find("Docks").transform;
		subject 	= (GameObject.Find("Subject_"+lang+"/Subject").GetComponent(typeof(TextMesh)) as TextMesh);
		playingBlocker 	= GameObject.Find("PlayingBlocker").collider;
		
		yield return new WaitForSeconds (2.5f);
		GameObject.Find("PlayingBlocker").collider.enabled = false;
		yield return StartCoroutine(NewTest(false));
		(GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).SetTimer();
	}
	
	
	public IEnumerator NewTest (bool reset)
	{
		if(reset) seq.Clear();
		
		playingBlocker.enabled = true;
		
		// Unity's integer Random.Range excludes the upper bound, so r is 1 to 4, matching Dock1 to
		// Dock4.
		r = Random.Range(1,5);
		diffTime = Random.Range(0.3f, 1.3f);
		seq.push(r);
		subject.text = (lang == "Ar")? "شاهد . . .": "Watch . . .";
		
		for (i = 0; i < seq.length; i++)
		{
			yield return StartCoroutine(Fade((docks.Find("Dock"+seq[i]).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer), "Out"));
			yield return StartCoroutine(Fade((docks.Find("Dock"+seq[i]).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer), "In"));
		}
		
		subject.text = (lang == "Ar")? "أعد ما شاهدت": "Repeat the sequence";
		playingBlocker.enabled = false;
		test_StartTime = Time.time;
	}
	
	
	public IEnumerator Fade (SpriteRenderer rend, string inout)
	{
		// Alpha moves in 0.2 steps every 0.06 seconds. It stops at 0.8 or more when fading in, or
		// at 0.2 or less when fading out.
		if(inout == "In")
			while (rend.color.a < 0.8f)
			{
				rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, rend.color.a+0.2f);
				yield return new WaitForSeconds(0.06f);
			}
		else
			while (rend.color.a > 0.2f)
			{
				rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, rend.color.a-0.2f);
				yield return new WaitForSeconds(0.06f);
			}
	}
}

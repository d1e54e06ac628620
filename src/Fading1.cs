/*
 * Runs rounds of a test where two to four distinct random sprites appear on one dock and then
 * start moving through their Fading1_Dock components. Start builds the first round and then starts
 * the PLevels timer. Each later NewTest first cleans up the previous round with Reset, which reads
 * the old r and dock. The PlayingBlocker collider stays enabled until the sprites move, and
 * test_StartTime then marks the moment answering may begin.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fading1 : MonoBehaviour
{
	public Transform[] docks;
	public Sprite[] sprites;
	public float[] answerDegreesTime;
	public float test_StartTime;
	int i, r;
	Transform dock;
	Sprite sprite;
	UnityScript.Lang.Array pSprites = new UnityScript.Lang.Array();
	Collider playingBlocker;
	
	public IEnumerator Start()
	{
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		yield return new WaitForSeconds(2.5f);
		pSprites.Clear();
		yield return StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}
	
	public IEnumerator NewTest()//new test
	{
		if (dock)//not first run
		{
			yield return StartCoroutine(Reset());//clean up old sprites
		}
		// Random.Range with ints excludes its upper bound, so r is 2, 3 or 4 and docks[r - 2] is
		// docks[0], docks[1] or docks[2].
		r = Random.Range(2, 5);
		dock = docks[r - 2];
		//show new sprites
		for (i = 1; i <= r; i++)
		{
			sprite = sprites[Random.Range(0, sprites.Length)];
			// Rerolls until the sprite is new this round, so sprites must hold at least r distinct
			// entries for this loop to end.
			while (((IList)pSprites).Contains(sprite))
			{
				sprite = sprites[Random.Range(0, sprites.Length)];
			}
			pSprites.Push(sprite);
			((SpriteRenderer)dock.Find("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			((SpriteRenderer)dock.Find("Dock_" + r + "_" + i + "/Choice").GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			((Animator)dock.Find("Dock_" + r + "_" + i).GetComponent(typeof(Animator))).SetInteger("Show", 1);
			yield return new WaitForSeconds(0.15f);
		}
		// The docks are enabled only after every show animation has had time to start.
		yield return new WaitForSeconds(0.5f);
		//run the test
		for (i = 1; i <= r; i++)
		{
			((Fading1_Dock)dock.Find("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent(typeof(Fading1_Dock))).enabled = true;
		}
		yield return new WaitForSeconds(0.5f);
		playingBlocker.enabled = false;
		test_StartTime = Time.time;//test_Start is used for calculating test duration
	}
	
	public IEnumerator Reset()//cleanning up sprites
	{
		pSprites.Clear();
		playingBlocker.enabled = true;
		for (i = 1; i <= r; i++)
		{
			((Animator)dock.Find("Dock_" + r + "_" + i).GetComponent(typeof(Animator))).SetInteger("Show", 0);
			((Fading1_Dock)dock.Find("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent(typeof(Fading1_Dock))).enabled = false;
			yield return new WaitForSeconds(0.15f);
		}
		yield return new WaitForSeconds(1f);
	}	
}

/*
 * Runs one tappable tile in an ordered recall test, where taps must match the sprites in pDocks
 * one by one, tracked by the static index k that all tiles share. A correct tap copies the tile's
 * sprite into the current dock slot and marks the next slot with unknown. On the last slot it
 * blocks play, shows a speed rating and waits for mosaic.NewTest. A wrong tap resets k, blocks
 * play, vibrates and also starts a new test. Start must run first, since it caches the scene
 * objects the tap handler uses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mosaic_Choice : MonoBehaviour {
/// <summary>
/// Shared by every tile, so it is the position of the next expected sprite across all choices, and
/// any tile's Start resets it to 0.
/// </summary>
public static int k;
public static UnityScript.Lang.Array pDocks;
public static Sprite  unknown;
private Animator correct;
private Animator incorrect;
SpriteRenderer correctDegree;
Collider playingBlocker;
Mosaic mosaic;
SpriteRenderer bg;
SpriteRenderer rend;
Transform docks;
public virtual void  Start (){
	k = 0;
	correct = GameObject.Find ("Correct").GetComponent<Animator>();
	incorrect = GameObject.Find ("Incorrect").GetComponent<Animator>();
	playingBlocker = GameObject.Find ("PlayingBlocker").collider;
	mosaic = GameObject.Find ("Mosaic").GetComponent<Mosaic>();
	docks = GameObject.Find ("Docks").transform;
	bg = transform.Find ("BG").GetComponent<SpriteRenderer>();
	rend = GetComponent<SpriteRenderer>();
}
public virtual IEnumerator OnMouseDown (){
	if ((rend.sprite == (Sprite)pDocks [k])){
		// Disabling the collider at once keeps a second quick tap from passing the check too.
		collider2D.enabled = false;
		StartCoroutine ( ((PLevels)GameObject.Find ("pLevels").GetComponent(typeof(PLevels))).UpdateScore ("Correct"));
		bg.color = Color.green;
		yield return new WaitForSeconds(0.07f);
		bg.color = Color.black;
		((SpriteRenderer)docks.Find (((("pDocks/Docks"+pDocks.length)+"/Docks_")+pDocks.length+"_")+(k+1)).GetComponent(typeof(SpriteRenderer))).sprite = rend.sprite;
		// Clearing the sprite stops a placed tile from being tapped again.
		rend.sprite = null;
		((SpriteRenderer)transform.Find ("BG").GetComponent(typeof(SpriteRenderer))).renderer.enabled = false;
		// With three docks, the tap at k == 2 completes the sequence.
		if ((k == (pDocks.length - 1))){
			playingBlocker.enabled = true;
			k = 0;
			correct.SetInteger ("Show", 1);
			yield return new WaitForSeconds(0.33f);
			// The elapsed time is checked against answerDegreesTime[0], then answerDegreesTime[1],
			// and anything slower than both gets VerySlow.
			if ((Time.time - mosaic.test_StartTime) <= (mosaic.answerDegreesTime [0])){
				correctDegree = ((SpriteRenderer)correct.transform.Find ("Quick").GetComponent(typeof(SpriteRenderer)));
			}else if ((Time.time - mosaic.test_StartTime) <= (mosaic.answerDegreesTime [1])){
				correctDegree = ((SpriteRenderer)correct.transform.Find ("Slow").GetComponent(typeof(SpriteRenderer)));
			}else {
				correctDegree = ((SpriteRenderer)correct.transform.Find ("VerySlow").GetComponent(typeof(SpriteRenderer)));
			}
			correctDegree.renderer.enabled = true;
			yield return new WaitForSeconds(1);
			correctDegree.renderer.enabled = false;
			correct.SetInteger ("Show", 0);
			yield return new WaitForSeconds(0.33f);
			// Yielding on NewTest keeps this coroutine alive until the next test is set up.
			yield return StartCoroutine (mosaic.NewTest ());
		}else {
			// Dock names are 1-based, so moving k from 0 to 1 marks slot Docks_N_2 as unknown.
			k++;
			((SpriteRenderer)docks.Find (((("pDocks/Docks"+pDocks.length)+"/Docks_")+pDocks.length+"_")+(k+1)).GetComponent(typeof(SpriteRenderer))).sprite = unknown;
		}
	}else {
		// Wrong Answer
		playingBlocker.enabled = true;
		StartCoroutine ( ((PLevels)GameObject.Find ("pLevels").GetComponent(typeof(PLevels))).UpdateScore ("Incorrect"));
		// Resetting k makes the next test start checking from the first dock.
		k = 0;
		bg.color = Color.red;
		yield return new WaitForSeconds(0.07f);
		bg.color = Color.black;
		incorrect.SetInteger ("Show", 1);
		yield return new WaitForSeconds(0.33f);
		Handheld.Vibrate ();
		yield return new WaitForSeconds(1);
		incorrect.SetInteger ("Show", 0);
		yield return new WaitForSeconds(0.33f);
		yield return StartCoroutine (mosaic.NewTest ());
	}
}
public virtual void  Main (){
}
}

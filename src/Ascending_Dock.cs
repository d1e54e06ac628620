/*
 * Checks taps on dock sprites against an expected order of tags and plays the result. The static
 * index k and tag list pDocksOrderByTag are shared by every dock, so progress carries over
 * whichever dock is tapped next. A correct tap hides and disables every object with that tag.
 * Finishing the order, or tapping out of order, shows feedback and awaits Ascending.NewTest, with
 * the blocker collider enabled until it completes.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Ascending_Dock : MonoBehaviour {

    private Animator correct;
    private Animator incorrect;
    private SpriteRenderer correctDegree;
    private Ascending ascending;
    private Collider playingBlocker;
    [NonSerialized]
    public static int k;
    private GameObject dock;
    private int i;
    [NonSerialized]
    public static UnityScript.Lang.Array pDocksOrderByTag;


    public void Start() {
        // Every dock instance runs this, so each one writes 0 to the shared index.
        k = 0;
        ascending = (Ascending)GameObject.Find("Ascending").GetComponent(typeof(Ascending));
        playingBlocker = GameObject.Find("PlayingBlocker").collider;
        correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
        incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
    }

    public IEnumerator OnMouseDown() {
        // With the order [A, B, C] and k = 1, only a tap on a dock tagged B counts as correct.
        if (object.Equals(tag, pDocksOrderByTag[k])) {
            i = 0;
            var docks = GameObject.FindGameObjectsWithTag(tag);
            int len = docks.Length;
            while (i < len) {
                ((SpriteRenderer)docks[i].GetComponent(typeof(SpriteRenderer))).enabled = false;
                (docks[i].collider2D).enabled = false;
                i++;
            }

            ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();

            // With three tags, k = 2 means the whole order has now been tapped correctly.
            if (k == pDocksOrderByTag.length - 1) {
                playingBlocker.enabled = true;
                StartCoroutine( ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct") );
                correct.SetInteger("Show", 1);
                yield return new WaitForSeconds(0.33f);

                // Time since the test began picks the rating: up to the first threshold shows
                // Quick, up to the second shows Slow, and anything later shows VerySlow.
                if (Time.time - ascending.test_StartTime <= ascending.answerDegreesTime[0]) {
                    correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
                }
                else if (Time.time - ascending.test_StartTime <= ascending.answerDegreesTime[1]) {
                    correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
                }
                else {
                    correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
                }
                
                correctDegree.enabled = true;
                yield return new WaitForSeconds(1f);
                correctDegree.enabled = false;
                correct.SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                // Waits for the new test before input is unblocked and k is reset.
                yield return StartCoroutine(ascending.NewTest() );
                playingBlocker.enabled = false;
                k = 0;
            }
            else {
                k = k + 1;
            }
        }
        else {
            k = 0;
            StartCoroutine( ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect") );
            playingBlocker.enabled = true;
            incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            Handheld.Vibrate();
            yield return new WaitForSeconds(1f);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
            yield return StartCoroutine(ascending.NewTest() );
            playingBlocker.enabled = false;
        }
    }
}

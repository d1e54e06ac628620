/*
 * Handles taps on a single grid dock and checks them against the path that Memory1.NewTest placed
 * in the static pDocks and pDocksSprites arrays. The shared static k holds the index of the next
 * expected dock, so all docks advance through one common position. A correct tap reveals that
 * step's arrow, and the last correct tap grades the speed and starts a new test. Any wrong tap
 * fails the test, and both outcomes call Reset before Memory1.NewTest.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Memory1_Dock
    :MonoBehaviour
{
    private Memory1 memory1;
    private Animator correct;
    private Animator incorrect;
    private SpriteRenderer correctDegree;
    [System.NonSerialized]
    public static UnityScript.Lang.Array pDocks = new UnityScript.Lang.Array();
    [System.NonSerialized]
    public static UnityScript.Lang.Array pDocksSprites = new UnityScript.Lang.Array();
    /// <summary>
    /// Starts at 1 because pDocks[0] is the start dock, which is already shown and cannot be
    /// clicked.
    /// </summary>
    [System.NonSerialized]
    public static int k = 1;
    private Collider playingBlocker;
    
    public void Start()
    {
        // Every dock resets the shared counter in its own Start.
        k = 1;
        memory1 = (Memory1)GameObject.Find("Memory1").GetComponent(typeof(Memory1));
        correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
        incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
        playingBlocker = GameObject.Find("PlayingBlocker").collider;
    }
    
    public IEnumerator OnMouseDown()
    {
        // Disabled at once so the same dock cannot be tapped twice; Reset re-enables it.
        collider2D.enabled = false;
        if (transform == (Transform)pDocks[k]) {
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = (Sprite)pDocksSprites[k];
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
            ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();
            // Reaching the last index of pDocks means the whole path has been retraced.
            if (k == pDocks.length - 1) {
                playingBlocker.enabled = true;
                StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
                correct.SetInteger("Show", 1);
                yield return new WaitForSeconds(0.330000f);
                // The time elapsed since test_StartTime picks the rating: within
                // answerDegreesTime[0] gives Quick, within [1] gives Slow, and anything longer
                // gives VerySlow.
                if (Time.time - memory1.test_StartTime <= memory1.answerDegreesTime[0]) correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer)); else if (Time.time - memory1.test_StartTime <= memory1.answerDegreesTime[1]) correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer)); else correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
                correctDegree.enabled = true;
                yield return new WaitForSeconds(1);
                correctDegree.enabled = false;
                correct.SetInteger("Show", 0);
                yield return new WaitForSeconds(0.330000f);
                // Reset must run before NewTest, which repaints only the path docks and re-enables
                // no colliders.
                Reset();
                yield return StartCoroutine(memory1.NewTest());
                playingBlocker.enabled = false;
            } else {
                k++;
            }
        } else {
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
            playingBlocker.enabled = true;
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.red;
            incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.330000f);
            Handheld.Vibrate();
            yield return new WaitForSeconds(1);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.330000f);
            Reset();
            yield return StartCoroutine(memory1.NewTest());
            playingBlocker.enabled = false;
        }
    }
    
    /// <summary>
    /// Returns every dock, including the old start, to the hidden orange look with its collider on,
    /// and rewinds k so the next path is checked from its first step.
    /// </summary>
    public void Reset()
    {
        {
            UnityEngine.Transform[] dockArray = memory1.docks;
            int index = 0;
            while (index < dockArray.Length) {
                UnityEngine.Transform dock = dockArray[index];
                (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = memory1.normal;
                (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(1, 0.766000f, 0, 1);
                dock.collider2D.enabled = true;
                index++;
            }
        }
        k = 1;
    }
}

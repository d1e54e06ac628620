/*
 * Handles a tap on one answer tile of the missing-tile game and keeps a count, shared by every
 * tile through static fields, of how many correct tiles have been tapped. A tap on a sprite listed
 * in pDocks scores as correct and blanks the tile. It then either raises the count or, on the last
 * pick needed, shows a speed rating and starts MissingTile's next test. A tap on any other sprite
 * scores as incorrect, resets the count and also starts the next test after its feedback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class MissingTile_Choice : UnityEngine.MonoBehaviour
{
    private UnityEngine.Animator correct;
    private UnityEngine.Animator incorrect;
    private UnityEngine.SpriteRenderer correctDegree;
    private UnityEngine.Collider playingBlocker;
    private MissingTile missingTile;
    private UnityEngine.SpriteRenderer bg;
    private UnityEngine.SpriteRenderer rend;
    private UnityEngine.Sprite sprite;
    /// <summary>
    /// Sprites that count as correct in the current test, shared by all tiles; this class only
    /// reads it and never assigns it.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array pDocks;
    /// <summary>
    /// Number of the correct pick being made, starting at 1; when it equals the length of pDocks,
    /// the current pick finishes the test.
    /// </summary>
    [NonSerialized]
    public static int k = 1;

    public void Start()
    {
        MissingTile_Choice.k = 1;
        this.correct = (UnityEngine.Animator)UnityEngine.GameObject.Find("Correct").GetComponent(typeof(UnityEngine.Animator));
        this.incorrect = (UnityEngine.Animator)UnityEngine.GameObject.Find("Incorrect").GetComponent(typeof(UnityEngine.Animator));
        this.playingBlocker = UnityEngine.GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider>();
        this.missingTile = (MissingTile)UnityEngine.GameObject.Find("MissingTile").GetComponent(typeof(MissingTile));
        this.bg = (UnityEngine.SpriteRenderer)this.transform.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer));
        this.rend = (UnityEngine.SpriteRenderer)this.GetComponent(typeof(UnityEngine.SpriteRenderer));
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run this tap handler as a coroutine, so the waits below
    /// pause only this handler.
    /// </summary>
    public System.Collections.IEnumerator OnMouseDown()
    {
        if (Boo.Lang.Runtime.RuntimeServices.op_Member(this.rend.sprite, pDocks))
        {
            // Disabling the collider at once keeps a second quick tap from passing the check too.
            this.GetComponent<UnityEngine.Collider2D>().enabled = false;
            StartCoroutine_Auto(((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
            this.bg.color = UnityEngine.Color.green;
            yield return new UnityEngine.WaitForSeconds(0.07f);
            this.bg.color = UnityEngine.Color.black;
            ((UnityEngine.SpriteRenderer)this.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
            ((UnityEngine.SpriteRenderer)this.transform.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
            // With two sprites in pDocks, the first correct tap finds k at 1, so it only raises k
            // to 2; the second tap finds k equal to 2, ends the test and puts k back to 1.
            if (MissingTile_Choice.k == MissingTile_Choice.pDocks.length)
            {
                // Blocking input here keeps taps made during the rating and the next test's setup
                // from counting.
                this.playingBlocker.enabled = true;
                MissingTile_Choice.k = 1;
                this.correct.SetInteger("Show", 1);
                yield return new UnityEngine.WaitForSeconds(0.33f);
                // Elapsed time since the test started selects the rating: at or under the first
                // threshold gives Quick, at or under the second gives Slow, otherwise VerySlow;
                // with thresholds 3 and 6, finishing after 4 seconds shows Slow.
                if (!(UnityEngine.Time.time - this.missingTile.test_StartTime > this.missingTile.answerDegreesTime[0]))
                    this.correctDegree = (UnityEngine.SpriteRenderer)this.correct.transform.Find("Quick").GetComponent(typeof(UnityEngine.SpriteRenderer));
                else if (!(UnityEngine.Time.time - this.missingTile.test_StartTime > this.missingTile.answerDegreesTime[1]))
                    this.correctDegree = (UnityEngine.SpriteRenderer)this.correct.transform.Find("Slow").GetComponent(typeof(UnityEngine.SpriteRenderer));
                else
                    this.correctDegree = (UnityEngine.SpriteRenderer)this.correct.transform.Find("VerySlow").GetComponent(typeof(UnityEngine.SpriteRenderer));
                this.correctDegree.enabled = true;
                yield return new UnityEngine.WaitForSeconds(1f);
                this.correctDegree.enabled = false;
                this.correct.SetInteger("Show", 0);
                yield return new UnityEngine.WaitForSeconds(0.33f);
                yield return StartCoroutine_Auto(this.missingTile.NewTest());
            }
            else
                ++MissingTile_Choice.k;
        }
        else
        {
            StartCoroutine_Auto(((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
            // One wrong pick ends the test, so input is blocked and the shared count starts over
            // for the next test.
            this.playingBlocker.enabled = true;
            MissingTile_Choice.k = 1;
            this.bg.color = UnityEngine.Color.red;
            yield return new UnityEngine.WaitForSeconds(0.07f);
            this.bg.color = UnityEngine.Color.black;
            this.incorrect.SetInteger("Show", 1);
            yield return new UnityEngine.WaitForSeconds(0.33f);
            UnityEngine.Handheld.Vibrate();
            yield return new UnityEngine.WaitForSeconds(1f);
            this.incorrect.SetInteger("Show", 0);
            yield return new UnityEngine.WaitForSeconds(0.33f);
            yield return StartCoroutine_Auto(this.missingTile.NewTest());
        }
    }
}

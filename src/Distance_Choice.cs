/*
 * Handles a click on one of the three distance answers: compares the choice's number with the
 * static answer from Distance, reports the result to PLevels, and plays matching feedback. Correct
 * answers are graded quick, slow or very slow by the time since Distance's test_StartTime. Every
 * click ends by starting Distance's next test.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Distance_Choice : MonoBehaviour
{
    private Animator correct;
    private Animator incorrect;
    private SpriteRenderer correctDegree;
    private Collider playingBlocker;
    private Distance distance;
    private SpriteRenderer bg;
    private TextMesh txt;

    [System.NonSerialized]
    public static int dist;

    public virtual void Start()
    {
        this.correct = ((Animator)(GameObject.Find("Correct").GetComponent(typeof(Animator))));
        this.incorrect = ((Animator)(GameObject.Find("Incorrect").GetComponent(typeof(Animator))));
        this.playingBlocker = GameObject.Find("PlayingBlocker").collider;
        this.distance = ((Distance)(GameObject.Find("Distance").GetComponent(typeof(Distance))));
        this.bg = ((SpriteRenderer)(this.transform.Find("BG").GetComponent(typeof(SpriteRenderer))));
        this.txt = ((TextMesh)(this.GetComponent(typeof(TextMesh))));
    }

    public virtual IEnumerator OnMouseDown()
    {
        // Blocks further clicks during the feedback; Distance.NewTest clears it once the next
        // choices are shown.
        this.playingBlocker.enabled = true;
        if (UnityBuiltins.parseInt(this.txt.text) == dist)
        {
            this.StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Correct"));
            this.bg.color = Color.green;
            yield return new WaitForSeconds(0.07f);
            this.bg.color = Color.black;
            this.correct.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            // Elapsed time picks the grade sprite, for example with thresholds 2 and 5 an answer
            // after 3.4 s shows "Slow" and after 6 s "VerySlow".
            if ((Time.time - this.distance.test_StartTime) <= this.distance.answerDegreesTime[0])
                this.correctDegree = ((SpriteRenderer)(this.correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer))));
            else if ((Time.time - this.distance.test_StartTime) <= this.distance.answerDegreesTime[1])
                this.correctDegree = ((SpriteRenderer)(this.correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer))));
            else this.correctDegree = ((SpriteRenderer)(this.correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer))));
            this.correctDegree.enabled = true;
            yield return new WaitForSeconds(1f);
            this.correctDegree.enabled = false;
            this.correct.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            this.StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Incorrect"));
            this.bg.color = Color.red;
            yield return new WaitForSeconds(0.07f);
            this.bg.color = Color.black;
            this.incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            Handheld.Vibrate();
            yield return new WaitForSeconds(1f);
            this.incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        // Waits for the next round to be set up, so this coroutine ends only once new choices are
        // clickable.
        yield return StartCoroutine(this.distance.NewTest());
    }

    public virtual void Main()
    {
    }
}

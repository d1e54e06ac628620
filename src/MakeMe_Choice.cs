/*
 * Handles a tap on one choice sprite. It checks the sprite against the face MakeMe is asking for,
 * flashes and animates correct or incorrect feedback, reports the score, and then has MakeMe build
 * the next test.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MakeMe_Choice : MonoBehaviour {
  private SpriteRenderer rend;
  private Animator correct;
  private Animator incorrect;
  [System.NonSerialized]
  public static bool click = false;
  private MakeMe makeMe;
  public void Start() {
    click = false;
    // Choices under MakeMe_Choices answer to the MakeMe object, and all others answer to the
    // object named Expressions.
    if (transform.root.name == "MakeMe_Choices") makeMe = GameObject.Find("MakeMe").GetComponent<MakeMe>();
    else makeMe = GameObject.Find("Expressions").GetComponent<MakeMe>();
    rend = this.GetComponent<SpriteRenderer>();
    correct = GameObject.Find("Correct").GetComponent<Animator>();
    incorrect = GameObject.Find("Incorrect").GetComponent<Animator>();
  }
  private SpriteRenderer correctDegree;
  public IEnumerator OnMouseDown() {
    if (click == false) {
      click = true;
      // This compares sprite references, because NewTest assigns currentFace itself to the correct
      // slot.
      if (rend.sprite == makeMe.currentFace) {
        StartCoroutine(GameObject.Find("pLevels").GetComponent<PLevels>().UpdateScore("Correct"));
        rend.color = Color.green;
        yield return new WaitForSeconds(0.07f);
        rend.color = Color.white;

        correct.SetInteger("Show", 1);
        yield return new WaitForSeconds(0.33f);

        // The elapsed time includes the 0.4 s of feedback delay above. With thresholds of 2 and 5,
        // a tap at 2.8 s is graded at 3.2 s and shows Slow.
        if (Time.time - makeMe.test_StartTime <= makeMe.answerDegreesTime[0]) correctDegree = correct.transform.Find("Quick").GetComponent<SpriteRenderer>();
        else if (Time.time - makeMe.test_StartTime <= makeMe.answerDegreesTime[1]) correctDegree = correct.transform.Find("Slow").GetComponent<SpriteRenderer>();
        else correctDegree = correct.transform.Find("VerySlow").GetComponent<SpriteRenderer>();

        correctDegree.enabled = true;
        yield return new WaitForSeconds(1f);
        correctDegree.enabled = false;
        
        correct.SetInteger("Show", 0);
        yield return new WaitForSeconds(0.33f);
      }
      else {
        StartCoroutine(GameObject.Find("pLevels").GetComponent<PLevels>().UpdateScore("Incorrect"));
        rend.color = Color.red;
        yield return new WaitForSeconds(0.07f);
        rend.color = Color.white;

        incorrect.SetInteger("Show", 1);
        yield return new WaitForSeconds(0.33f);

        //phone vibration
        Handheld.Vibrate();

        yield return new WaitForSeconds(1f);
        incorrect.SetInteger("Show", 0);
        yield return new WaitForSeconds(0.33f);
      }
      // Clicks stay locked until the next test has been fully set up.
      yield return StartCoroutine(makeMe.NewTest());
      click = false;
    }
  }
}

/*
 * Runs one face-matching round at a time: it shows a face name, fills two to four choice sprites
 * so that exactly one holds the named face, and records when the round started. Start finds the
 * sibling "<name>Txt" text and the "<name>_Choices" object, waits, unblocks play, runs the first
 * NewTest and then starts the level timer. NewTest always runs Reset first, and MakeMe_Choice
 * reads currentFace and test_StartTime to grade a tap.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MakeMe : MonoBehaviour {
  public Sprite[] faces;
  public string[] facesNames;
  public Sprite currentFace;
  private TextMesh faceName;
  private string fName;
  private int index;
  private Transform choices;
  public float[] answerDegreesTime;
  private Sprite otherFace;
  private int choicesCount;
  private int i;
  private SpriteRenderer choice;
  /// <summary>
  /// Faces already placed in the current layout, so the filler loop never repeats one; Reset
  /// empties it.
  /// </summary>
  private UnityScript.Lang.Array choiceFaces = new UnityScript.Lang.Array();
  public float test_StartTime;
  public IEnumerator Start() {
    faceName = transform.parent.Find(this.name + "Txt").GetComponent<TextMesh>();
    choices = GameObject.Find(this.name + "_Choices").transform;
    yield return new WaitForSeconds(1.5f);
    GameObject.Find("PlayingBlocker").collider.enabled = false;
    yield return StartCoroutine(NewTest());
    GameObject.Find("pLevels").GetComponent<PLevels>().SetTimer();
  }
  public IEnumerator NewTest() {
    yield return StartCoroutine(Reset());
    index = Random.Range(0, facesNames.Length);
    if (this.name == "MakeMe" && index == 2) {
      Vector3 scale = faceName.transform.localScale;
      scale.x = 0.2261609f;
      faceName.transform.localScale = scale;
    }
    else if (this.name == "MakeMe" && index == 7) {
      Vector3 scale = faceName.transform.localScale;
      scale.x = 0.1924773f;
      faceName.transform.localScale = scale;
    }
    faceName.text = facesNames[index];
    currentFace = faces[index];
    // Choice objects are named Choice_<count>_<slot>, and the correct face goes in a random slot
    // from 1 to choicesCount, for example slot 1, 2 or 3 when the count is 3.
    choice = choices.Find("Choice_" + choicesCount + "_" + Random.Range(1, choicesCount + 1)).GetComponent<SpriteRenderer>();
    choice.sprite = currentFace;
    choice.collider2D.enabled = true;
    choiceFaces.Push(choice.sprite);
    for (i = 1; i <= choicesCount; i++) {
      choice = choices.Find("Choice_" + choicesCount + "_" + i).GetComponent<SpriteRenderer>();
      // Only slots still empty get a distractor, which skips the slot already holding the correct
      // face.
      if (!choice.sprite) {
        otherFace = faces[Random.Range(0, faces.Length)];
        while (((IList)choiceFaces).Contains(otherFace)) otherFace = faces[Random.Range(0, faces.Length)];
        choice.sprite = otherFace;
        choice.collider2D.enabled = true;
        choiceFaces.Push(choice.sprite);
      }
    }
    choices.GetComponent<Animator>().SetInteger("Show", 1);
    Camera.main.audio.PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesShow);
    // MakeMe_Choice reads this to measure how long the answer took.
    test_StartTime = Time.time;
  }
  public IEnumerator Reset() {
    choices.GetComponent<Animator>().SetInteger("Show", 0);
    Camera.main.audio.PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesHide);
    yield return new WaitForSeconds(0.5f);
    // This clears the previous layout using the old choicesCount before it is replaced below. On
    // the first call the count is 0, so the loop does nothing.
    for (i = 1; i <= choicesCount; i++) {
      choice = choices.Find("Choice_" + choicesCount + "_" + i).GetComponent<SpriteRenderer>();
      choice.sprite = null;
      choice.collider2D.enabled = false;
    }
    // Integer Random.Range excludes its upper bound, so this yields 2, 3 or 4.
    choicesCount = Random.Range(2, 5);
    choiceFaces.Clear();
  }
}

/*
 * Handles a tap on one choice background. A slot whose myAngle is not -1 counts as correct and any
 * other as wrong; either way the score is updated through PLevels, feedback is shown and the next
 * round starts through Reflection.NewTest. The tap re-enables PlayingBlocker, which NewTest lowers
 * again once the new choices are shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Reflection_Choice : MonoBehaviour
{
	
	Animator correct;
	Animator incorrect;
	SpriteRenderer correctDegree;
	Collider playingBlocker;
	Reflection reflection;
	SpriteRenderer rend;
	[System.NonSerialized]
	public static int angle;
	SpriteRenderer rightDock;
	SpriteRenderer choice;
	int i;

	/// <summary>
	/// -1 means this is not the flipped slot; Reflection writes the round's angle here on the
	/// correct slot and sets it back to -1 in Reset.
	/// </summary>
	public int myAngle = -1;

	    public void Start ()
	{
		correct = GameObject.Find ("Correct").GetComponent (typeof(Animator)) as Animator;
		incorrect = GameObject.Find ("Incorrect").GetComponent (typeof(Animator)) as Animator;
		playingBlocker = GameObject.Find ("PlayingBlocker").collider;
		reflection = GameObject.Find ("Reflection").GetComponent (typeof(Reflection)) as Reflection;
		rightDock = GameObject.Find ("Docks/Dock_Right").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
		// Pairs this background with the sprite slot whose number is the last character of this
		// object's name, for example BG_3 with Choice_3.
		choice = transform.root.Find ("Choice_" + name [name.Length - 1]).GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
		rend = GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
		myAngle = -1;
	}

	    public IEnumerator OnMouseDown ()
	{
		// Raised first so no other tap is taken while feedback plays.
		playingBlocker.enabled = true;
		if (myAngle != -1) {
			rend.color = Color.green;
			yield return new WaitForSeconds (0.07f);
			rend.color = Color.black;
			StartCoroutine_Auto ((GameObject.Find ("pLevels").GetComponent (typeof(PLevels)) as PLevels).UpdateScore ("Correct"));
			int j = 0;
			// The right dock is reset to zero rotation and takes the tapped slot's sprite and
			// colour.
			Vector3 dockAngles = rightDock.transform.localEulerAngles;
			dockAngles.z = j;
			rightDock.transform.localEulerAngles = dockAngles;
			rightDock.color = choice.color;
			rightDock.sprite = choice.sprite;
			correct.SetInteger ("Show", 1);
			yield return new WaitForSeconds (0.33f);
			// Elapsed time since the choices appeared picks the rating; for example, with
			// thresholds of 2 and 4 seconds, an answer after 3 seconds shows Slow.
			if (Time.time - reflection.test_StartTime <= reflection.answerDegreesTime [0])
				correctDegree = correct.transform.Find ("Quick").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
			else if (Time.time - reflection.test_StartTime <= reflection.answerDegreesTime [1])
				correctDegree = correct.transform.Find ("Slow").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
			else
				correctDegree = correct.transform.Find ("VerySlow").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
			correctDegree.enabled = true;
			yield return new WaitForSeconds (1);
			correctDegree.enabled = false;
			correct.SetInteger ("Show", 0);
			yield return new WaitForSeconds (0.33f);
		} else {
			StartCoroutine_Auto ((GameObject.Find ("pLevels").GetComponent (typeof(PLevels)) as PLevels).UpdateScore ("Incorrect"));
			rend.color = Color.red;
			yield return new WaitForSeconds (0.07f);
			rend.color = Color.black;
			incorrect.SetInteger ("Show", 1);
			yield return new WaitForSeconds (0.33f);
			Handheld.Vibrate ();
			yield return new WaitForSeconds (1);
			incorrect.SetInteger ("Show", 0);
			yield return new WaitForSeconds (0.33f);
		}
		// Cleared before the next round starts, for the correct and the wrong branch alike.
		myAngle = -1;
		yield return StartCoroutine_Auto (reflection.NewTest ());
	}
}

/*
 * Runs a mirror-image puzzle one round at a time. Each round shows a random sprite, colour and
 * rotation on the left dock, then fills four choice slots: one holds a horizontally flipped copy,
 * and three hold the unflipped sprite at other rotations. NewTest drives a round: it waits for
 * Reset, picks the values, poses the docks and calls SetChoices between animator steps. The
 * PlayingBlocker collider stays enabled until the choices finish appearing, and test_StartTime is
 * stamped at that moment so Reflection_Choice can time the answer.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Reflection : MonoBehaviour
{
	public Sprite[] sprites;
	public Sprite[] spriteSameRef_Y;
	public Color[] colors;
	public int[] angles;
	public Sprite unknown;
	public float[] answerDegreesTime;
	public float test_StartTime;
	Sprite sprite;
	int angle;
	Transform docks;
	SpriteRenderer leftDock;
	SpriteRenderer choice;
	Transform choices;
	int i;
	Color color;
	/// <summary>
	/// Extra offset, 0 or 180, added to the round's angle when rejecting distractor rotations;
	/// NewTest sets it and Reset clears it.
	/// </summary>
	int g;
	Collider playingBlocker;
	Reflection_Choice reflection_Choice;
	/// <summary>
	/// Rotations a distractor may not take this round; SetChoices fills it and Reset empties it.
	/// </summary>
	Array pAngles = new Array();
	/// <summary>
	/// Slot number, 1 to 4, of the flipped choice; it stays 0 until the first round, which lets
	/// Reset skip undoing a flip.
	/// </summary>
	int rnd;

	    public IEnumerator Start ()
	{
		docks = GameObject.Find ("Docks").transform;
		leftDock = docks.Find ("Dock_Left").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
		choices = GameObject.Find ("Reflection_Choices").transform;
		playingBlocker = GameObject.Find ("PlayingBlocker").collider;
		reflection_Choice = choices.Find ("BG_1").GetComponent (typeof(Reflection_Choice)) as Reflection_Choice;
		// The first round starts only after this delay, and the timer is set only once that
		// round's set-up coroutine has finished.
		yield return new WaitForSeconds (2);
		GameObject.Find ("PlayingBlocker").collider.enabled = false;
		yield return StartCoroutine_Auto (NewTest ());
		(GameObject.Find ("pLevels").GetComponent (typeof(PLevels)) as PLevels).SetTimer ();
	}

	    public IEnumerator NewTest ()
	{
		// Reset must finish first, so the slots are empty and the previous flip is undone before
		// new values are written.
		yield return StartCoroutine_Auto (Reset ());
		
		sprite = sprites [Random.Range (0, sprites.Length)];
		color = colors [Random.Range (0, colors.Length)];
		angle = angles [Random.Range (0, angles.Length)];
		
		if (((IList)spriteSameRef_Y).Contains (sprite))
			g = 180;
		
		Vector3 docksAngles = docks.localEulerAngles;
		docksAngles.z = angle;
		docks.localEulerAngles = docksAngles;
		leftDock.sprite = sprite;
		leftDock.color = color;
		// Dock_Right is a child of the rotated docks, so a local z of -angle cancels the parent's
		// turn; for example, angle 90 gives -90 locally, a net 0.
		Vector3 rightDockAngles = docks.Find ("Dock_Right").localEulerAngles;
		rightDockAngles.z = -angle;
		docks.Find ("Dock_Right").localEulerAngles = rightDockAngles;
		
		docks.GetComponent<Animator> ().SetInteger ("Show", 1);
		yield return new WaitForSeconds (0.33f);
		SetChoices ();
		yield return new WaitForSeconds (0.2f);
		choices.GetComponent<Animator> ().SetInteger ("Show", 1);
		Camera.main.audio.PlayOneShot ((GameObject.Find ("GameCompleted").GetComponent (typeof(GameCompleted)) as GameCompleted).choicesShow);
		Reflection_Choice.angle = angle;
		yield return new WaitForSeconds (0.417f);
		playingBlocker.enabled = false;
		// Reflection_Choice measures response time from here, after the blocker drops.
		test_StartTime = Time.time;
	}

	    public void SetChoices ()
	{
		// Random.Range with int bounds excludes the upper one, so rnd is 1 to 4.
		rnd = Random.Range (1, 5);
		choice = choices.Find ("Choice_" + rnd).GetComponent (typeof(SpriteRenderer)) as SpriteRenderer;
		choice.sprite = sprite;
		choice.color = color;
		Vector3 choiceAngles = choice.transform.localEulerAngles;
		choiceAngles.z = angle;
		choice.transform.localEulerAngles = choiceAngles;
		// Negating x scale mirrors the correct choice; Reset negates it again, so every flip here
		// must be paired with one unflip there.
		Vector3 choiceScale = choice.transform.localScale;
		choiceScale.x = choice.transform.localScale.x * -1;
		choice.transform.localScale = choiceScale;
		(choices.Find ("BG_" + rnd).GetComponent (typeof(Reflection_Choice)) as Reflection_Choice).myAngle = angle;
		
		// Angles the distractors must avoid: the correct angle and its quarter and half turns,
		// each also shifted by -360 so negative entries in angles match. For example, angle 90
		// rules out 90, 180, 270, 0 and -90, among others.
		pAngles.Push (angle);
		pAngles.Push (angle - 360);
		pAngles.Push (angle + 90);
		pAngles.Push (angle + 90 - 360);
		pAngles.Push (angle - 90);
		pAngles.Push (angle + 270);
		pAngles.Push (angle - 90 - 360);
		pAngles.Push (angle + 270 - 360);
		pAngles.Push (angle - 180);
		pAngles.Push (angle - 180 - 360);
		pAngles.Push (angle + 180);
		pAngles.Push (angle + 180 - 360);
		
		int j;
		for (i=0; i<3; i++) {
			j = Random.Range (1, 5);
			choice = (choices.Find ("Choice_" + j).GetComponent (typeof(SpriteRenderer)) as SpriteRenderer);
			// A slot is taken once its sprite is set, so this retries until it lands on one of the
			// slots Reset cleared.
			while (choice.sprite) {
				j = Random.Range (1, 5);
				choice = (choices.Find ("Choice_" + j).GetComponent (typeof(SpriteRenderer)) as SpriteRenderer);
			}
			choice.color = color;
			choice.sprite = sprite;
			
			int k = angles [Random.Range (0, angles.Length)];
			// Redraws until k differs from angle plus g and from every blocked or already used
			// angle; pushing k keeps the three distractors distinct.
			while (k == angle + g || ((IList)pAngles).Contains (k))
				k = angles [Random.Range (0, angles.Length)];
			pAngles.Push (k);
			
			Vector3 otherAngles = choice.transform.localEulerAngles;
			otherAngles.z = k;
			choice.transform.localEulerAngles = otherAngles;
		}
	}

	public IEnumerator Reset ()
	{
		docks.GetComponent<Animator> ().SetInteger ("Show", 0);
		choices.GetComponent<Animator> ().SetInteger ("Show", 0);
		Camera.main.audio.PlayOneShot ((GameObject.Find ("GameCompleted").GetComponent (typeof(GameCompleted)) as GameCompleted).choicesHide);
		yield return new WaitForSeconds (0.417f);
		// Undo the previous round's flip and unmark its slot as correct; this is skipped on the
		// first call, when no round has run.
		if (rnd != 0) {
			(choices.Find ("BG_" + rnd).GetComponent (typeof(Reflection_Choice)) as Reflection_Choice).myAngle = -1;
			Vector3 scale = choices.Find ("Choice_" + rnd).localScale;
			scale.x = choices.Find ("Choice_" + rnd).localScale.x * -1;
			choices.Find ("Choice_" + rnd).localScale = scale;
		}
		
		// Empty sprites mark free slots for the search in SetChoices.
		for (i=1; i<=4; i++)
			(choices.Find ("Choice_" + i).GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = null;
		(docks.Find ("Dock_Right").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = unknown;
		(docks.Find ("Dock_Right").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
		g = 0;
		pAngles.Clear ();
	}
}

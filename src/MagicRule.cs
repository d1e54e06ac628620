/*
 * Runs a picture puzzle round after round: a left row of three shapes sets a color and sprite
 * pattern, a right row repeats it with one shape hidden, and four choices offer one exact match.
 * NewTest drives each round: Reset hides the last one, then SetShapes fills both rows and picks
 * the hidden shape. SetChoices must follow it because it copies pShape and reads pColor and
 * pSprite. Only then are the rows shown, clicks unblocked and the start time stored.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public class MagicRule : MonoBehaviour
{
	public Sprite[] sprites;
	public Color[] colors;
	/// <summary>
	/// Two time limits in seconds, read by MagicRule_Choice to grade a correct answer; the first
	/// must be smaller than the second or the middle grade is never reached.
	/// </summary>
	public float[] answerDegreesTime;

	public float test_StartTime = 0.0f;

	private Transform shapes;
	private int sameColor = 0;

	private SpriteRenderer pShape;
	private Color pColor;

	private int i = 0;

	private Sprite sprite;
	private Color color1;
	private Color color2;
	private bool rnd;

	/// <summary>
	/// Sprite of the matching right-row pair, kept so SetChoices can give distractors a different
	/// sprite; it is only renewed in rounds that change shapes.
	/// </summary>
	private Sprite pSprite;
	private Sprite sprite2;

	private Transform choices;
	private SpriteRenderer choice;

	private Collider playingBlocker;

	public IEnumerator Start ()
	{
		shapes = GameObject.Find("Shapes").transform;
		choices = GameObject.Find("MagicRule_Choices").transform;
		playingBlocker = GameObject.Find("PlayingBlocker").collider;

		yield return new WaitForSeconds(1.5f);

		yield return StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public IEnumerator NewTest ()
	{
		yield return StartCoroutine(Reset());

		// sameColor picks which two slots share a color: for example 1 gives the order 1, 3, 2, so
		// Shape1 and Shape3 match and Shape2 is the odd one out.
		sameColor = Random.Range(0, 3);
		if (Random.Range(0, 2) != 0) 
			rnd = true;
		else
			rnd = false;

		switch (sameColor) {
			case 0:
				SetShapes(new Array(1, 2, 3), rnd);
				break;
			case 1:
				SetShapes(new Array(1, 3, 2), rnd);
				break;
			case 2:
				SetShapes(new Array(2, 3, 1), rnd);
				break;
		}
		SetChoices(rnd);

		((Animator)shapes.GetComponent(typeof(Animator))).SetInteger("Show", 1);

		yield return new WaitForSeconds(.33f);

		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.audio.PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof
	(GameCompleted))).choicesShow);
		MagicRule_Choice.pShape = pShape;

		yield return new WaitForSeconds(.417f);

		// Clicks stay blocked until both show animations have had time to play, so the timer
		// starts when an answer becomes possible.
		playingBlocker.enabled = false;
		test_StartTime = Time.time;
	}

	public void SetShapes (Array index, bool changeShape)
	{
		// LEFT SHAPES:
		color1 = colors[Random.Range(0, colors.Length)];
		((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).color = color1;
		((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).color = color1;
		if (changeShape) {
			sprite = sprites[Random.Range(0, sprites.Length)];
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).sprite = sprite;

			sprite2 = sprites[Random.Range(0, sprites.Length)];
			// Each of these redraw loops needs at least two distinct entries in its array,
			// otherwise it never ends.
			while (sprite2 == sprite)
				sprite2 = sprites[Random.Range(0, sprites.Length)];
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).sprite = sprite2;
		}
		else {
			// Without a shape change every slot gets its own random sprite, the same on both rows,
			// so only the colors carry the pattern.
			for (i = 1; i <= 3; i++) {
				sprite = sprites[Random.Range(0, sprites.Length)];

				((SpriteRenderer)shapes.Find("LeftShapes/Shape" + (i)).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
				((SpriteRenderer)shapes.Find("RightShapes/Shape" + (i)).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			}
		}
		color2 = colors[Random.Range(0, colors.Length)];
		while (color2 == color1)
			color2 = colors[Random.Range(0, colors.Length)];
		((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).color = color2;

		pColor = colors[Random.Range(0, colors.Length)];
		while (pColor == color1)
			pColor = colors[Random.Range(0, colors.Length)];

		// RIGHT SHAPES:
		((SpriteRenderer)shapes.Find("RightShapes/Shape" + (index[0])).GetComponent(typeof(SpriteRenderer))).color = pColor;
		((SpriteRenderer)shapes.Find("RightShapes/Shape" + (index[1])).GetComponent(typeof(SpriteRenderer))).color = pColor;
		if (changeShape) {
			pSprite = sprites[Random.Range(0, sprites.Length)];
			while (pSprite == sprite)
				pSprite = sprites[Random.Range(0, sprites.Length)];
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).sprite = pSprite;
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).sprite = pSprite;
			sprite2 = sprites[Random.Range(0, sprites.Length)];
			while (sprite2 == pSprite)
				sprite2 = sprites[Random.Range(0, sprites.Length)];
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).sprite = sprite2;
		}
		// The hidden shape is always one of the matching pair, never the odd slot, so its color
		// always equals that of the other pair member.
		if (Random.Range(0, 2) != 0)
			pShape = (SpriteRenderer)shapes.Find("RightShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer));
		else
			pShape = (SpriteRenderer)shapes.Find("RightShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer));
		pShape.enabled = false;
		
		color2 = colors[Random.Range(0, colors.Length)];
		while (color2 == pColor)
			color2 = colors[Random.Range(0, colors.Length)];
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).color = color2;
	}
	
	public void SetChoices (bool changeShape)
	{
		i = Random.Range(1, 5);
		SpriteRenderer pShapeChoice = (SpriteRenderer)choices.Find("Choice_" + i).GetComponent(typeof(SpriteRenderer));
		pShapeChoice.sprite = pShape.sprite;
		pShapeChoice.color = pShape.color;

		for (i = 1; i <= 4; i++)
		{
			choice = (SpriteRenderer)choices.Find("Choice_" + i).GetComponent(typeof(SpriteRenderer));
			if (choice != pShapeChoice) {
				// Color:
				color1 = colors[Random.Range(0, colors.Length)];
				// Distractor colors always differ from pColor, the hidden shape's color, so the
				// copied choice is the only one matching both sprite and color.
				while (color1 == pColor)
					color1 = colors[Random.Range(0, colors.Length)];
				choice.color = color1;

				// Shape
				if (changeShape) {
					sprite = sprites[Random.Range(0, sprites.Length)];
					while (sprite == pSprite)
						sprite = sprites[Random.Range(0, sprites.Length)];
					choice.sprite = sprite;
				}
			}
		}
	}

	public IEnumerator Reset ()
	{
		((Animator)shapes.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		Camera.main.audio.PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof
			(GameCompleted))).choicesHide);

		yield return new WaitForSeconds(.417f);

		// On the first round no shape has been hidden yet, so the null check skips it; later
		// rounds reveal the last hidden shape only after the hide animation.
		if (pShape)
			pShape.enabled = true;

		yield return new WaitForSeconds(.5f);
	}
}

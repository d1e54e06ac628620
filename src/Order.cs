/*
 * Plays a memory round: it shows two to four random sprite and color pairs one after another in a
 * row of docks, asks for the item at a random position, and lays the shown items out in random
 * choice slots. Start looks up the scene objects once, waits, then runs the first round. NewTest
 * calls Reset to clear the previous round's slots and lists before drawing a new one. The pSprites
 * and pColors lists, r and the static target on Order_Choice are state shared between these
 * coroutines and the choice taps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Order : MonoBehaviour
{
	public Sprite[] sprites;
	public Color[] colors;
	/// <summary>
	/// Two elapsed-time thresholds in seconds, read by Order_Choice to grade a correct answer as
	/// Quick, Slow or VerySlow.
	/// </summary>
	public float[] answerDegreesTime;

	/// <summary>
	/// Time.time at the moment input is enabled, so the answer time runs from when choices become
	/// tappable.
	/// </summary>
	public float            test_StartTime;
	
	Order_Choice            order_Choice;
	
	Transform               docks;
	SpriteRenderer          dock;
	
	/// <summary>
	/// Items in the order they were shown, so index rnd-1 is the answer and SetChoices can place
	/// every shown item.
	/// </summary>
	UnityScript.Lang.Array  pSprites = new UnityScript.Lang.Array();
	UnityScript.Lang.Array  pColors = new UnityScript.Lang.Array();
	
	Sprite                  sprite;
	Color                   color;
	
	int                     i;
	/// <summary>
	/// Item count of the current round; it also selects the Docks{r} and Choices_{r} groups.
	/// </summary>
	int                     r;
	
	string[]                orders;
	 
	TextMesh                orderTxt;
	
	int                     rnd;
	float                   diffTime;
	
	 
	TextMesh                subject;
	
	SpriteRenderer          choice;
	Collider                playingBlocker;
	
	Transform               choices;
	
	string                  lang;
	
	public IEnumerator Start()
    {
		lang = (GameObject.Find("InArabic") != null) ? "Ar":"Eng";
		
		docks = GameObject.Find("Docks").transform;
		orderTxt = (TextMesh)GameObject.Find("Subject_"+lang+"/OrderTxt").GetComponent(typeof(TextMesh));
		
		subject = (TextMesh)GameObject.Find("Subject_"+lang+"/Subject").GetComponent(typeof(TextMesh));
		
		choices = GameObject.Find("Order_Choices").transform;
		playingBlocker = GameObject.Find("PlayingBlocker").collider;
		
		order_Choice =  (Order_Choice)choices.Find("Choices_3/Choice_1").GetComponent(typeof(Order_Choice));
		
		if(lang == "Ar")
			orders = new string[] {"الأول","الثاني","الثالث","الرابع"};
		else
			orders = new string[] {"1st","2nd","3rd","4th"};
		
		// Input stays blocked for this intro delay, then the first round starts.
		yield return new WaitForSeconds(2.5f);
		GameObject.Find("PlayingBlocker").collider.enabled = false;
		
		yield return StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}
	
	public IEnumerator NewTest()
    {
		// Reset runs before r is redrawn, so it clears the slots of the previous round's group; on
		// the first call r is 0 and nothing is cleared.
		yield return StartCoroutine(Reset());
		
		// The integer overload excludes its maximum, so r is 2, 3 or 4.
		r = Random.Range(2, 5);
		diffTime = Random.Range(0.5f, 1.1f);
		
		orderTxt.text = string.Empty;
		subject.text = (lang != "Ar") ? "Watch . . ." : "شاهد . . .";

		for(i = 1; i <= r; i++)
		{
			dock = (SpriteRenderer)docks.Find("Docks"+r+"/Dock"+i).GetComponent(typeof(SpriteRenderer));
			
			sprite = sprites[ Random.Range(0, sprites.Length) ];
			dock.sprite = sprite;
			pSprites.Push(sprite);
			
			color = colors[ Random.Range(0, colors.Length) ];
			// Colors within a round never repeat, so this loop only ends when colors holds at
			// least r distinct entries.
			while(((IList)pColors).Contains(color))
			color = colors[ Random.Range(0, colors.Length) ];
			
			dock.color = color;
			pColors.Push(color);
			
			yield return new WaitForSeconds(diffTime);
			
			// Each item is hidden before the next appears, so only one is visible at a time.
			dock.sprite = null;
		}
		
		// Position in 1..r; for r = 3 and rnd = 2 the prompt reads "2nd" and the answer is
		// pSprites[1].
		rnd = Random.Range(1, r+1);
		subject.text = (lang != "Ar") ? "Select the         object" : "اختر المجسم";
		orderTxt.text = orders[rnd-1];
		
		SetChoices();
		
		yield return new WaitForSeconds(0.2f);
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.audio.PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
		
		// Static, so every Order_Choice compares its own slot against this one target.
		Order_Choice.sprite = (Sprite)pSprites[rnd-1];
		Order_Choice.color = (Color)pColors[rnd-1];

		yield return new WaitForSeconds(0.417f);
		// The wait matches the show animation; only then are taps allowed and timing started.
		playingBlocker.enabled = false;
		
		test_StartTime = Time.time;
	}
	
	/// <summary>
	/// Places each shown item in a random empty slot of Choices_{r}, relying on Reset having
	/// cleared the sprites.
	/// </summary>
	public void SetChoices()
    {
		for(i = 0; i < pSprites.length; i++)
		{
			choice = (SpriteRenderer)choices.Find("Choices_"+r+"/Choice_"+Random.Range(1, r+1)).GetComponent(typeof(SpriteRenderer));
			// Rerolls until an empty slot turns up; since slots number r and items number r, every
			// slot ends up filled.
			while(choice.sprite)
			choice = (SpriteRenderer)choices.Find("Choices_"+r+"/Choice_"+Random.Range(1, r+1)).GetComponent(typeof(SpriteRenderer));
				
			choice.color = (Color)pColors[i];
			choice.sprite = (Sprite)pSprites[i];
			
			choice.collider2D.enabled = true;
			((SpriteRenderer)choice.transform.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
		}
		
		Vector3 chScale = choices.Find("Choices_BG").localScale;
		// The background widens with the slot count, e.g. r = 3 gives 1.41.
		chScale.x = r * 0.47f;
		
		choices.Find("Choices_BG").localScale = chScale;
	}

	/// <summary>
	/// Hides the choices, waits out the hide animation, then empties the slots and the shown-item
	/// lists.
	/// </summary>
	public IEnumerator Reset()
    {
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);	
		Camera.main.audio.PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
		
		yield return new WaitForSeconds(0.417f);
		 
		for(i = 1; i <= r; i++)
		{
			choice = (SpriteRenderer)choices.Find("Choices_"+r+"/Choice_"+i).GetComponent(typeof(SpriteRenderer));
			
			choice.sprite = null;
			// Disabling colliders keeps hidden slots from taking taps.
			choice.collider2D.enabled = false;
			((SpriteRenderer)choice.transform.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = false;
		}
		
		pSprites.Clear();
		pColors.Clear();
	}
	
	public void Main () {
	}
}

/*
 * Runs a balance-scale puzzle round. A reset coroutine rebuilds the scales and the choice row from
 * prefabs and picks a sprite category, then NewTest turns on one scenario flag at random and calls
 * SetBalance once or twice to fill the pan slots. SetBalance records each distinct lighter sprite
 * in a shared list, and SetChoices builds the answer buttons from that list plus the heaviest
 * sprite. Reset must finish before any SetBalance call, because it sets the sprite pool and side
 * indices and clears heaviest, heaviest2 and lightest, which later calls in the round read and
 * reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Balance : MonoBehaviour
{
	private Sprite[] sprites;
	private List<Sprite[]> categories = new List<Sprite[]>();
	public bool[] cases;
	private Sprite lightest;
	private int lightestsCount;
	public Transform[] balancePrefabs;
	public Vector3[] balancePos;
	public Transform[] balance;
	private int i;
	private int j;
	public Transform choicesPrefab;
	public Sprite[] fruits;
	public Sprite[] toons;
	public Sprite[] coffee;
	public Sprite[] animals;
	public Sprite[] balls;
	public Sprite[] studies;
	private Transform choices;
	private List<Sprite> lightests = new List<Sprite>();
	private bool exists;
	private Transform choice;
	public float[] answerDegreesTime;
	public Sprite balanceEqu;
	public Sprite heaviest;
	private Sprite heaviest2;
	/// <summary>
	/// The two outer scale indices for a round: side[0] is 0 or 2 at random and side[1] is the
	/// other one.
	/// </summary>
	private List<int> side = new List<int>();
	public float test_StartTime;
	private int maxHeaviestCount;

	private Collider playingBlocker;

	public IEnumerator Start()
	{		
		choices = GameObject.Find("Balance_Choices").transform;

		categories.Add(fruits);
		categories.Add(toons);
		categories.Add(coffee);
		categories.Add(animals);
		categories.Add(balls);
		categories.Add(studies);
		
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider>();

		yield return new WaitForSeconds(0.75f);
		yield return StartCoroutine(NewTest());
		// This runs only after the first round's choices are shown, because NewTest is awaited.
		GameObject.Find("pLevels").GetComponent<PLevels>().SetTimer();
	}

	public IEnumerator NewTest()
	{
		yield return StartCoroutine(Reset());
		
		// Reset has cleared every flag, so only this one is set when the else-if chain below runs.
		cases[Random.Range(0, cases.Length)] = true;
		
		if (cases[0])
		{
			SetBalance(1, 1, 3, false, false, false, false);
		}
		else if (cases[1])
		{
			SetBalance(side[0], 1, 3, false, false, false, false);
			SetBalance(side[1], 1, 3, false, false, false, false);
		}
		else if (cases[2])
		{
			balance[1].Find("Balance").GetComponent<SpriteRenderer>().sprite = balanceEqu;
			float lightestY = balance[1].Find("Balance/Lightest").position.y;
			Vector3 heaviestPos = balance[1].Find("Balance/Heaviest").position;
			heaviestPos.y = lightestY;
			balance[1].Find("Balance/Heaviest").position = heaviestPos;
			SetBalance(1, 2, 3, false, false, false, false);
		}
		else if (cases[3])
		{
			// Both calls share lightest, because sameLightest keeps the sprite drawn in the first
			// call. For example, a first draw of 2 items gives 3 of that sprite on the other
			// scale's heaviest pan, with heaviest in its lighter pan.
			SetBalance(side[0], 1, 2, false, true, false, false);
			SetBalance(side[1], lightestsCount + 1, lightestsCount + 1, true, true, false, false);
		}
		else if (cases[4])
		{
			SetBalance(side[0], 1, 1, false, false, false, false);
			// This call puts the first side's last lighter sprite on its heavy pan through
			// heaviest2, so any new lighter sprites for this side are drawn to differ from it.
			SetBalance(side[1], 1, 1, false, false, true, false);
		}
		else if (cases[5])
		{
			balance[side[1]].Find("Balance").GetComponent<SpriteRenderer>().sprite = balanceEqu;
			// The side balance's heaviest pan is levelled with its own lightest pan.
			float lightestY = balance[side[1]].Find("Balance/Lightest").position.y;
			Vector3 heaviestPos = balance[side[1]].Find("Balance/Heaviest").position;
			heaviestPos.y = lightestY;
			balance[side[1]].Find("Balance/Heaviest").position = heaviestPos;
			SetBalance(side[0], 1, 1, false, false, false, false);
			SetBalance(side[1], 1, 1, false, false, true, false);
		}
		else if (cases[6])
		{
			// Integer Random.Range excludes its upper bound, so this gives 1 or 2 heaviest items,
			// and the next case gives 1 to 3.
			maxHeaviestCount = Random.Range(1, 3);
			SetBalance(1, maxHeaviestCount, 3, false, true, false, true);
		}
		else if (cases[7])
		{
			maxHeaviestCount = Random.Range(1, 4);
			SetBalance(1, maxHeaviestCount, maxHeaviestCount, false, true, false, true);
		}
		SetChoices();
	}

	public void SetBalance(int index, int minItemsCount, int maxItemsCount, bool case3, bool sameLightest, bool case4, bool case6)
	{
		// Half the time the scale is mirrored by negating its x scale, which swaps the side its
		// heavy pan appears on.
		if(Random.Range(0, 2) == 0)
		{
			float rightXScale = balance[index].Find("Balance").localScale.x * -1;
			Vector3 rightScale = balance[index].Find("Balance").localScale;
			rightScale.x = rightXScale;
			balance[index].Find("Balance").localScale = rightScale;
		}
	
		if(case3 == true)
			balance[index].Find("Balance/Lightest/Lightest_1_1").GetComponent<SpriteRenderer>().sprite = heaviest;
		else if(case4 == true)
			heaviest2 = balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent<SpriteRenderer>().sprite = lightest;
		else if(case6 == true)
		{
			// Unity's object truth test: heaviest is drawn once per round and reused by later
			// calls in the same round.
			if(!heaviest)
				heaviest = balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_1").GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
			else
				balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_1").GetComponent<SpriteRenderer>().sprite = heaviest;
				
			for(i = 2; i <= maxHeaviestCount; i++)
				balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_" + i).GetComponent<SpriteRenderer>().sprite = heaviest;
		}
		else
		{
			if(!heaviest)
				heaviest = balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
			else
				balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent<SpriteRenderer>().sprite = heaviest;
		}

		// The count is inclusive, so a min of 1 and a max of 3 yields 1, 2 or 3. It also selects
		// the slot layout, because child names follow Lightest_{count}_{position}.
		lightestsCount = Random.Range(minItemsCount, maxItemsCount + 1);
		if(!sameLightest)
		{
			for(i = 1; i <= lightestsCount; i ++)
			{
				lightest = sprites[Random.Range(0, sprites.Length)];
				// Redraws until the sprite differs from both heaviest and heaviest2.
				while(lightest == heaviest || lightest == heaviest2)
					lightest = sprites[Random.Range(0, sprites.Length)];
				
				// Only distinct sprites enter lightests, and that list sizes the choice row, so
				// repeats on the pans add no extra choices.
				exists = false;
				for(j = 0; j < lightests.Count; j ++)
					if(lightests[j] == lightest)
						exists = true;
				
				if(!exists)
					lightests.Add(lightest);
				
				balance[index].Find("Balance/Lightest/Lightest_" + lightestsCount + "_" + i).GetComponent<SpriteRenderer>().sprite = lightest;
			}		
		}
		else
		{
			// lightest stays set from an earlier call in the round, so only the first call picks
			// it and adds it to lightests.
			if(!lightest)
			{
				lightest = sprites[Random.Range(0, sprites.Length)];
				while(lightest == heaviest)
					lightest = sprites[Random.Range(0, sprites.Length)];
				lightests.Add(lightest);
			}
				
			for(i = 1; i <= lightestsCount; i ++)
				if(case3 == false)
					balance[index].Find("Balance/Lightest/Lightest_" + lightestsCount + "_" + i).GetComponent<SpriteRenderer>().sprite = lightest;
				else
					balance[index].Find("Balance/Heaviest/Heaviest_" + lightestsCount + "_" + i).GetComponent<SpriteRenderer>().sprite = lightest;
		}
		balance[index].GetComponent<Animator>().SetInteger("Show", 1);
	}
	
	public void SetChoices()
	{
		// Groups are named Choice_{optionCount}_{slot}, and heaviest takes a random slot from 1 to
		// lightests.Count+1. For example, two lighter sprites give group Choice_3_ with slot 1, 2
		// or 3.
		choice = choices.Find("Choice_" + (lightests.Count + 1) + "_" + Random.Range(1, lightests.Count + 2));
		choice.GetComponent<SpriteRenderer>().sprite = heaviest;
		choice.GetComponent<Collider2D>().enabled = true;
		choice.Find("BG").GetComponent<SpriteRenderer>().enabled = true;

		// Each lighter sprite fills the first slot in the group that still has no sprite, which
		// skips the slot taken by heaviest.
		for(i = 0; i < lightests.Count; i ++)
		{
			for(j = 1; j <= lightests.Count + 1; j ++)
			{
				choice = choices.Find("Choice_" + (lightests.Count + 1) + "_" + j);
				if(!choice.GetComponent<SpriteRenderer>().sprite)
				{
					choice.GetComponent<SpriteRenderer>().sprite = lightests[i];
					choice.GetComponent<Collider2D>().enabled = true;
					choice.Find("BG").GetComponent<SpriteRenderer>().enabled = true;
					break;
				}
			}
		}
		choices.GetComponent<Animator>().SetInteger("Show", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesShow);
		
		// Input is unblocked and the response time starts only once all choices are placed.
		playingBlocker.enabled = false;
		test_StartTime = Time.time;
	}

	public IEnumerator Reset()
	{
		for(i = 0; i < balance.Length; i ++)
			balance[i].GetComponent<Animator>().SetInteger("Show", 0);
		
		choices.GetComponent<Animator>().SetInteger("Show", 0);		
		Camera.main.GetComponent<AudioSource>().PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesHide);
		// Waits one second for the hide animations before destroying the objects they play on.
		yield return new WaitForSeconds(1f);
		
		for(i = 0; i < balance.Length; i ++)
		{
			Destroy(balance[i].gameObject);
			// Fresh prefab instances discard the sprites, scale flips and pan moves left from the
			// previous round.
			balance[i] = (Transform)Instantiate(balancePrefabs[i], balancePos[i], Quaternion.identity);
		}
		
		for(i = 0; i < cases.Length; i ++)
			cases[i] = false;
		
		Destroy(choices.gameObject);
		choices = (Transform)Instantiate(choicesPrefab, new Vector3(0, -7.841885f, 0), Quaternion.identity);
		
		lightests.Clear();	
		side.Clear();
		side.Add(2 * Random.Range(0, 2));
		if(side[0] != 0) side.Add(0); else side.Add(2);
		// One category array serves as the sprite pool for the whole round.
		sprites = categories[Random.Range(0, categories.Count)];
		// Clearing these lets the null checks in SetBalance pick new sprites.
		heaviest = null;
		heaviest2 = null;
		lightest = null;
	}
}

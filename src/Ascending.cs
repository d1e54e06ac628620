using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Ascending : MonoBehaviour
{
	public float[] answerDegreesTime;

	public float test_StartTime;
	
	GameObject [] redDocks;
	GameObject [] blueDocks;
	GameObject [] greenDocks;
	GameObject [] orangeDocks;
	
	Array pDocks = new Array();
	Array shownColors = new Array();
	int k = 1;
	int i;
	int j;

	int dockColor;

	GameObject dock;

	bool emptyExists;

	Array pDocksOrderByTag = new Array();

	Ascending_Dock ascDock;

	public IEnumerator Start()
	{
		// find tagged docks
		redDocks = GameObject.FindGameObjectsWithTag("RedDock");
		blueDocks  = GameObject.FindGameObjectsWithTag("BlueDock");
		greenDocks = GameObject.FindGameObjectsWithTag("GreenDock");
		orangeDocks = GameObject.FindGameObjectsWithTag("OrangeDock");

		ascDock = GameObject.Find("Red").GetComponent<Ascending_Dock>();

		// add a delay for tutorial
		yield return new WaitForSeconds(.75f);
		// Unblocks input only after the tutorial delay.
		GameObject.Find("PlayingBlocker").collider.enabled = false;

		// call a new test
		yield return StartCoroutine(NewTest());
		(GameObject.Find("pLevels").GetComponent<PLevels>()).SetTimer();	
	}// start

	public IEnumerator NewTest()
	{
		yield return StartCoroutine(Reset());

		// for each time
		for (i = 0; i < 4; i++)
		{

			// choose color that haven't been shown in this test
			dockColor = Random.Range(1, 5);
				// Range(1, 5) yields 1 to 4; each colour is shown once per test, so the loop
				// always finds one of the four.
				while(((IList)shownColors).Contains(dockColor))
					dockColor = Random.Range(1, 5);

			// Add color to shown colors
			shownColors.Push(dockColor);
			
			// reset array of every color
			pDocks.Clear();

			// get number of things
			k = Random.Range(k + 1, k + 3 + 1);

			// for colors
			switch (dockColor)
			{

				case 1: // Red Dock
					for (j = 0; j < k; j++)
						SetDock(redDocks, "Red", "Orange", "Green");	
					pDocksOrderByTag.Push("RedDock");
					break;

				case 2: // Blue Dock
					for (j = 0; j < k; j++)
						SetDock(blueDocks, "Blue", "Orange", "Green");	
					pDocksOrderByTag.Push("BlueDock");
					break;
					
				case 3: // Orange Dock
					for (j = 0; j < k; j++)
						SetDock(orangeDocks, "Orange", "Red", "Blue");	
					pDocksOrderByTag.Push("OrangeDock");
					break;
					
				case 4: // Green Dock
					for (j = 0; j < k; j++)
						SetDock(greenDocks, "Green", "Red", "Blue");	
					pDocksOrderByTag.Push("GreenDock");
					break;	
			}
		}// for iterations

		// Shares the expected colour order with the docks, which compare clicks against it.
		Ascending_Dock.pDocksOrderByTag = pDocksOrderByTag;

		test_StartTime = Time.time;
		(Camera.main).audio.PlayOneShot((GameObject.Find("GameCompleted").GetComponent<GameCompleted>()).trainingClick);

	}// newTest


	public bool SetDock(GameObject[] dockGroup, string dockColor, string intersect1, string intersect2)
	{
		bool clean = true;
		string probName;
		
		while (clean)
		{
			// get random child
			dock =  dockGroup[Random.Range(0, dockGroup.Length)];
			// Redraws until the slot is unused for this colour; pDocks is cleared per colour, so k
			// must not exceed the group's size or this never ends.
			while(((IList)pDocks).Contains(dock))
				dock = dockGroup[Random.Range(0, dockGroup.Length)];
					
			// get gameobject name
			probName = dock.name.Remove(0, dock.name.Length - 1);
			clean = false;

			// check on pIntersect1
			if(dock.name == intersect1 + "_" + probName)
				if((GameObject.Find(intersect1 + "/" + dockColor + "_" + probName).GetComponent<SpriteRenderer>()).enabled)
					clean = true;
					
			// check on pIntersect2
			if(dock.name == intersect2 + "_" + probName)
				if((GameObject.Find(intersect2 + "/" + dockColor + "_" + probName).GetComponent<SpriteRenderer>()).enabled)
					clean = true;
		}
		

		pDocks.Push(dock);
		
		// Enable docking frame
		(dock.GetComponent<SpriteRenderer>()).enabled = true;
		(dock.collider2D).enabled = true;
		
		return true;

	}// SetDock


	public IEnumerator Reset()
	{ 
		shownColors.Clear(); 
		pDocksOrderByTag.Clear();

		// k must restart at 1, or counts keep growing across tests.
		k = 1; // reset K value

		// Blue Dock
		foreach(GameObject o in blueDocks)
		{
			(o.GetComponent<SpriteRenderer>()).enabled = false;
			o.collider2D.enabled = false;
		}
		
		// Red Dock
		foreach(GameObject o1 in redDocks)
		{
			(o1.GetComponent<SpriteRenderer>()).enabled = false;
			o1.collider2D.enabled = false;
		}
				
		// Orange Dock
		foreach(GameObject o2 in orangeDocks)
		{
			(o2.GetComponent<SpriteRenderer>()).enabled = false;
			o2.collider2D.enabled = false;
		}
		
		// Green Dock
		foreach(GameObject o3 in greenDocks)
		{
			(o3.GetComponent<SpriteRenderer>()).enabled = false;
			o3.collider2D.enabled = false;
		}
		
		yield return new WaitForSeconds(0);
	}// Reset
	
// required functions 
	public void Main () {}
	
}

/*
 * Runs a path-switching test. The object named "CorrectPath" waits 2.5 s, starts the PLevels timer
 * and keeps spawning a random ship prefab at a fixed point every 1.65 to 3 s. Every other instance
 * acts as a switch, where a tap swaps which of its first two children is active and plays a click.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class CorrectPath : MonoBehaviour
{
	public Transform[] ships;
	public AudioClip switchSnd;
	
	public float test_StartTime;

	private Array childs;

	public CorrectPath()
	{
		childs = new Array();
	}

	public virtual IEnumerator Start()
	{
		if (this.name != "CorrectPath")
		{
			// Switch instances only record their children and skip the spawner setup.
			for (int i = 0; i < transform.childCount; i++) childs.Add(transform.GetChild(i));
			yield break;
		}

		yield return new WaitForSeconds(2.5f);
		StartCoroutine(NewTest());
		((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimerPos("BottomLeft");
		((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public virtual IEnumerator NewTest()
	{
		test_StartTime = Time.time;
		while (true)
		{
			// The int overload of Random.Range excludes its upper bound, so the index always stays
			// inside ships.
			Instantiate(ships[UnityEngine.Random.Range(0, ships.Length)], new Vector3(-5, 8, -0.1f), Quaternion.identity);
			yield return new WaitForSeconds(UnityEngine.Random.Range(1.65f, 3));
		}
	}

	public virtual void OnMouseDown()
	{
		if (transform.GetChild(0).gameObject.activeSelf)
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(0).gameObject.SetActive(true);
		}

		Camera.main.audio.PlayOneShot(switchSnd);
	}

	public virtual void Main()
	{
	}
}

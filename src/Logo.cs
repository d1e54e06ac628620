/*
 * Plays the logo animation with the app kept running and the screen awake, then activates
 * screenPlaySound and hides itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Logo : MonoBehaviour
{
	public GameObject screenPlaySound;
	public IEnumerator Start()
	{
		Application.runInBackground = true;
		Screen.sleepTimeout = -1;
		((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 1);
		yield return new WaitForSeconds(7.085f);
		screenPlaySound.SetActive(true);
		gameObject.SetActive(false);
	}
}

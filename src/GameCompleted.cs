/*
 * Drives the end-of-level panel. Start plays three counting beats and a random letGo clip, then,
 * if the pLevels background is hidden after ten seconds, repeats interstitial ads indefinitely.
 * Show plays an ad, animates the panel, mutes the main camera audio and sets state. Only after
 * that does a click save the score and load the next level named in pLevels, or Tests_Chart once
 * level 4 is done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameCompleted : MonoBehaviour
{
	PLevels pLevels;
	bool state;
	public AudioClip startTestCounting;
	public AudioClip[] letGo;
	public AudioClip snd, trainingClick, choicesShow, choicesHide;
	
	public void Awake()
	{
		name = "GameCompleted";
	}
	
	public IEnumerator Start()
	{
		pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
		yield return new WaitForSeconds(0.5f);
		Camera.main.audio.PlayOneShot(startTestCounting);
		yield return new WaitForSeconds(0.5f);
		Camera.main.audio.PlayOneShot(startTestCounting);
		yield return new WaitForSeconds(0.5f);
		Camera.main.audio.PlayOneShot(startTestCounting);
		Camera.main.audio.PlayOneShot(letGo[Random.Range(0, letGo.Length)]);
		yield return new WaitForSeconds(10.0f);
		if(!((SpriteRenderer)GameObject.Find("pLevels/BG").GetComponent(typeof(SpriteRenderer))).enabled) StartCoroutine(ShowAds());
	}
	
	public IEnumerator OnMouseDown()
	{
		if (state)
		{
			yield return StartCoroutine(pLevels.SaveScore());
			// Resetting currentLevel to 0 makes the next pass start again from the first entry.
			if (pLevels.currentLevel == 4)
			{
				pLevels.currentLevel = 0;
				Application.LoadLevel("Tests_Chart");
			}
			else 
			{
				pLevels.currentLevel += 1;
				Application.LoadLevel(pLevels.pLevels[pLevels.currentLevel] as string);
			}
		}
	}
	
	public IEnumerator Show()
	{
		//for ads
		AdsManager.Instance.ShowAds("Interstital");
		((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 1);
		Camera.main.audio.PlayOneShot(snd);
		yield return new WaitForSeconds(0.8f);
		Camera.main.audio.mute = true;
		state = true;
	}

	public IEnumerator ShowAds(){
		while (true)
		{
			yield return new WaitForSeconds(230f);
			AdsManager.Instance.ShowAds("Interstital");
		}
	}
}

/*
 * Shows the game-over panel: it hides the player, compares the score with the stored best, updates
 * the background and texts, plays music, and then freezes time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	private int score;
	public Sprite normalScoreBG;
	public Sprite newBestScoreBG;
	public AudioClip gameOverMusic;
	public GUIText bestScoreTxt;
	public GUIText yourScoreTxt;
	
	private GameObject player;
	
	public void Awake () {
		player = GameObject.Find ("Player");
		// Seeds the stored best with 0 on first run.
		if (!PlayerPrefs.HasKey ("Wordock_BestScore"))
			PlayerPrefs.SetInt ("Wordock_BestScore", 0);
	}
	
	public IEnumerator Start () {
		player.SetActive (false);
		score = (GameObject.Find ("Score").GetComponent (typeof(Score)) as Score).score;
		// Strict comparison, so a tie keeps the normal panel: with a best of 40, a score of 40
		// shows normal and 41 shows a new best.
		if (PlayerPrefs.GetInt ("Wordock_BestScore") < score)
		{
			PlayerPrefs.SetInt ("Wordock_BestScore", score);
			(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = newBestScoreBG;
			
			// On a new best, the best-score text is centred at y 0.53 and the your-score text is
			// hidden, because both would show the same value.
			bestScoreTxt.anchor = TextAnchor.UpperCenter;
			Vector3 bestScorePos = bestScoreTxt.transform.position;
			bestScorePos.y = 0.53f;
			bestScoreTxt.transform.position = bestScorePos;
			yourScoreTxt.gameObject.SetActive (false);
		}
		else
			(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = normalScoreBG;
		
		yourScoreTxt.text = score + String.Empty;
		bestScoreTxt.text = PlayerPrefs.GetInt ("Wordock_BestScore") + String.Empty;
		bestScoreTxt.enabled = true;
		yourScoreTxt.enabled = true;
		Camera.main.audio.PlayOneShot (gameOverMusic, 1);
		// The freeze comes after the wait because WaitForSeconds counts scaled time and would
		// never finish once the timescale is 0.
		yield return new WaitForSeconds (0.417f);
		Time.timeScale = 0;
	}
}

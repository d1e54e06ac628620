/*
 * Handles the game-over buttons by object name: it loads the main or demo scene and always
 * restores the timescale.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class GameOverButtons : MonoBehaviour
{
	public void OnMouseUp () {
		switch (name)
		{
			case "GoToMainMenu" :
				(GameObject.Find ("Loading").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				GameObject.Find ("Loading").collider2D.enabled = true;
				GameObject.Find ("Score").guiText.enabled = false;
				GameObject.Find ("_BestScore").guiText.enabled = false;
				// Guarded because GameOver deactivates _YourScore on a new best, and Find does not
				// return inactive objects.
				if (GameObject.Find ("_YourScore"))
					GameObject.Find ("_YourScore").guiText.enabled = false;
				Application.LoadLevel ("Wordock_Main");
			break;
			case "PlayAgain" :
				Application.LoadLevel ("Wordock_Demo");
			break;
			default :
			break;
		}	
		// Runs for every name, unknown ones included, undoing the zero timescale set by GameOver.
		Time.timeScale = 1;
	}
}

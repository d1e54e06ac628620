/*
 * Every frame, sets the score to the whole part of the player's distance from y 0 plus bonus and
 * shows it.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour
{
	public int score;
	public int bonus;
	public int life = 6;
	private Transform player;
	
	public void Awake () {
		player = GameObject.Find ("Player").transform;	
	}

	public void Update () {
		// Player y -37.6 with bonus 5 gives 42.6, truncated to 42.
		score = (int)(Mathf.Abs (player.position.y) +bonus);
		guiText.text = "Score : " + score.ToString ("D1");
	}
}

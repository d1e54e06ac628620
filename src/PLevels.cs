/*
 * Keeps a per-level countdown timer and score that survive scene loads. Start caches the timer's
 * child renderers and three parallel arrays (level names, targeted scores, score increments) from
 * the SB_MainMenuButtons on "CompleteTest". SetTimer then starts the countdown and picks the
 * increment for the loaded scene. Update counts down each frame, pulses the display through
 * TimeOut in the last ten seconds, and calls LevelCompleted at zero. UpdateScore adjusts
 * lvlsScore[currentLevel] for each answer, and SaveScore writes that score to PlayerPrefs under
 * the scene name.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PLevels : MonoBehaviour
{
	public UnityScript.Lang.Array pLevels = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array targetedLvlsScore = new UnityScript.Lang.Array();
	public int levelsTiming = 0;
	public int currentLevel = 0;
	public int[] lvlsScore;
	public AudioClip timeOut = null;
	public AudioClip correctAnswer = null;
	public AudioClip[] wrongAnswer;
	public AudioClip dockCorrectSnd = null;
	private TextMesh time = null;
	private int t = 0;
	private SpriteRenderer bg = null;
	private bool state = false;
	private bool timing = false;
	private float lvlStartTime = 0;
	private int lvlScoreInc = 0;
	private string[] levelsNames;
	private int[] lvlsTargetedScore;
	private int[] lvlsScoreInc;
	private int i = 0;
	/// <summary>
	/// When set, SetTimer does nothing, so no countdown runs, but UpdateScore still scores answers.
	/// </summary>
	[System.NonSerialized]
	public static bool training;
	private bool state2 = true;
	private Vector3 startPos = new Vector3();
	public virtual void Start()
	{
		DontDestroyOnLoad(gameObject);
		time = (TextMesh)transform.Find("Time").GetComponent(typeof(TextMesh));
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		levelsNames = ((SB_MainMenuButtons)GameObject.Find("CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).levelsNames;
		lvlsTargetedScore = ((SB_MainMenuButtons)GameObject.Find("CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).lvlsTargetedScore;
		lvlsScoreInc = ((SB_MainMenuButtons)GameObject.Find("CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).lvlsScoreInc;
		// Saved so LevelCompleted can put the timer back after SetTimerPos moves it.
		startPos = transform.position;
	}
	public virtual void Update()
	{
		if (timing)
		{
			if (t > 0)
			{
				// Whole seconds left, truncated: with lvlStartTime 100, levelsTiming 60 and
				// Time.time 130.4 this gives 161 - 130.4 = 30.6, shown as 30.
				t = (int)((lvlStartTime + levelsTiming + 1) - Time.time);
				time.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(t,string.Empty);
				if (t <= 10)
				{
					// This runs every frame once ten seconds or fewer remain; the state2 flag in
					// TimeOut lets only one pulse run at a time.
					StartCoroutine(TimeOut());
				}
			}
			else
			{
				timing = false;
				LevelCompleted();
			}
		}
	}
	public virtual void SetTimer()
	{
		if (!training)
		{
			lvlStartTime = Time.time;
			// Any positive value works here, because it only sends the next Update into the
			// counting branch instead of ending the level at once.
			t = (int)(Time.time + levelsTiming);
			time.renderer.enabled = true;
			bg.enabled = true;
			timing = true;
			state = true;
			// If no level name matches the loaded scene, lvlScoreInc keeps its previous value.
			for (i = 0; i < lvlsScoreInc.Length; i++)
			{
				if (levelsNames[i] == Application.loadedLevelName)
				{
					lvlScoreInc = lvlsScoreInc[i];
				}
			}
		}
	}
	public virtual void SetTimerPos(string pos)
	{
		switch (pos)
		{
			case "BottomLeft":
				{
					transform.position = new Vector3(0.46f, -6.78f, -4);
					break;
				}
		}
	}
	public virtual void LevelCompleted()
	{
		// SetTimer sets the state flag, so the body runs once per timed level even if this is
		// called again.
		if (state)
		{
			state = false;
			time.renderer.enabled = false;
			bg.enabled = false;
			GameObject.Find("PlayingBlocker").collider.enabled = true;
			StartCoroutine(((GameCompleted)GameObject.FindGameObjectWithTag("GameCompleted").GetComponent(typeof(GameCompleted))).Show());
			transform.position = startPos;
		}
	}
	public virtual IEnumerator UpdateScore(string answer)
	{
		// Answers that arrive after the timer has stopped are ignored, except in training.
		if (!timing && !training)
		{
			yield break;
		}
		float f = 0.33f;
		int scoreInc = lvlScoreInc;
		// An answer of "Correct_15" awards 15 instead of the level's increment. "Wrong|noWait"
		// becomes "Wrong" and plays its sound with no delay.
		if (answer.Contains("Correct_"))
		{
			scoreInc = int.Parse(answer.Substring(answer.IndexOf("_") + 1));
			answer = "Correct";
		}
		if (answer.Contains("|noWait"))
		{
			f = 0;
			answer = answer.Substring(0,answer.IndexOf("|noWait"));
		}
		if (answer == "Correct")
		{
			lvlsScore[currentLevel] = lvlsScore[currentLevel] + scoreInc;
			yield return new WaitForSeconds(f);
			Camera.main.audio.PlayOneShot(correctAnswer);
		}
		else
		{
			// A wrong answer costs two less than the level increment, and the score never drops
			// below zero: with lvlScoreInc 10 and a score of 5, 5 - 8 = -3 becomes 0.
			lvlsScore[currentLevel] = lvlsScore[currentLevel] - (lvlScoreInc - 2);
			lvlsScore[currentLevel] = Mathf.Max(lvlsScore[currentLevel],0);
			yield return new WaitForSeconds(f);
			Camera.main.audio.PlayOneShot(wrongAnswer[UnityEngine.Random.Range(0,wrongAnswer.Length)]);
		}
	}
	public virtual IEnumerator SaveScore()
	{
		PlayerPrefs.SetInt(Application.loadedLevelName,lvlsScore[currentLevel]);
		yield return new WaitForSeconds(0);
	}
	public virtual IEnumerator TimeOut()
	{
		// Each pulse lasts one second in total (0.15 + 0.65 + 0.2), and calls made during it
		// return at once.
		if (state2)
		{
			state2 = false;
			Camera.main.audio.PlayOneShot(timeOut);
			yield return new WaitForSeconds(0.15f);
			time.fontSize = 70;
			yield return new WaitForSeconds(0.65f);
			time.fontSize = 50;
			yield return new WaitForSeconds(0.2f);
			state2 = true;
		}
	}
	public virtual void PlayDockCorrectSnd()
	{
		Camera.main.audio.PlayOneShot(dockCorrectSnd);
	}
	public virtual int GetTargetedScoreForLevel(string lvl)
	{
		int i = 0;
		{
			// Returns -1 when lvl is not among the level names.
			for (; i < lvlsTargetedScore.Length; i++)
			{
				if (levelsNames[i] == lvl)
				{
					return lvlsTargetedScore[i];
				}
			}
		}
		return -1;
	}
	public virtual void Main()
	{
	}
}

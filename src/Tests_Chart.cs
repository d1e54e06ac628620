/*
 * Animates an end-of-session bar chart of per-level scores. Start reads the scores from pLevels,
 * waits one second, then enables the animation and adds 5 stars in PlayerPrefs for each level
 * whose score reaches its target. Update starts ShowResult every frame, but the state_ flag lets
 * only one pass run at a time. Each pass raises each shown score by one toward its real value,
 * grows its column, lifts its label, adds to the total and plays a throttled sound, then waits
 * 0.03 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Tests_Chart : MonoBehaviour
{
	public Tests_Chart ()
	{
		// Both gates start open so the first ShowResult pass and the first sound can run.
		state = true;
		state_ = true;
	}

	public IEnumerator Start ()
	{
		pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
		lvlsScore = pLevels.lvlsScore;
		columnsStartPosY = lvlsColumns[0].position.y;
		totalScoreTxt = (TextMesh)GameObject.Find("TotalScore").GetComponent(typeof(TextMesh));
		yield return new WaitForSeconds(1);
		// ShowResult does nothing until this is set, which holds the chart still for the first
		// second.
		showResult = true;
		if (pLevels.targetedLvlsScore.length > 0)
		{
			// The loop runs over lvlsScore, so targetedLvlsScore needs at least as many entries;
			// targets are converted through a string before parsing.
			for (int level = 0; level < lvlsScore.Length; level++)
			{
				if (lvlsScore[level] >= int.Parse(pLevels.targetedLvlsScore[level] + string.Empty))
				{
					PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") + 5);
				}
			}
		}
	}

	public void Update ()
	{
		StartCoroutine(ShowResult());
	}

	public IEnumerator ShowResult ()
	{
		if (showResult && state_)
		{
			state_ = false;
			i = 0;
			while (i < lvlsScoreTxt.Length)
			{
				// lvlsScore_ is the count currently shown; it climbs by one per pass until it
				// equals the real score.
				if (lvlsScore_[i] < lvlsScore[i])
				{
					lvlsScore_[i] = lvlsScore_[i] + 1;
					var columnScale = lvlsColumns[i].localScale;
					// Worked example: a shown score of 20 gives a column scale of 0.56 and puts
					// the label at the column base plus 1.46 plus 0.4.
					columnScale.y = lvlsScore_[i] * 0.028f;
					lvlsColumns[i].localScale = columnScale;
					var txtPosition = lvlsScoreTxt[i].position;
					txtPosition.y = (columnsStartPosY + (lvlsScore_[i] * 0.073f)) + 0.4f;
					lvlsScoreTxt[i].position = txtPosition;
					((TextMesh)lvlsScoreTxt[i].GetComponent(typeof(TextMesh))).text = lvlsScore_[i] + string.Empty;
					totalScore++;
					StartCoroutine(PlaySound());
				}
				var clampedScale = lvlsColumns[i].localScale;
				// The caps hold the column at scale 1.38, reached near a score of 49, and the
				// label at height 2.24; the label text keeps counting past them.
				clampedScale.y = Mathf.Min(lvlsColumns[i].localScale.y, 1.38f);
				lvlsColumns[i].localScale = clampedScale;
				var clampedPosition = lvlsScoreTxt[i].position;
				clampedPosition.y = Mathf.Min(lvlsScoreTxt[i].position.y, 2.24f);
				lvlsScoreTxt[i].position = clampedPosition;
				totalScoreTxt.text = totalScore + string.Empty;
				i++;
			}
			yield return new WaitForSeconds(0.03f);
			state_ = true;
		}
	}
	

	public IEnumerator PlaySound ()
	{
		// The state gate drops any sound requested within 0.04 seconds of the last one, so the
		// per-pass calls do not pile up.
		if (state)
		{
			state = false;
			Camera.main.audio.PlayOneShot(growUpSnd);
			yield return new WaitForSeconds(0.04f);
			state = true;
		}
	}
	

	public int[] lvlsScore_;
	
	private PLevels pLevels;
	
	private int[] lvlsScore;
	
	int i;
	
	private float columnsStartPosY;
	
	public Transform[] lvlsColumns;
	
	public Transform[] lvlsScoreTxt;
	
	public Transform[] lvlsScoreTxtSPs;
	
	private TextMesh totalScoreTxt;
	
	private int totalScore;
	
	public AudioClip growUpSnd;
	
	private bool state;
	
	private bool showResult;
	
	private bool state_;

}

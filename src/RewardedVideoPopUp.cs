/*
 * Handles clicks for the rewarded-video popup and for level locks that cost stars, choosing the
 * action by the clicked object's name. Start must run before any click: it picks the "Eng" or "Ar"
 * suffix by whether an object named InArabic exists, then caches the popup's panels for that
 * language.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RewardedVideoPopUp : MonoBehaviour
{
	
	public AudioClip starsUsed;
	Transform rvPopup;
	GameObject watchNow, rvUnavailable;
	string lang;
	
	public void Start()
	{
		lang = (!(GameObject.Find("InArabic")))? "Eng": "Ar";
		
		rvPopup  = GameObject.Find("RewardedVideoPopup").transform;
		watchNow = rvPopup.Find("WatchNow_"+lang).gameObject;
		rvUnavailable = rvPopup.Find("RewardedVideoUnavailable_"+lang).gameObject;
	}


	public IEnumerator OnMouseDown()
	{
		// Objects with a sprite flash gray for 0.07 seconds before their action runs.
		if (GetComponent(typeof(SpriteRenderer))) // BUTTON
		{
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.gray;
			yield return new WaitForSeconds(0.07f);
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
		}

		string buttonName = gameObject.name;
		if (buttonName == "RewardedVideo")
		{
			// Exactly one panel is shown: the watch button when an ad is ready, the unavailable
			// notice otherwise.
			var rvReady = AdsManager.Instance.IsAdReady("RewardedVideo");
			watchNow.SetActive(rvReady);
			rvUnavailable.SetActive(!rvReady);
			(rvPopup.GetComponent(typeof(Animator)) as Animator).SetInteger("Show",1);
		}
		else if (buttonName == "Close")
		{
			(rvPopup.GetComponent(typeof(Animator)) as Animator).SetInteger("Show",0);
		}
		else if (buttonName == "WatchNow_"+lang)
		{
			AdsManager.Instance.ShowAds("RewardedVideo");
		}
		else if (buttonName == "Locked")
		{
			var target = ((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).GetTargetedScoreForLevel(gameObject.transform.parent.name));
			var starsCount = PlayerPrefs.GetInt("Stars");
			// The parent level's name is used both to look up its star price and as the
			// PlayerPrefs key the price is saved under. For example, 30 stars against a price of
			// 20 saves and displays 10.
			if (starsCount >= target)
			{
				PlayerPrefs.SetInt("Stars",starsCount-target);
				PlayerPrefs.SetInt(gameObject.transform.parent.name, target);
				Camera.main.audio.PlayOneShot(starsUsed);
				(GameObject.Find("Training_Scene/Stars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = (starsCount-target)+"";
				gameObject.transform.parent.collider2D.enabled = true;
				gameObject.SetActive(false);
			}
			else
			{
				(gameObject.transform.Find("TargetedStars").GetComponent(typeof(Animator)) as Animator).SetInteger("Show",1);
				yield return new WaitForSeconds(1);
				(gameObject.transform.Find("TargetedStars").GetComponent(typeof(Animator)) as Animator).SetInteger("Show",0);
			}
		}
	}
}

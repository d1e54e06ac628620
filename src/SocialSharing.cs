/*
 * Opens a Facebook feed dialog in the browser when the object named facebook_share is clicked. The
 * dialog is filled from the inspector fields and from the PLevels scores looked up in Start.
 */
using UnityEngine;

[System.Serializable]
public class SocialSharing : MonoBehaviour {

	public string fbAppID, fbPostLink, fbPostTitle, fbPostCaption, fbPictureLink, playStorePublisher;
	private string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
	private PLevels pLevels;
	
	public void Start()
	{
		pLevels = (GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels);
	}

	public void OnMouseDown()
	{
		// Each text value is URL-escaped. The description gives one labeled line for each of the
		// first five lvlsScore entries, and the redirect goes to a Play Store search for the
		// publisher.
		if (gameObject.name == "facebook_share")
			Application.OpenURL(FACEBOOK_URL + 
				 "?app_id=" +  fbAppID +
				 "&link=" +  WWW.EscapeURL(fbPostLink) +
				 "&name=" +  WWW.EscapeURL(fbPostTitle) + 
				 "&caption=" + WWW.EscapeURL(fbPostCaption) +
				 "&description=" +  WWW.EscapeURL("* منطق : "+pLevels.lvlsScore[0]+"\n* رؤية : "+pLevels.lvlsScore[1]+"\n* تركيز : "+pLevels.lvlsScore[2]+"\n* رياضيات : "+pLevels.lvlsScore[3]+"\n* ذاكرة : "+pLevels.lvlsScore[4]+"\n") +
				 "&redirect_uri=" + WWW.EscapeURL("http://play.google.com/store/search?q=pub:"+playStorePublisher)
			);
	}
}

/*
 * Handles taps on menu buttons and picks the action from the tapped object's name. OnMouseDown
 * plays a tap sound, briefly grays the sprite, and then either drives an Animator to change a
 * panel or opens an external page. Store and social links go through OpenURL. It first requests an
 * app-specific URI with WWW and falls back to a web address if that request reports an error.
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
public class Play_Buttons_Main : MonoBehaviour
{
	public AudioClip tap = null;
	[HideInInspector]
	public Sprite loadingSpr = null;
	public string notes = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("1. These are Case-Sensitive.\n","2. Game Package should be the same in Play Store & Amazon App Store."),"3. Vars without the word 'URL' should have just the name! without the URL.");
	public string gamePackage = null;
	public string facebookPage = null;
	public string email = null;
	public string playStorePublisher = null;
	public string twitterUsername = null;
	public string websiteURL = null;
	public string youtubeChannelURL = null;
	private AudioSource music = null;
	private Color color = new Color();
	public virtual void Start()
	{
		// Shows an interstitial ad when the About button loads in a scene whose name contains
		// "Main".
		if (Application.loadedLevelName.Contains("Main") && name == "About")
		{
			AdsManager.Instance.ShowAds("Interstital");
		}
	}
	public virtual IEnumerator OnMouseDown()
	{
		// The second argument scales the clip's volume by 2.
		Camera.main.audio.PlayOneShot(tap,2);
		if (((SpriteRenderer)GetComponent(typeof(SpriteRenderer))) != null)
		{
			// Keeps the sprite's own tint so it can be restored after the 0.1 second gray flash.
			// Objects without a SpriteRenderer skip the flash.
			Color color = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.gray;
			yield return new WaitForSeconds(0.1f);
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = color;
		}
		// A name with no matching case gets only the sound and the flash.
		switch (name)
		{
			// This case uses the Animator on the button's root transform, not on a named object.
			case "GoBack":
				{
					((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show",0);
					break;
				}
			case "About":
				{
					((Animator)GameObject.Find("About_").GetComponent(typeof(Animator))).SetInteger("Show",1);
					break;
				}
			case "_Amazon":
				{
					StartCoroutine(OpenURL(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("amzn://apps/android?p=",gamePackage),"&showAll=1"),Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("http://www.amazon.com/gp/mas/dl/android?p=",gamePackage),"&showAll=1")));
					break;
				}
			case "_Facebook":
				{
					// Three addresses are tried in order: the app's web-view URI, the app's page
					// URI, then the plain web page. Each later address is used only if the request
					// for the one before it returned an error.
					string primary = Boo.Lang.Runtime.RuntimeServices.op_Addition("fb://facewebmodal/f?href=https://www.facebook.com/",facebookPage);
					string secondary = Boo.Lang.Runtime.RuntimeServices.op_Addition("fb://page/",facebookPage);
					string nav = Boo.Lang.Runtime.RuntimeServices.op_Addition("https://www.facebook.com/",facebookPage);
					WWW www = new WWW(primary);
					while (!www.isDone)
					{
						yield return null;
					}
					if (string.IsNullOrEmpty(www.error))
					{
						Application.OpenURL(primary);
					}
					else
					{
						www = new WWW(secondary);
						while (!www.isDone)
						{
							yield return null;
						}
						if (string.IsNullOrEmpty(www.error))
						{
							Application.OpenURL(secondary);
						}
						else
						{
							Application.OpenURL(nav);
						}
					}
					break;
				}
			case "_Gmail":
				{
					// Opens the on-screen keyboard with the email address as its starting text; no
					// mail app is launched.
					TouchScreenKeyboard.Open(email,TouchScreenKeyboardType.Default);
					break;
				}
			case "_PlayStore":
				{
					StartCoroutine(OpenURL(Boo.Lang.Runtime.RuntimeServices.op_Addition("market://search?q=pub:",playStorePublisher),Boo.Lang.Runtime.RuntimeServices.op_Addition("http://play.google.com/store/search?q=pub:",playStorePublisher)));
					break;
				}
			case "_Rate":
				{
					StartCoroutine(OpenURL(Boo.Lang.Runtime.RuntimeServices.op_Addition("market://details?id=",gamePackage),Boo.Lang.Runtime.RuntimeServices.op_Addition("http://play.google.com/store/apps/details?id=",gamePackage)));
					break;
				}
			case "_Twitter":
				{
					StartCoroutine(OpenURL(Boo.Lang.Runtime.RuntimeServices.op_Addition("twitter://user?screen_name=",twitterUsername),Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("https://twitter.com/",twitterUsername),string.Empty)));
					break;
				}
			case "_Website":
				{
					// The website and YouTube fields already hold full URLs, so they are opened
					// directly with no fallback.
					Application.OpenURL(websiteURL);
					break;
				}
			case "_Youtube":
				{
					Application.OpenURL(youtubeChannelURL);
					break;
				}
		}
	}
	public virtual IEnumerator OpenURL(string primary, string secondary)
	{
		// Yields each frame until the request is done. An empty or null error counts as success,
		// and the primary URI is opened.
		WWW www = new WWW(primary);
		while (!www.isDone)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			Application.OpenURL(primary);
		}
		else
		{
			Application.OpenURL(secondary);
		}
	}
	public virtual void Main()
	{
	}
}

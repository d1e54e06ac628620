/*
 * Drives the buttons of an activation window, where each object's name decides what a click does.
 * Start keeps the Activate and ActivationFailed roots across scene loads and caches the KeyField
 * text. Clicking KeyField edits the key on the touch keyboard. Clicking Activate posts the device
 * identifier and that key to phpFile; an exact "Activated" reply calls MarkAsActivated and hides
 * the window, and any other reply shows ActivationFailed. SetWindow swaps the window art and
 * renames its Cancel/Exit child, which changes what that child's clicks do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class Activation : MonoBehaviour
{
	public string phpFile;
	
	public Sprite trialOver;
	public Sprite activation;
	public Sprite cancel;
	public Sprite exit;
	
	private TextMesh keyField;
	private TouchScreenKeyboard keyboard;
	
	public void Start ()
	{
		// Keeps the whole root hierarchy, not just this object, so its children persist with it.
		if (name == "Activate" || name == "ActivationFailed")
			DontDestroyOnLoad (transform.root.gameObject);
		// ActivationFailed's click only resets its own Animator and never reads keyField, so it
		// skips the lookup.
		if (name != "ActivationFailed")
			keyField = transform.root.Find ("KeyField").GetComponent (typeof(TextMesh)) as TextMesh;
	}

	public IEnumerator OnMouseDown () {
		if (GetComponent (typeof(SpriteRenderer)))
		{
			(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).color = Color.gray;
			// Brief gray flash as press feedback; the action below runs only after this 0.15 s
			// wait.
			yield return new WaitForSeconds (0.15f);
			(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
		}
		switch (name)
		{
			case "Exit" :
				Application.Quit();
			break;
			case "Cancel":
				(transform.root.GetComponent (typeof(Animator)) as Animator).SetInteger ("Show", 0);
			break;
			case "KeyField":
				keyboard = TouchScreenKeyboard.Open (keyField.text, TouchScreenKeyboardType.Default);
				// Polls once per frame until the keyboard closes; the uppercased text then
				// replaces the key.
				while (!keyboard.done)
					yield return null;
				keyField.text = keyboard.text.ToUpper();
			break;
			case "Activate":
				(transform.root.Find ("Activating...").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				transform.root.Find ("Activating...").collider2D.enabled = true;
				
				var form = new WWWForm();
				form.AddField("deviceID", SystemInfo.deviceUniqueIdentifier); 
				form.AddField("key", keyField.text); 
		
				var wReq = new WWW( phpFile, form);
		
				// Suspends until the request finishes; the Activating... sprite and collider stay
				// enabled until the reply arrives.
				yield return wReq;
				
				(transform.root.Find ("Activating...").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				transform.root.Find ("Activating...").collider2D.enabled = false;
				
				// Only the exact reply "Activated" counts; an empty reply or any other text opens
				// the failure window.
				if (!System.String.IsNullOrEmpty (wReq.text) && wReq.text == "Activated")
				{
					(GameObject.Find ("TrialVersionSystem").GetComponent (typeof(TrialVersionSystem)) as TrialVersionSystem).MarkAsActivated();
					(transform.root.GetComponent (typeof(Animator)) as Animator).SetInteger ("Show", 0);
				}
				else
					(GameObject.Find ("ActivationFailed").GetComponent (typeof(Animator)) as Animator).SetInteger ("Show", 1);
			break;
			case "ActivationFailed":
				(GetComponent (typeof(Animator)) as Animator).SetInteger ("Show", 0);
			break;
			default :
			break;
		}
	}
	
	public void SetWindow (string type)
	{
		if (type == "TrialOver")
		{
			(transform.root.GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = trialOver;
			if (transform.root.Find ("Exit"))
				(transform.root.Find ("Exit").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = exit;
			else
			{
				(transform.root.Find ("Cancel").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = exit;
				// OnMouseDown switches on name, so after this rename the button quits instead of
				// closing the window; the else branch below does the reverse.
				transform.root.Find ("Cancel").name = "Exit";
			}	
		}
		else
		{
			(transform.root.GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = activation;
			if (transform.root.Find ("Cancel"))
				(transform.root.Find ("Cancel").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = cancel;
			else
			{
				(transform.root.Find ("Exit").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = cancel;
				transform.root.Find ("Exit").name = "Cancel";
			}
		}		
	}
}

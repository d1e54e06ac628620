/*
 * Menu button handler. A tap flashes the sprite gray for 0.15 seconds. Then, by the object's name,
 * it either shows one of five category panels (Logic, Visual, Focus, Math, Memory at scenes
 * indices 0 to 4) with the training sound, or plays the click sound and loads the scene named
 * after the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Training_Buttons : MonoBehaviour
{
	public IEnumerator OnMouseDown ()
	{
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.gray;
		yield return new WaitForSeconds(0.15f);
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.white;
		var buttonName = name;
		if (buttonName == "Logic")
		{
			scenes[0].SetInteger("Show", 1);
			Camera.main.audio.PlayOneShot(trainingClick);
		}
		else if (buttonName == "Visual")
		{
			scenes[1].SetInteger("Show", 1);
			Camera.main.audio.PlayOneShot(trainingClick);
		}
		else if (buttonName == "Focus")
		{
			scenes[2].SetInteger("Show", 1);
			Camera.main.audio.PlayOneShot(trainingClick);
		}
		else if (buttonName == "Math")
		{
			scenes[3].SetInteger("Show", 1);
			Camera.main.audio.PlayOneShot(trainingClick);
		}
		else if (buttonName == "Memory")
		{
			scenes[4].SetInteger("Show", 1);
			Camera.main.audio.PlayOneShot(trainingClick);
		}
		else
		{
			// Any other button name is taken as a scene name, so that scene must be available to
			// load.
			Camera.main.audio.PlayOneShot(click);
			Application.LoadLevel(name);
		}
	}
	
	public Animator[] scenes;
	
	public AudioClip click;
	
	public AudioClip trainingClick;
}

/*
 * Plays background music with no repeats until every clip has played. It persists across scenes
 * except when created in MainMenu and keeps a single Music_Sound instance. It follows the camera.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class MusicSound : MonoBehaviour
{
	public AudioClip[] music;
	public AudioClip[] playedMusic;
	public AudioClip click;
	private bool state = true;
	private int i;
	private int k = -1;
	private AudioClip currentMusic;
	
	public void Awake () {
		// An instance created in MainMenu is not persisted, so it ends with that scene.
		if (!Application.loadedLevelName.Contains ("MainMenu"))
			DontDestroyOnLoad (this.gameObject);
	}
	
	public void Start () {
		// On a duplicate, a persisted copy wins outside MainMenu, and inside MainMenu the other
		// instance is destroyed.
		if (GameObject.Find ("Music_Sound") && GameObject.Find ("Music_Sound") != this.gameObject)
			if (!Application.loadedLevelName.Contains ("MainMenu"))
				Destroy (this.gameObject);
			else
				Destroy (GameObject.Find ("Music_Sound"));
	}
	
	public void Update () {
		// A new track starts only when nothing is playing, including after a pause.
		if (!audio.isPlaying)
			GetNewMusic();
		transform.position = Camera.main.transform.position;
	}
	
	public void GetNewMusic()
	{
		if(state)
		{
			state = false;
			// With 3 clips, k goes 0, 1, 2 across three calls; on the fourth call k is 2, so the
			// history is cleared and k returns to -1.
			if (k >= music.Length-1)
			{
				for (i=0 ; i<playedMusic.Length; i++)
					playedMusic[i] = null;
				k = -1;
			}
			// Redraws until a clip not yet in the history comes up; playedMusic must be at least
			// as long as music.
			do
			currentMusic = music [UnityEngine.Random.Range (0, music.Length)];
			while (System.Array.IndexOf (playedMusic, currentMusic) >= 0);
			k ++;
			playedMusic[k] = currentMusic;
			
			audio.clip = currentMusic;
			audio.Play();
			state = true;
		}
	}
}

/*
 * Handles the pause-menu slider items by object name: showing and hiding, sound toggle, pause, and
 * return to the main menu. The sprite a button shows holds its on/off state. The sound choice is
 * saved to PlayerPrefs and reapplied in Start.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class SliderItems : MonoBehaviour
{
	public Sprite play;
	public Sprite pause;
	public Sprite soundOn;
	public Sprite soundOff;
	public AudioClip sliderShow;
	public AudioClip sliderHide;
	public AudioClip click;
	private AudioSource musicSound;
	
	public void Start () {
		// Uses the persistent Music_Sound source when it exists, otherwise this scene's MusicBG.
		if (GameObject.Find ("Music_Sound"))
			musicSound = GameObject.Find ("Music_Sound").audio;
		else
			musicSound = GameObject.Find ("MusicBG").audio;
		// A missing MusicState reads as 0, so sound starts muted until it is first saved as 1.
		if (name == "Sound")
			if (PlayerPrefs.GetInt("MusicState") == 0)
			{
				musicSound.mute = true;
				(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = soundOff;
				Camera.main.audio.mute = true;
			}
			else
			{
				musicSound.mute = false;
				(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = soundOn;
				Camera.main.audio.mute = false;
			}
	}
	public void OnMouseUp ()
	{
		switch (name)
		{
			case "Slider" :
				Camera.main.audio.PlayOneShot (sliderShow);
				(GetComponent (typeof(Animator)) as Animator).SetInteger ("ShowHide", 1);
			break;
			case "Sound" :
				// The soundOn sprite means sound is currently on, so this branch turns it off.
				if ((GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite == soundOn)
				{
					// The click is played before muting so that it can still be heard.
					Camera.main.audio.PlayOneShot (click);
					// The music component is disabled so its Update does not start a new track
					// once the paused clip stops playing.
					if(Application.loadedLevelName.Contains ("SharpBrain"))
						(musicSound.GetComponent (typeof(MusicSound_)) as MusicSound_).enabled = false;
					else
						if ((musicSound.GetComponent (typeof(MusicSound)) as MusicSound))
							(musicSound.GetComponent (typeof(MusicSound)) as MusicSound).enabled = false;
					musicSound.audio.Pause();
					musicSound.audio.mute = true;
					Camera.main.audio.mute = true;
					(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = soundOff;
					// Both keys are written together, but Start reads only MusicState.
					PlayerPrefs.SetInt ("MusicState", 0);
					PlayerPrefs.SetInt ("SoundState", 0);
				}
				else
				{
					musicSound.audio.mute = false;
					musicSound.audio.Play();
					if(Application.loadedLevelName.Contains ("SharpBrain"))
						(musicSound.GetComponent (typeof(MusicSound_)) as MusicSound_).enabled = true;
					else
						if ((musicSound.GetComponent (typeof(MusicSound)) as MusicSound))
							(musicSound.GetComponent (typeof(MusicSound)) as MusicSound).enabled = true;
					Camera.main.audio.mute = false;
					// The click comes after unmuting so that it is audible.
					Camera.main.audio.PlayOneShot (click);
					(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = soundOn;
					PlayerPrefs.SetInt ("MusicState", 1);
					PlayerPrefs.SetInt ("SoundState", 1);
				}
			break;
			case "Slider_Hide" :
				Camera.main.audio.PlayOneShot (sliderHide);
				(transform.root.GetComponent (typeof(Animator)) as Animator).SetInteger ("ShowHide", 0);
			break;
			case "GoToMain" :
				Camera.main.audio.PlayOneShot (click);
				// Restores time in case Play_Pause left it at 0.
				Time.timeScale = 1;
				Application.LoadLevel ("MainMenu");
			break;
			case "Play_Pause" :
				Camera.main.audio.PlayOneShot (click);
				// The play sprite is shown while paused, so pressing it resumes and shows pause.
				if ((GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite == play)
				{
					(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = pause;
					Time.timeScale = 1;
				}
				else
				{
					(GetComponent (typeof(SpriteRenderer)) as SpriteRenderer).sprite = play;
					Time.timeScale = 0;
				}
			break;
		}
	}
}

/*
 * Drives the in-game buttons, where each GameObject's name doubles as its current state. Start
 * syncs the sound and music buttons to the saved PlayerPrefs flags. OnMouseDown switches on the
 * name, performs the action and renames the object, so the next tap takes the opposite branch.
 * Sound is muted through the main camera's AudioSource and music through a separate music source.
 * A "LevelCleared" button also records progress and opens the next drawing level.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Comp_OnPlayButtons : MonoBehaviour
{
	public Sprite play;
	public Sprite pause;
	public Sprite soundOn;
	public Sprite soundOff;
	public Sprite musicOn;
	public Sprite musicOff;
	public AudioClip click;
	public AudioClip newLevel;

	private AudioSource musicSound;
	/// <summary>
	/// Set only in Start on the "LevelCleared" button, and read again when that button is tapped.
	/// </summary>
	private int lvlNum;

	public virtual void Start()
	{
		// Uses a "Music_Sound" object if one exists, otherwise falls back to "MusicBG".
		if (GameObject.Find("Music_Sound")) musicSound = GameObject.Find("Music_Sound").audio;
		else musicSound = GameObject.Find("MusicBG").audio;
		
		if (this.name == "SoundOn" || this.name == "SoundOff")
		{
			// A stored 0 means muted. Because GetInt returns 0 for a key that was never saved,
			// sound starts muted until a 1 has been stored.
			if (PlayerPrefs.GetInt("SoundState") == 0)
			{
				Camera.main.audio.mute = true;
				if (Application.loadedLevelName == "Letters_Writing") GameObject.Find("Main").audio.mute = true;

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = soundOff;
				this.name = "SoundOff";
			}
			else
			{
				Camera.main.audio.mute = false;
				if (Application.loadedLevelName == "Letters_Writing") GameObject.Find("Main").audio.mute = false;

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = soundOn;
				this.name = "SoundOn";
			}
		}

		if (this.name == "MusicOn" || this.name == "MusicOff")
		{
			// Same rule as the sound flag: a missing or 0 value leaves music muted.
			if (PlayerPrefs.GetInt("MusicState") == 0)
			{
				musicSound.mute = true;

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = musicOff;
				this.name = "MusicOff";
			}
			else
			{
				musicSound.mute = false;

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = musicOn;
				this.name = "MusicOn";
			}
		}
		
		if (this.name == "LevelCleared")
		{		
			Screen.orientation = ScreenOrientation.Portrait;
		
			string fullLvl = Application.loadedLevelName;
			
			// The level number is taken from the trailing digits of the scene name. A 10-character
			// name such as "OTD_Level7" gives 7, and an 11-character name such as "OTD_Level12"
			// gives 12; any other length leaves lvlNum at 0.
			if (fullLvl.Length == 10) lvlNum = UnityBuiltins.parseInt(fullLvl.Remove(0, fullLvl.Length - 1));
			else if (fullLvl.Length == 11) lvlNum = UnityBuiltins.parseInt(fullLvl.Remove(0, fullLvl.Length - 2));

			Camera.main.audio.PlayOneShot(newLevel);
		
			// -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming on the cleared
			// screen.
			Screen.sleepTimeout = -1;
		
			// The stored best level is only raised, never lowered.
			if (lvlNum > PlayerPrefs.GetInt("OTD_MaxLevel")) PlayerPrefs.SetInt("OTD_MaxLevel", lvlNum);
		
			((TextMesh) GameObject.Find("BG").transform.Find("LvlNumGUI/Num").GetComponent(typeof(TextMesh))).text = lvlNum + "";
		}
	}

	public virtual void OnMouseDown()
	{
		switch (this.name)
		{
			// Setting timeScale to 0 freezes scaled time, so WaitForSeconds coroutines stall. The
			// blocker collider is enabled so taps stop reaching the playfield.
			case "Pause":

  				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = play;
  				this.name = "Play";
  				Time.timeScale = 0;
  				transform.root.FindChild("PlayingBlocker").collider.enabled = true;

				break;

  			// Undoes the pause: time runs again and the blocker stops catching taps.
  			case "Play":

  				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = pause;
  				this.name = "Pause";
  				Time.timeScale = 1;
  				transform.root.FindChild("PlayingBlocker").collider.enabled = false;

  				break;

			case "SoundOn":

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = soundOff;
				this.name = "SoundOff";
				
				Camera.main.audio.PlayOneShot(click);
				Camera.main.audio.mute = true;
				
				if (Application.loadedLevelName == "Letters_Writing") GameObject.Find("Main").audio.mute = true;
				
  				PlayerPrefs.SetInt("SoundState", 0);

				break;

			case "SoundOff":

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = soundOn;
				this.name = "SoundOn";
				
				Camera.main.audio.mute = false;
				
				if (Application.loadedLevelName == "Letters_Writing") GameObject.Find("Main").audio.mute = false;

				Camera.main.audio.PlayOneShot(click);
				
  				PlayerPrefs.SetInt("SoundState", 1);
  				
  				break;

			// Music is paused as well as muted, so unmuting resumes it with Play.
			case "MusicOn":

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = musicOff;
				this.name = "MusicOff";

				Camera.main.audio.PlayOneShot(click);
				
				musicSound.Pause();
				musicSound.mute = true;
				
  				PlayerPrefs.SetInt("MusicState", 0);

				break;
				
			case "MusicOff":

				((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = musicOn;
				this.name = "MusicOn";

				musicSound.mute = false;
				musicSound.Play();
				Camera.main.audio.PlayOneShot(click);
				
  				PlayerPrefs.SetInt("MusicState", 1);

				break;

			case "GoToMain":

				// timeScale is reset before leaving, so a paused game does not carry a frozen
				// clock into the next scene.
				Time.timeScale = 1;
				if (GameObject.Find("pLevels")) //Levels exist
				{
					// Every PLevels instance is destroyed before the main scene loads.
					var levels = (PLevels[]) UnityEngine.Object.FindObjectsOfType(typeof(PLevels));
					for (int i = 0, levels_length = levels.Length; i < levels_length; i++) UnityEngine.Object.Destroy(levels[i].gameObject);

					((SpriteRenderer) GameObject.Find("Loading").GetComponent(typeof(SpriteRenderer))).enabled = true;
					GameObject.Find("Loading").collider2D.enabled = true;

					Application.LoadLevel("SharpBrain_Main");
				}
				else if (Application.loadedLevelName == "Wordock_Demo") //Letters Game
				{
					((SpriteRenderer) GameObject.Find("Loading").GetComponent(typeof(SpriteRenderer))).enabled = true;
					GameObject.Find("Loading").collider2D.enabled = true;
					GameObject.Find("Score").guiText.enabled = false;
					Application.LoadLevel("Wordock_Main");
				}
				else if (Application.loadedLevelName.Contains("OTD")) //From One Touch Drawing Levels
				{
					transform.root.Find("Loading").collider2D.enabled = true;
					((SpriteRenderer) transform.root.Find("Loading").GetComponent(typeof(SpriteRenderer))).enabled = true;
					if (GameObject.Find("Music_Sound")) UnityEngine.Object.Destroy(GameObject.Find("Music_Sound"));
					Application.LoadLevel("OTD_MainMenu");
				}
				else
				{
					transform.root.Find("Loading").collider2D.enabled = true;
					((SpriteRenderer) transform.root.Find("Loading").GetComponent(typeof(SpriteRenderer))).enabled = true;
					// Any scene whose name holds "Competition" or "Letters" returns to the letters
					// menu; all remaining scenes go to "Main".
					if (Application.loadedLevelName.Contains("Competition") || Application.loadedLevelName.Contains("Letters")) Application.LoadLevel("Kids_Letters_Main"); //Letters Writing Game
					else Application.LoadLevel("Main");
				}

				break;

			case "Restart":

				Time.timeScale = 1;
				// Restart and Ooops both reload the current scene index after restoring normal
				// time.
				Application.LoadLevel(Application.loadedLevel);

				break;

			case "Ooops":

				Time.timeScale = 1;
  				Application.LoadLevel(Application.loadedLevel);

  				break;

			case "LevelCleared":

				Time.timeScale = 1;
				// Loads the scene numbered one past the value parsed in Start, so lvlNum 7 loads
				// "OTD_Level8".
				Application.LoadLevel("OTD_Level" + (lvlNum + 1));
				
				break;
		}
	}

	public virtual void Main()
	{
	}
}

/*
 * Plays music clips in random order without repeats until all have played, then starts a new
 * round; it follows the main camera and removes itself at Start when another object named
 * Music_Sound exists.
 */
using UnityEngine;

[System.Serializable]
public class MusicSound_ : MonoBehaviour {
	
	public AudioClip[] music;
	public AudioClip[] playedMusic;
	public AudioClip click;
	
	private bool state = true;
	private int i;
	private int k = -1;
	private AudioClip currentMusic;
	
	public virtual void Start () 
	{
		if( GameObject.Find("Music_Sound") && GameObject.Find("Music_Sound") != gameObject  )
			Destroy(gameObject);
	}
	
	public virtual void Update()
	{
		if( !audio.isPlaying ) GetNewMusic();
		transform.position = Camera.main.transform.position;
	}
	
	public virtual void GetNewMusic()
	{
		if( state )
		{
			state = false;
			// k is the last filled slot of playedMusic, so k at music.Length-1 means every clip
			// has played; for example, with 3 clips, k reaches 2.
			if( k >= music.Length-1 )
			{
				for( i = 0; i < playedMusic.Length; i++ )
				{
					playedMusic[i] = null;
				}
				k = -1;
			}
			while(true)
			{
				currentMusic = music[Random.Range(0, music.Length)];
				if( System.Array.IndexOf(playedMusic, currentMusic) < 0 ) break;
			}
			k++;
			playedMusic[k] = currentMusic; 
			audio.clip = currentMusic;
			audio.Play ();
			state = true;
		}
	}
	
	
}

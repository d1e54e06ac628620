/*
 * Animates the intro: this object sweeps left and right between borders that shrink after each
 * return. It spawns a lightning ball and plays a whoosh once per pass. On the final pass it slows
 * time near the centre and starts fading in the logo, and the effects and explosion fire at a set
 * alpha. A scene load follows four seconds after the fade finishes.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class Logo_JS : MonoBehaviour
{
	public string goToScene;
	public Transform lightningBall;
	public int speed;
	public int div;
	public int loopCount;
	public float timeScale;
	public int slowMotionDist;
	public Vector2 borders;
	/// <summary>
	/// The flags below gate one-shot events per pass and are re-armed at each turnaround.
	/// </summary>
	private bool moveRight = true;
	private int loop;
	private Vector2 _borders;
	private bool move = true;
	private bool instantiateLightBall = true;
	private bool showLogo;
	public GameObject[] finalEffects;
	public float logoShowSpeedFactor;
	public float showEffAfterAlpha;
	
	public AudioClip whoosh;
	public AudioClip explosion;
	private SpriteRenderer logoRend;
	private TextMesh logoTxt;
	private bool playWhooshSnd = true;
	
	/// <summary>
	/// Infinity means no load is pending; the timer check at the bottom cannot fire until this is
	/// set.
	/// </summary>
	private float timeNow = Mathf.Infinity;
	private Transform lightning;
	
	public void Start () {
		// Keeps the starting borders so each shrink step stays a fixed fraction of the original
		// width.
		_borders = borders;
		logoRend = (GameObject.Find ("Logo").transform.Find ("Sprite").GetComponent (typeof(SpriteRenderer)) as SpriteRenderer);
		logoTxt = (GameObject.Find ("Logo").transform.Find ("Text").GetComponent (typeof(TextMesh)) as TextMesh);
		lightning = transform.Find ("Lightning");
	}

	public void Update () {
		if (move)
		{
			if (moveRight)
			{
				transform.Translate (Vector3.right * Time.deltaTime * speed);
				
				if (transform.position.x > 1 && instantiateLightBall)
				{
					Destroy ((Instantiate (lightningBall, transform.position, Quaternion.identity) as Transform).gameObject, 1.2f);	
					instantiateLightBall = false;
				}
				
				if (transform.position.x > -6 && playWhooshSnd)
				{
					(Camera.main.GetComponent (typeof(AudioSource)) as AudioSource).PlayOneShot (whoosh);
					playWhooshSnd = false;
				}
				
				// Only on the final pass: time slows within ±slowMotionDist of x 0 and returns to
				// normal once past it on the right.
				if (loop >= loopCount && transform.position.x > -slowMotionDist
				&& transform.position.x < slowMotionDist)
				{
					Time.timeScale = timeScale;
					// The physics step is scaled with the timescale, 0.02 at normal speed, so
					// physics keeps pace with slowed frames.
					Time.fixedDeltaTime = timeScale * 0.02f;
					(Camera.main.GetComponent (typeof(AudioSource)) as AudioSource).pitch = timeScale;
					showLogo = true;
				}
				else if (loop >= loopCount && transform.position.x > slowMotionDist)
				{
					Time.timeScale = 1;
					Time.fixedDeltaTime = 0.02f;
					(Camera.main.GetComponent (typeof(AudioSource)) as AudioSource).pitch = 1;
				}
				
				if (transform.position.x > borders.x)
				{
					// On the final pass, the right border ends all movement; the return also skips
					// the fade for this frame.
					if (loop >= loopCount)
					{
						move = false;
						return;
					}
					moveRight = false;
					instantiateLightBall = true;
					playWhooshSnd = true;
					
					Vector3 scale_ = transform.localScale;
					// Makes z non-positive by flipping it only if it is positive; the left
					// turnaround makes it non-negative again.
					scale_.z *= ((scale_.z <= 0) ? 1 : (-1));
					transform.localScale = scale_;
					lightning.localEulerAngles = new Vector3 (0, 90, 0);
				}	
			}
			else
			{
				transform.Translate (-Vector3.right * Time.deltaTime * speed);
				
				if (transform.position.x < 1 && instantiateLightBall)
				{
					Destroy ((Instantiate (lightningBall, (transform.position + Vector3.up / 2), Quaternion.identity) as Transform).gameObject, 1.2f);	
					instantiateLightBall = false;
				}
				
				if (transform.position.x < 6 && playWhooshSnd)
				{
					(Camera.main.GetComponent (typeof(AudioSource)) as AudioSource).PlayOneShot (whoosh);
					playWhooshSnd = false;
				}	
				
				if (transform.position.x < borders.y)
				{
					moveRight = true;
					instantiateLightBall = true;
					playWhooshSnd = true;
					
					Vector3 scale = transform.localScale;
					scale.z *= ((scale.z >= 0) ? 1 : (-1));
					transform.localScale = scale;
					lightning.localEulerAngles = new Vector3 (0, -90, 0);
					
					// With borders (10,-10) and div 5, each return subtracts (2,-2), giving (8,-8)
					// and then (6,-6), which narrows the sweep.
					borders -= (_borders / div);
					
					loop ++;
				}	
			}
		}
		
		// The sprite alpha rises by logoShowSpeedFactor per second of scaled time and the text
		// copies it; at 0.5 a full fade takes about 2 s.
		if (showLogo && logoRend.color.a < 1 && logoTxt.color.a < 1)
		{
			logoRend.color += new Color (0, 0, 0, (logoShowSpeedFactor * Time.deltaTime));
			logoTxt.color = new Color (logoTxt.color.r, logoTxt.color.g, logoTxt.color.b, logoRend.color.a);
			
			// The first effect's active state marks that the effects already fired, so the
			// explosion plays once.
			if (logoRend.color.a > showEffAfterAlpha && !finalEffects[0].activeSelf)
			{
				foreach (GameObject _go in finalEffects)
				{
					_go.SetActive(true);
				}
				(Camera.main.GetComponent (typeof(AudioSource)) as AudioSource).PlayOneShot (explosion);
			}
		}
		else
		{
			// Reached once either alpha hits 1; it starts the 4 s countdown and stops the fade.
			if (showLogo && logoRend.color.a > 0.9f)
			{
				timeNow = Time.time;
				showLogo = false;
			}
		}
		
		if (Time.time > (timeNow + 4))
		{
			// Reset before loading so LoadLevel is requested only once.
			timeNow = Mathf.Infinity;
			Application.LoadLevel (goToScene);
		}
	}
}

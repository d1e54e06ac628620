/*
 * Flashes the pressed button gray for 0.15 seconds, then acts on its object name. "back" hides the
 * root animator's panel with a click sound, and "Next" destroys every PLevels object, shows the
 * loading sprite and enables its collider, then loads the main scene. Any other name only flashes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Next_Back_Btns : MonoBehaviour {
public AudioClip trainingClick;
public AudioClip click;
public virtual IEnumerator OnMouseDown (){
	((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).color = Color.gray;
	yield return new WaitForSeconds(0.15f);
	((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).color = Color.white;
	if ((name == "back")){
		((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger ("Show", (0));
		Camera.main.audio.PlayOneShot (trainingClick);
	}else if ((name == "Next")){
		var pLevels = (PLevels[])FindObjectsOfType(typeof(PLevels));
		for (var pL = 0;(pL < pLevels.Length); pL++) {
			Destroy (pLevels [pL].gameObject);
		}
		Camera.main.audio.PlayOneShot (click);
		((SpriteRenderer)GameObject.Find ("Loading").GetComponent(typeof(SpriteRenderer))).renderer.enabled = true;
		GameObject.Find ("Loading").collider2D.enabled = true;
		Application.LoadLevel ("SharpBrain_Main");
	}
}
public virtual void  Main (){
}
}

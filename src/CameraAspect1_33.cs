/*
 * Fixes the attached camera's aspect ratio at 1.33 on start.
 */
using UnityEngine;

[System.Serializable]
public class CameraAspect1_33 : MonoBehaviour
{
	public void Start(){
		camera.aspect = 1.33f;
	}
}

/*
 * Every frame, forces landscape-left orientation and a fixed 1.33 camera aspect ratio.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class CameraAspect : MonoBehaviour
{
	public void Update () {
		if (Screen.orientation != ScreenOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		camera.aspect = 1.33F;
	}
}

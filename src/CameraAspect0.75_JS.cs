/*
 * Every frame, forces portrait orientation and a fixed 0.75 camera aspect ratio.
 */
using System;
using Boo;
using UnityScript;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class CameraAspect0_75 : MonoBehaviour
{
	public void Update () {
		if (Screen.orientation != ScreenOrientation.Portrait)
			Screen.orientation = ScreenOrientation.Portrait;
		camera.aspect = 0.75F;
	}
}

/*
 * Handles a tap on a spawned shape and its removal. A tap stops the shape, drops it under gravity
 * at 60% opacity, and reports Correct to pLevels if the sprite name contains "squares", otherwise
 * Incorrect, turning it black. A shape whose trigger meets the object named DeadZone is destroyed.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Squares_Dock : MonoBehaviour
{
	public void OnMouseDown ()
	{
		// Turning the collider off keeps a second tap from scoring the same shape again.
		collider2D.enabled = false;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0;
		rigidbody2D.gravityScale = 2.5f;
		var spriteColor = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
		spriteColor.a = 0.6f;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = spriteColor;
		// The match ignores case and accepts "squares" anywhere in the sprite name.
		if (((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite.name.ToLower().Contains("squares"))
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct|noWait"));
		}
		else
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect|noWait"));
			((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).color = Color.black;
		}
	}
	

	public void OnTriggerEnter2D (Collider2D other)
	{
		if ("DeadZone" == other.name)
		{
			Destroy(gameObject);
		}
	}
}

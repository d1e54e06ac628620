/*
 * After a 2.5-second delay, starts an endless stream of shapes rising from below the view and
 * starts the timer on the pLevels object. Each spawn gets a random sprite and horizontal position,
 * a trigger collider, an upward push with random sideways drift, spin and a random tilt. The loop
 * then waits a random time whose upper limit shrinks, so shapes come faster as play goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Squares : MonoBehaviour
{
	public IEnumerator Start ()
	{
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}
	
	public IEnumerator NewTest ()
	{
		var elapsed = 0f;
		while (true)
		{
			elapsed += 0.025f;
			var shape = (Transform)Instantiate(shapeInst, new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), -5.44f, 0), Quaternion.identity);
			((SpriteRenderer)shape.GetComponent(typeof(SpriteRenderer))).sprite = shapes[UnityEngine.Random.Range(0, shapes.Length)];
			shape.gameObject.AddComponent(typeof(BoxCollider2D));
			shape.collider2D.isTrigger = true;
			// The push is scaled by the frame's deltaTime, so its strength varies with the frame
			// rate at the moment of spawning.
			shape.rigidbody2D.AddForce((new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * force) * UnityEngine.Time.deltaTime);
			shape.rigidbody2D.angularVelocity = 200;
			shape.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 180)));
			// elapsed grows 0.025 per spawn, so after 40 spawns 1.5 - 1.0 reaches the 0.5 floor;
			// from then on every wait falls between 0.3 and 0.5 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, Mathf.Max(1.5f - elapsed, 0.5f)));
		}
	}
	

	public float test_StartTime;
	
	public Transform shapeInst;
	
	public Sprite[] shapes;
	
	public int force;
	
	int i;
	
	int r;
	
	UnityEngine.RaycastHit2D hit;
}

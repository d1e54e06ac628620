using UnityEngine;
using System.Collections;

[System.Serializable]//moves sprites
public class Fading1_Dock : MonoBehaviour
{
	public float speed;
	public int width;
	public bool inverse;
	public float[] borders;
	/// <summary>
	/// This list is static, so every dock adds its distance to the same list and they are compared
	/// in isFarthest.
	/// </summary>
	[System.NonSerialized] static public UnityScript.Lang.Array widths = new UnityScript.Lang.Array();
	int[] widths_;
	
	public void Awake()
	{
		// Runs per dock at load; it empties the list left from an earlier scene.
		widths.Clear();
	}
	
	public void OnEnable()
	{
		speed = Random.Range(1.0f, 2.5f);
		// The 4-unit gap keeps the turning point clear of the left edge; the int cast makes
		// distances whole units so duplicates can be found.
		width = (int)Random.Range(borders[0] + 4, borders[1]);//randomizing width location
		// Distances in a round must be distinct so only one picture is farthest; the range must
		// allow as many whole values as docks.
		while (((IList)widths).Contains(width))
		{
			width = (int)Random.Range(borders[0] + 4, borders[1]);
		}
		widths.Push(width);
	}
	
	public void Update()
	{
		if (!inverse)
		{
			// Aiming 1.5 past the target makes the eased movement actually cross the turn
			// threshold instead of slowing toward it forever.
			float lerp = Mathf.Lerp(transform.position.x, width + 1.5f, Time.deltaTime * speed);//moves from left to width
			Vector3 vec = transform.position;
			vec.x = lerp;
			transform.position = vec;
		}
		else//moves from width to left (borders[0])
		{
			float lerp = Mathf.Lerp(transform.position.x, borders[0] - 1.5f, Time.deltaTime * speed);
			Vector3 vec = transform.position;
			vec.x = lerp;
			transform.position = vec;
		}
		if (!inverse)
		{
			if (transform.position.x > (width - 1.48f))//gets width
			{
				inverse = true;
			}
		}
		if (inverse)
		{
			if (transform.position.x < borders[0])//gets left
			{
				inverse = false;
			}
		}
	}
	
	public bool isFarthest()//checks whether sprite is 'farthest' if so returns true else false
	{
		widths_ = (int[])widths.ToBuiltin(typeof(int));
		// Equal to the largest distance means this dock is the answer.
		if (width == Mathf.Max(widths_))
		{
			widths.Clear();
			return true;
		}
		else
		{
			widths.Clear();
			return false;
		}
	}
}

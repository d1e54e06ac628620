/*
 * Moves a ship sprite along a path and scores where it lands: it travels down at a fixed speed,
 * turns when it touches one of the named arc colliders, and on entering any collider whose name
 * contains "Trig" reports Correct or Incorrect to PLevels. A hit counts as correct when the
 * trigger's name equals "Trig_" plus the colour taken from the ship's own name. The ship then
 * hides itself, flashes the trigger it hit, and destroys itself.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CorrectPath_Ship : MonoBehaviour
{
    private Vector3 dir;
    private float speed;
    private string myColor;

    public CorrectPath_Ship()
    {
        this.speed = 1.5f;
    }

    public virtual void Start()
    {
        // Movement starts straight down; only the arc triggers in OnTriggerEnter2D change this
        // vector.
        this.dir = new Vector3(0f, -this.speed, 0f);
        // Strips "(Clone)" and then drops the first four characters, so an instance named
        // "xxxxRed(Clone)" gets "Red". A name shorter than four characters makes Substring throw.
        this.myColor = this.name.Replace("(Clone)", string.Empty).Substring(4);
    }

    public virtual void FixedUpdate()
    {
        // Runs in FixedUpdate, where Time.deltaTime is the fixed step, so the ship moves 1.5 units
        // per second of game time.
        this.transform.position = (this.transform.position + (this.dir * Time.deltaTime));
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run this collision message as a coroutine, so the waits
    /// below delay only this ship.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "wArc_BL" || other.name == "wArc_TL")
            this.dir = new Vector3((this.speed), 0f, 0f);
        else if (other.name == "wArc_BR")
            this.dir = new Vector3(0f, (this.speed), 0f);
        else if (other.name == "wArc_TR")
            this.dir = new Vector3(0f, -this.speed, 0f);
        if (other.name.Contains("Trig"))
        {
            // The "|noWait" suffix is passed only on this path, not by Distance_Choice.
            this.StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore(((((other.name == ("Trig_" + this.myColor))) ? "Correct" : "Incorrect") + "|noWait")));
            this.dir = Vector3.zero;
            // Collider and sprite are turned off rather than the object, so the coroutine keeps
            // running until the Destroy at the end.
            this.collider2D.enabled = false;
            this.GetComponent<SpriteRenderer>().enabled = false;
            SpriteRenderer rend = ((SpriteRenderer)(other.transform.GetComponent(typeof(SpriteRenderer))));
            if (other.name == ("Trig_" + this.myColor))
            {
                // A correct hit fades the target's alpha down in 0.1 steps every 0.02 s until it
                // is no more than 0.5, then back up until it reaches 1.
                while (rend.color.a > 0.5f)
                {
                    Color faded = rend.color;
                    faded.a = rend.color.a - 0.1f;
                    rend.color = faded;
                    yield return new WaitForSeconds(0.02f);
                }
                while (rend.color.a < 1f)
                {
                    Color shown = rend.color;
                    shown.a = rend.color.a + 0.1f;
                    rend.color = shown;
                    yield return new WaitForSeconds(0.02f);
                }
            }
            else
            {
                // A wrong hit blackens the target for 0.07 s and restores its earlier colour.
                Color col = rend.color;
                rend.color = Color.black;
                yield return new WaitForSeconds(0.07f);
                rend.color = col;
            }
            Destroy(this.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}

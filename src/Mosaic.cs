/*
 * Runs the mosaic game. Each test picks two or four random sprites as answers, shows them in a row
 * of docks next to a second row whose first cell holds the unknown sprite, and lays the same
 * sprites out in random order as tappable choices. NewTest always clears the previous test through
 * Reset first, then fills the docks and the choices, then passes the answer list to Mosaic_Choice.
 * answerDegreesTime holds rating thresholds that are scaled by the number of answers on every
 * test. They are restored from a copy taken in Start, so the scaling never builds up from test to
 * test.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class Mosaic : UnityEngine.MonoBehaviour
{
    public UnityEngine.Sprite[] sprites1;
    public UnityEngine.Sprite[] sprites2;
    public UnityEngine.Sprite unknown;
    /// <summary>
    /// Per-answer thresholds; while a test runs, each entry holds its value multiplied by the
    /// answer count.
    /// </summary>
    public float[] answerDegreesTime;
    public float test_StartTime;
    private UnityEngine.Sprite[] sprites;
    /// <summary>
    /// Answer count of the current test, 2 or 4 once NewTest has run and 0 before that; it also
    /// selects which Docks and Choices rows are used.
    /// </summary>
    private int r;
    private int s;
    private UnityEngine.Transform docks;
    private UnityEngine.Sprite sprite;
    /// <summary>
    /// Answer sprites of the current test in dock order; after NewTest fills it, its length equals
    /// r.
    /// </summary>
    private UnityScript.Lang.Array pDocks;
    private int i;
    private UnityEngine.Transform choice;
    private UnityEngine.Transform choices;
    private UnityEngine.Collider playingBlocker;
    private Mosaic_Choice mosaic_Choice;
    /// <summary>
    /// Copy of the unscaled thresholds, filled in Start and read back by Reset.
    /// </summary>
    private UnityScript.Lang.Array answerDegreesTime_default;

    public Mosaic()
    {
        this.pDocks = new UnityScript.Lang.Array();
        this.answerDegreesTime_default = new UnityScript.Lang.Array();
    }

    public System.Collections.IEnumerator Start()
    {
        this.docks = UnityEngine.GameObject.Find("Docks").transform;
        this.choices = UnityEngine.GameObject.Find("Mosaic_Choices").transform;
        this.playingBlocker = UnityEngine.GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider>();
        this.mosaic_Choice = (Mosaic_Choice)this.choices.Find("Choices_2/Choice_1").GetComponent(typeof(Mosaic_Choice));
        this.i = 0;
        while (this.i < this.answerDegreesTime.Length)
        {
            this.answerDegreesTime_default.Push(this.answerDegreesTime[this.i]);
            ++this.i;
        }
        // Input stays blocked through the opening delay, and the level timer starts only after the
        // first test has been set up.
        yield return new UnityEngine.WaitForSeconds(1.5f);
        UnityEngine.GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider>().enabled = false;
        yield return StartCoroutine_Auto(this.NewTest());
        ((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }

    public System.Collections.IEnumerator NewTest()
    {
        // Reset must come first: it clears the previous test's slots using the old r and answer
        // list, which are overwritten below.
        yield return StartCoroutine_Auto(this.Reset());
        // Integer Range excludes its upper bound, so each roll is 0 or 1: a 1 selects sprites1 or
        // two answers, a 0 selects sprites2 or four answers.
        this.s = UnityEngine.Random.Range(0, 2);
        if (this.s != 0)
            this.sprites = this.sprites1;
        else
            this.sprites = this.sprites2;
        this.r = UnityEngine.Random.Range(0, 2);
        if (this.r != 0)
            this.r = 2;
        else
            this.r = 4;
        this.i = 1;
        while (this.i <= this.r)
        {
            // Each answer is drawn on its own, so a sprite can repeat within one test; with r = 2,
            // the second pass writes to Docks/Docks2/Docks_2_2.
            this.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
            this.pDocks.Push(this.sprite);
            ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Docks/Docks", this.r), "/Docks_"), this.r), "_"), this.i)).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = this.sprite;
            ++this.i;
        }
        ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Docks/Docks", this.r), "/Docks"), this.r), "_BG")).GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
        ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pDocks/Docks", this.r), "/Docks"), this.r), "_BG")).GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
        ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pDocks/Docks", this.r), "/Docks_"), this.r), "_1")).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = this.unknown;
        ((UnityEngine.Animator)this.docks.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 1);
        this.SetChoices();
        yield return new UnityEngine.WaitForSeconds(0.33f);
        ((UnityEngine.Animator)this.choices.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 1);
        UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(((GameCompleted)UnityEngine.GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
        // The answer list and the unknown sprite go to Mosaic_Choice only after the list is
        // complete.
        Mosaic_Choice.pDocks = this.pDocks;
        Mosaic_Choice.unknown = this.unknown;
        this.i = 0;
        while (this.i < this.answerDegreesTime.Length)
        {
            // More answers allow more time: thresholds of 2 and 4 become 8 and 16 with four
            // answers.
            this.answerDegreesTime[this.i] = this.answerDegreesTime[this.i] * this.pDocks.length;
            ++this.i;
        }
        yield return new UnityEngine.WaitForSeconds(0.417f);
        // Input opens and test_StartTime is recorded only after the show animations, so timing
        // starts when the player can first tap.
        this.playingBlocker.enabled = false;
        this.test_StartTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Puts each answer into a random unused slot of the Choices row for r and makes that slot
    /// tappable.
    /// </summary>
    public void SetChoices()
    {
        this.i = 0;
        while (this.i < this.pDocks.length)
        {
            this.choice = this.choices.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Choices_", this.r), "/Choice_"), UnityEngine.Random.Range(1, this.r + 1)));
            // A slot is rolled again while its sprite is already one of the answers, which marks
            // it as filled in this pass. Reset nulls the previous test's slots. With r answers and
            // r slots every slot gets filled, and a repeated sprite still gets a slot of its own.
            while (Boo.Lang.Runtime.RuntimeServices.op_Member(((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite, this.pDocks))
                this.choice = this.choices.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Choices_", this.r), "/Choice_"), UnityEngine.Random.Range(1, this.r + 1)));
            UnityEngine.SpriteRenderer spriteRenderer = (UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer));
            object obj = this.pDocks[this.i];
            // The Array stores untyped objects, so an entry is converted to Sprite when it is not
            // one already.
            if (!(obj is UnityEngine.Sprite))
                obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Sprite));
            spriteRenderer.sprite = (UnityEngine.Sprite)obj;
            this.choice.GetComponent<UnityEngine.Collider2D>().enabled = true;
            ((UnityEngine.SpriteRenderer)this.choice.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
            ++this.i;
        }
        UnityEngine.Vector3 vector3 = this.choices.Find("Choices_BG").localScale;
        // The backdrop's width follows the slot count at 0.59 per slot: 1.18 for two slots, 2.36
        // for four.
        vector3.x = this.r * 0.59f;
        this.choices.Find("Choices_BG").localScale = vector3;
    }

    public System.Collections.IEnumerator Reset()
    {
        ((UnityEngine.Animator)this.docks.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 0);
        ((UnityEngine.Animator)this.choices.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 0);
        UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(((GameCompleted)UnityEngine.GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
        yield return new UnityEngine.WaitForSeconds(0.33f);
        this.i = 0;
        // The bounds come from the previous test's list and r, so this loop must run before pDocks
        // is cleared below.
        while (this.i < this.pDocks.length)
        {
            this.choice = this.choices.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Choices_", this.r), "/Choice_"), this.i + 1));
            ((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
            this.choice.GetComponent<UnityEngine.Collider2D>().enabled = false;
            ((UnityEngine.SpriteRenderer)this.choice.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
            ++this.i;
        }
        this.pDocks.Clear();
        // r is 0 only before the first test, when no dock row has been filled, so nothing needs
        // clearing.
        if (this.r != 0)
        {
            this.i = 1;
            while (this.i <= this.r)
            {
                ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Docks/Docks", this.r), "/Docks_"), this.r), "_"), this.i)).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
                ++this.i;
            }
            ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Docks/Docks", this.r), "/Docks"), this.r), "_BG")).GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
            this.i = 1;
            while (this.i <= this.r)
            {
                ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pDocks/Docks", this.r), "/Docks_"), this.r), "_"), this.i)).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
                ++this.i;
            }
            ((UnityEngine.SpriteRenderer)this.docks.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pDocks/Docks", this.r), "/Docks"), this.r), "_BG")).GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
        }
        this.i = 0;
        while (this.i < this.answerDegreesTime.Length)
        {
            // UnboxSingle turns the stored object back into a float, undoing the scaling NewTest
            // applied.
            this.answerDegreesTime[this.i] = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.answerDegreesTime_default[this.i]);
            ++this.i;
        }
        yield return new UnityEngine.WaitForSeconds(0.5f);
    }
}

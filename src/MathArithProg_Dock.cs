/*
 * Handles a click on one numbered dock of the route puzzle. The static num, maxNum and route
 * fields are shared by every dock and are set by MathArithProgress.NewTest. num holds the value
 * the next correct click must show, and each correct click advances it by route until maxNum is
 * reached. A wrong click, or the click that reaches maxNum, plays feedback, calls Reset to restore
 * every dock and then waits for NewTest to build the next puzzle.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class MathArithProg_Dock : UnityEngine.MonoBehaviour
{
    private MathArithProgress mathArithProgress;

    /// <summary>
    /// Next value the player must click; NewTest sets it to the start number plus route, because
    /// the start dock is already marked.
    /// </summary>
    [NonSerialized]
    public static int num;

    /// <summary>
    /// Last value of the chain; a correct click on this value ends the puzzle.
    /// </summary>
    [NonSerialized]
    public static int maxNum;

    [NonSerialized]
    public static int route;

    private UnityEngine.Transform dockBGEff;

    private UnityEngine.Transform root;

    private UnityEngine.Animator correct;

    private UnityEngine.Animator incorrect;

    private UnityEngine.SpriteRenderer correctDegree;

    private UnityEngine.Collider playingBlocker;

    public void Start()
    {
        mathArithProgress = (MathArithProgress)UnityEngine.GameObject.Find("MathArithProgress").GetComponent(typeof(MathArithProgress));
        dockBGEff = UnityEngine.GameObject.Find("DockBG_Eff").transform;
        correct = (UnityEngine.Animator)UnityEngine.GameObject.Find("Correct").GetComponent(typeof(UnityEngine.Animator));
        incorrect = (UnityEngine.Animator)UnityEngine.GameObject.Find("Incorrect").GetComponent(typeof(UnityEngine.Animator));
        root = transform.root;
        playingBlocker = UnityEngine.GameObject.Find("PlayingBlocker").collider;
    }

    public System.Collections.IEnumerator OnMouseDown()
    {
        // Turns off this dock's own 2D collider at once so it cannot be clicked twice; Reset turns
        // it back on.
        collider2D.enabled = false;
        // Compares the dock's label, read as an integer, with the expected value; for example,
        // with start 10 and route 3, the first correct click must be on 13.
        if (UnityBuiltins.parseInt(((UnityEngine.TextMesh)GetComponent(typeof(UnityEngine.TextMesh))).text) == num)
        {
            ((UnityEngine.SpriteRenderer)root.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = mathArithProgress.clicked;
            // Moves the highlight effect onto this dock, copying only x and y so the effect keeps
            // its own z.
            UnityEngine.Vector3 effPosition = dockBGEff.position;
            effPosition.x = root.position.x;
            dockBGEff.position = effPosition;
            effPosition = dockBGEff.position;
            effPosition.y = root.position.y;
            dockBGEff.position = effPosition;
            ((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();
            // Only the click on maxNum finishes the round; any earlier correct click just advances
            // num by route and leaves the clicked docks disabled.
            if (num == maxNum)
            {
                playingBlocker.enabled = true;
                StartCoroutine_Auto(((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
                correct.SetInteger("Show", 1);
                yield return new UnityEngine.WaitForSeconds(0.33f);
                // Grades speed by the seconds since test_StartTime: up to answerDegreesTime[0]
                // shows Quick, up to [1] shows Slow, and anything later shows VerySlow. NewTest
                // has already multiplied these thresholds by the step count, so with defaults of,
                // say, 2 and 4 and three steps, a finish after 7 seconds shows Slow.
                if (!(UnityEngine.Time.time - mathArithProgress.test_StartTime > mathArithProgress.answerDegreesTime[0])) correctDegree = (UnityEngine.SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(UnityEngine.SpriteRenderer)); else if (!(UnityEngine.Time.time - mathArithProgress.test_StartTime > mathArithProgress.answerDegreesTime[1])) correctDegree = (UnityEngine.SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(UnityEngine.SpriteRenderer)); else correctDegree = (UnityEngine.SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(UnityEngine.SpriteRenderer));
                correctDegree.enabled = true;
                yield return new UnityEngine.WaitForSeconds(1f);
                correctDegree.enabled = false;
                correct.SetInteger("Show", 0);
                yield return new UnityEngine.WaitForSeconds(0.33f);
                // Reset has to run before NewTest, which then marks the new start dock as clicked
                // and disables its collider.
                Reset();
                yield return StartCoroutine_Auto(mathArithProgress.NewTest());
                playingBlocker.enabled = false;
            }
            else num += route;
        }
        else
        {
            StartCoroutine_Auto(((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
            playingBlocker.enabled = true;
            ((UnityEngine.SpriteRenderer)root.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = mathArithProgress.wrong;
            incorrect.SetInteger("Show", 1);
            yield return new UnityEngine.WaitForSeconds(0.33f);
            UnityEngine.Handheld.Vibrate();
            yield return new UnityEngine.WaitForSeconds(1f);
            incorrect.SetInteger("Show", 0);
            yield return new UnityEngine.WaitForSeconds(0.33f);
            Reset();
            yield return StartCoroutine_Auto(mathArithProgress.NewTest());
            playingBlocker.enabled = false;
        }
    }

    /// <summary>
    /// Restores the normal sprite and re-enables the click collider on every dock in
    /// MathArithProgress.docks, including the old start dock.
    /// </summary>
    public void Reset()
    {
        UnityEngine.Transform dock;
        int index = 0;
        UnityEngine.Transform[] allDocks = mathArithProgress.docks;
        for (int count = allDocks.Length; index < count; ++index)
        {
            dock = allDocks[index];
            ((UnityEngine.SpriteRenderer)dock.transform.root.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = mathArithProgress.normal;
            dock.collider2D.enabled = true;
        }
    }
}

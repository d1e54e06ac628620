/*
 * Builds each round of a number-route puzzle on a 3x3 grid of nine text docks. NewTest picks a
 * nonzero step, a start number and a chain length. It then walks from a random start dock through
 * the neighbours given by SetCloserDocks, writing start, start+route, start+2·route and so on onto
 * unused docks, and fills the other docks with numbers outside the chain. The results go into
 * MathArithProg_Dock's static fields, whose click handler checks answers and calls NewTest again
 * after each round.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class MathArithProgress : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform[] docks;

    public UnityEngine.Sprite clicked;

    public UnityEngine.Sprite normal;

    public UnityEngine.Sprite wrong;

    /// <summary>
    /// Time thresholds for the Quick and Slow grades, scaled each round by the chain length; the
    /// unscaled values are kept in answerDegreesTime_default.
    /// </summary>
    public float[] answerDegreesTime;

    public float test_StartTime;

    private int route;

    private int num;

    private int startNum;

    private UnityScript.Lang.Array closerDocks;

    private UnityScript.Lang.Array pDocks;

    private UnityScript.Lang.Array nums;

    private UnityScript.Lang.Array answerDegreesTime_default;

    private UnityEngine.Transform start;

    private UnityEngine.Transform dock;

    private int pCount;

    private UnityEngine.TextMesh subject;

    private int i;

    private int j;

    private bool emptyExists;

    private MathArithProg_Dock mathArithProg_dock;

    private UnityEngine.Transform dockBGEff;

    private UnityEngine.Collider playingBlocker;

    private string lang;

    public MathArithProgress()
    {
        closerDocks = new UnityScript.Lang.Array();
        pDocks = new UnityScript.Lang.Array();
        nums = new UnityScript.Lang.Array();
        answerDegreesTime_default = new UnityScript.Lang.Array();
    }

    public System.Collections.IEnumerator Start()
    {
        lang = !UnityEngine.GameObject.Find("InArabic") ? "Eng" : "Ar";
        subject = (UnityEngine.TextMesh)UnityEngine.GameObject.Find("Subject_" + lang + "/Subject").GetComponent(typeof(UnityEngine.TextMesh));
        mathArithProg_dock = (MathArithProg_Dock)UnityEngine.GameObject.Find("Dock").transform.Find("DockTxt_9").GetComponent(typeof(MathArithProg_Dock));
        dockBGEff = UnityEngine.GameObject.Find("DockBG_Eff").transform;
        playingBlocker = UnityEngine.GameObject.Find("PlayingBlocker").collider;
        i = 0;
        // These copies must exist before the first NewTest, which restores the thresholds from
        // them before scaling them again.
        for (; i < answerDegreesTime.Length; ++i) answerDegreesTime_default.Push(answerDegreesTime[i]);
        yield return new UnityEngine.WaitForSeconds(2f);
        playingBlocker.enabled = false;
        yield return StartCoroutine_Auto(NewTest());
        ((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }

    public System.Collections.IEnumerator NewTest()
    {
        pDocks.Clear();
        nums.Clear();
        i = 0;
        // Undoes the previous round's multiplication so the scaling does not build up from round
        // to round.
        for (; i < answerDegreesTime.Length; ++i) answerDegreesTime[i] = ((System.Single)answerDegreesTime_default[i]);
        // Integer Random.Range excludes its upper bound, so route falls in -9..9 with 0 drawn
        // again, pCount in 2..5 and startNum in 1..94.
        route = UnityEngine.Random.Range(-9, 10);
        while (route == 0) route = UnityEngine.Random.Range(-9, 10);
        pCount = UnityEngine.Random.Range(2, 6);
        startNum = UnityEngine.Random.Range(1, 95);
        // startNum is drawn again until the last chain value stays within 1..99; for example,
        // route 3 and pCount 4 accept startNum 10, giving 10 to 22, but reject 90, since 90+12 is
        // over 99.
        if (route > 0)
        {
            subject.text = (!(lang == "Ar") ? "Calculate the route +" : "احسب المسلك +") + route;
            while (startNum + route * pCount > 99) startNum = UnityEngine.Random.Range(1, 95);
        }
        else
        {
            subject.text = !(lang == "Ar") ? "Calculate the route " + route : "احسب المسلك " + route;
            while (startNum + route * pCount < 1) startNum = UnityEngine.Random.Range(6, 95);
        }
        // The start dock appears already clicked, cannot be clicked, and gets the highlight
        // effect.
        start = docks[UnityEngine.Random.Range(0, docks.Length)];
        ((UnityEngine.TextMesh)start.GetComponent(typeof(UnityEngine.TextMesh))).text = startNum + string.Empty;
        ((UnityEngine.SpriteRenderer)start.root.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = clicked;
        start.collider2D.enabled = false;
        UnityEngine.Vector3 effPosition = dockBGEff.position;
        effPosition.x = start.root.position.x;
        dockBGEff.position = effPosition;
        effPosition = dockBGEff.position;
        effPosition.y = start.root.position.y;
        dockBGEff.position = effPosition;
        pDocks.Push(start);
        nums.Push(startNum);
        num = startNum;
        SetCloserDocks(start.name);
        i = 0;
        // Each step needs a neighbour of the current dock that is not yet in pDocks. If none is
        // left, pCount becomes the number of steps made so far, which shortens both the chain and
        // the time thresholds.
        while (i < pCount)
        {
            emptyExists = false;
            j = 0;
            for (; j < closerDocks.length; ++j) if (!((System.Collections.IList)pDocks).Contains(closerDocks[j]))
                {
                    emptyExists = true;
                    break;
                }
            if (emptyExists)
            {
                num += route;
                // Picks neighbours at random until an unused one comes up; the check above ensures
                // one exists.
                dock = (UnityEngine.Transform)closerDocks[UnityEngine.Random.Range(0, closerDocks.length)];
                while (((System.Collections.IList)pDocks).Contains(dock)) dock = (UnityEngine.Transform)closerDocks[UnityEngine.Random.Range(0, closerDocks.length)];
                ((UnityEngine.TextMesh)dock.GetComponent(typeof(UnityEngine.TextMesh))).text = num + string.Empty;
                pDocks.Push(dock);
                nums.Push(num);
                SetCloserDocks(dock.name);
            }
            else
            {
                pCount = i;
                break;
            }
            ++i;
        }
        i = 0;
        // Filler values lie in 1..98 and never match a chain value, so each value the player needs
        // appears on exactly one dock.
        for (; i < docks.Length; ++i) if (!((System.Collections.IList)pDocks).Contains(docks[i]))
            {
                int rnd = UnityEngine.Random.Range(1, 99);
                while (((System.Collections.IList)nums).Contains(rnd)) rnd = UnityEngine.Random.Range(1, 99);
                ((UnityEngine.TextMesh)docks[i].GetComponent(typeof(UnityEngine.TextMesh))).text = rnd + string.Empty;
            }
        i = 0;
        // Thresholds grow with the steps actually made; for example, 2 seconds becomes 8 for a
        // four-step chain.
        for (; i < answerDegreesTime.Length; ++i) answerDegreesTime[i] = answerDegreesTime[i] * pCount;
        MathArithProg_Dock.route = route;
        // maxNum is the last value written; for example, 22 for start 10, route 3 and four steps.
        MathArithProg_Dock.num = startNum + route;
        MathArithProg_Dock.maxNum = num;
        yield return new UnityEngine.WaitForSeconds(0.15f);
        test_StartTime = UnityEngine.Time.time;
        UnityEngine.Camera.main.audio.PlayOneShot(((GameCompleted)UnityEngine.GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).trainingClick);
    }

    /// <summary>
    /// Fills closerDocks with the neighbours of the named dock, reading DockTxt_n as docks[n-1] in
    /// a 3x3 grid: corners get two neighbours, edges three and the centre four. Any other name
    /// leaves the list empty, which ends the walk at once.
    /// </summary>
    public void SetCloserDocks(string dockName)
    {
        closerDocks.Clear();
        if (dockName == "DockTxt_1")
        {
            closerDocks.Push(docks[1]);
            closerDocks.Push(docks[3]);
        }
        else if (dockName == "DockTxt_2")
        {
            closerDocks.Push(docks[0]);
            closerDocks.Push(docks[2]);
            closerDocks.Push(docks[4]);
        }
        else if (dockName == "DockTxt_3")
        {
            closerDocks.Push(docks[1]);
            closerDocks.Push(docks[5]);
        }
        else if (dockName == "DockTxt_4")
        {
            closerDocks.Push(docks[0]);
            closerDocks.Push(docks[4]);
            closerDocks.Push(docks[6]);
        }
        else if (dockName == "DockTxt_5")
        {
            closerDocks.Push(docks[1]);
            closerDocks.Push(docks[3]);
            closerDocks.Push(docks[5]);
            closerDocks.Push(docks[7]);
        }
        else if (dockName == "DockTxt_6")
        {
            closerDocks.Push(docks[2]);
            closerDocks.Push(docks[4]);
            closerDocks.Push(docks[8]);
        }
        else if (dockName == "DockTxt_7")
        {
            closerDocks.Push(docks[3]);
            closerDocks.Push(docks[7]);
        }
        else if (dockName == "DockTxt_8")
        {
            closerDocks.Push(docks[4]);
            closerDocks.Push(docks[6]);
            closerDocks.Push(docks[8]);
        }
        else if (dockName == "DockTxt_9")
        {
            closerDocks.Push(docks[5]);
            closerDocks.Push(docks[7]);
        }
    }
}

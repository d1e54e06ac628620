/*
 * Runs a path-memory test on a 5-by-5 grid of docks. From a random start dock it lays out a chain
 * of adjacent docks one at a time, and each step shows an arrow pointing from the previous dock.
 * It then hides the arrows and waits for the player to retrace them. Start copies the time
 * thresholds and picks a pace once, then calls NewTest, which uses SetCloserDocks to find each
 * next candidate. NewTest passes the path and its arrow sprites to Memory1_Dock's static arrays
 * and stamps test_StartTime, which the dock click handler reads to grade the answer.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.SerializableAttribute()]
public class Memory1
    : MonoBehaviour
{
    public Transform[] docks;
    public Sprite startSprite;
    public Sprite up;
    public Sprite down;
    public Sprite left;
    public Sprite right;
    public Sprite normal;
    
    public float[] diffTime;
    public float[] answerDegreesTime;
    public float test_StartTime;
    /// <summary>
    /// Neighbors of the most recently added dock, refilled by SetCloserDocks before each step.
    /// </summary>
    private Array closerDocks;
    /// <summary>
    /// Path in order, with the start dock at index 0; pDocksSprites holds the matching sprite at
    /// each index.
    /// </summary>
    private Array pDocks;
    private Array pDocksSprites;
    /// <summary>
    /// Unscaled copy of answerDegreesTime taken in Start, so NewTest can restore the thresholds
    /// before scaling them by the new path length and the scaling never compounds.
    /// </summary>
    private Array answerDegreesTime_default;
    private Transform start;
    private Transform dock;
    private int pCount;
    private int i;
    private int j;
    private bool emptyExists;
    private Memory1_Dock memory1_dock;
    private Collider playingBlocker;
    private Transform lastDock;
    private Sprite sprite;
    private float diffTime_;
    
    public Memory1()
    {
        closerDocks = new Array();
        pDocks = new Array();
        pDocksSprites = new Array();
        answerDegreesTime_default = new Array();
    }
    
    public IEnumerator Start()
    {
        playingBlocker = GameObject.Find("PlayingBlocker").collider;
        for (i = 0; i < answerDegreesTime.Length; i++) {
            answerDegreesTime_default.Push(answerDegreesTime[i]);
        }
        // The pace is chosen once per session, so every test in this run reveals its steps at the
        // same interval.
        diffTime_ = diffTime[UnityEngine.Random.Range(0, diffTime.Length)];
        yield return new WaitForSeconds(3.250000f);
        // SetTimer is called only after the first path has been laid out.
        yield return StartCoroutine(NewTest());
        ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }
    
    public IEnumerator NewTest()
    {
        pDocks.Clear();
        pDocksSprites.Clear();
        playingBlocker.enabled = true;
        Camera.main.audio.PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).trainingClick);
        for (i = 0; i < answerDegreesTime.Length; i++) {
            answerDegreesTime[i] = (float)answerDegreesTime_default[i];
        }
        // Random.Range excludes its upper bound for ints, so the path asks for 3 to 7 steps after
        // the start dock.
        pCount = UnityEngine.Random.Range(3, 8);
        start = docks[UnityEngine.Random.Range(0, docks.Length)];
        (start.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = startSprite;
        (start.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
        // The start dock cannot be clicked, so the player's first expected tap is pDocks[1].
        start.collider2D.enabled = false;
        pDocks.Push(start);
        pDocksSprites.Push(startSprite);
        SetCloserDocks(UnityBuiltins.parseInt(start.name));
        lastDock = start;
        yield return new WaitForSeconds(diffTime_);
        for (i = 0; i < pCount; i++) {
            emptyExists = false;
            for (j = 0; j < closerDocks.length; j++) {
                if (!((IList)pDocks).Contains(closerDocks[j])) {
                    emptyExists = true;
                    break;
                }
            }
            // emptyExists guarantees that the retry loop below finds an unused neighbor, so the
            // loop ends.
            if (emptyExists) {
                dock = (Transform)closerDocks[UnityEngine.Random.Range(0, closerDocks.length)];
                while (((IList)pDocks).Contains(dock)) {
                    dock = (Transform)closerDocks[UnityEngine.Random.Range(0, closerDocks.length)];
                }
                // The vertical offset is tested before the horizontal one, and only differences
                // over 1 unit count, so the arrow shows the direction from lastDock to the new
                // dock.
                if (dock.position.y - lastDock.position.y > 1) sprite = (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = up; else if (dock.position.y - lastDock.position.y < -1) sprite = (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = down; else if (dock.position.x - lastDock.position.x > 1) sprite = (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = right; else if (dock.position.x - lastDock.position.x < -1) sprite = (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = left;
                (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
                pDocks.Push(dock);
                pDocksSprites.Push(sprite);
                SetCloserDocks(UnityBuiltins.parseInt(dock.name));
                lastDock = dock;
                yield return new WaitForSeconds(diffTime_);
            } else {
                // Dead end with no unused neighbor: the path stops early and pCount records the
                // steps actually placed, which the time scaling below uses.
                pCount = i;
                break;
            }
        }
        yield return new WaitForSeconds(0.150000f);
        // Starts at 1 so the start dock keeps its start sprite while the rest revert to the plain
        // orange tint.
        for (i = 1; i < pDocks.length; i++) {
            dock = (Transform)pDocks[i];
            (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = normal;
            (dock.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(1, 0.766000f, 0, 1);
        }
        for (i = 0; i < answerDegreesTime.Length; i++) {
            // Thresholds grow with path length; for example, defaults of 2 and 4 with pCount 5
            // become 10 and 20 seconds.
            answerDegreesTime[i] = (answerDegreesTime[i] * pCount);
        }
        // Dock click handlers read the path from these shared static fields.
        Memory1_Dock.pDocks = pDocks;
        Memory1_Dock.pDocksSprites = pDocksSprites;
        yield return new WaitForSeconds(0.150000f);
        // Grading time is measured from here, after the path is hidden.
        test_StartTime = Time.time;
        playingBlocker.enabled = false;
    }
    
    /// <summary>
    /// Fills closerDocks with the orthogonal neighbors of a dock numbered 1 to 25 in row-major
    /// order on a 5-wide grid. docks[dockIndex - 1] is the dock itself, so plus or minus 5 moves
    /// one row and plus or minus 1 moves within the row. For dock 13 it pushes docks[7], [11], [13]
    /// and [17], which are docks 8, 12, 14 and 18.
    /// </summary>
    public void SetCloserDocks(int dockIndex)
    {
        closerDocks.Clear();
        if (((IList)new int[]{7, 8, 9, 12, 13, 14, 17, 18, 19}).Contains(dockIndex)) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 - 1]);
            closerDocks.Push(docks[dockIndex - 1 + 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        } else if (dockIndex == 1) {
            closerDocks.Push(docks[dockIndex - 1 + 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        } else if (dockIndex == 5) {
            closerDocks.Push(docks[dockIndex - 1 - 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        } else if (dockIndex == 21) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 + 1]);
        } else if (dockIndex == 25) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 - 1]);
        } else if (((IList)new int[]{2, 3, 4}).Contains(dockIndex)) {
            closerDocks.Push(docks[dockIndex - 1 - 1]);
            closerDocks.Push(docks[dockIndex - 1 + 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        } else if (((IList)new int[]{22, 23, 24}).Contains(dockIndex)) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 - 1]);
            closerDocks.Push(docks[dockIndex - 1 + 1]);
        } else if (((IList)new int[]{6, 11, 16}).Contains(dockIndex)) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 + 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        } else if (((IList)new int[]{10, 15, 20}).Contains(dockIndex)) {
            closerDocks.Push(docks[dockIndex - 1 - 5]);
            closerDocks.Push(docks[dockIndex - 1 - 1]);
            closerDocks.Push(docks[dockIndex - 1 + 5]);
        }
    }
}

/*
 * Runs a memory round. A random row of two to six distinct sprites is shown, then some are removed
 * and the rest are reshuffled into a shorter row, and the player picks the missing ones from a row
 * of choices. Start finds the scene objects, saves the starting answerDegreesTime, and after a
 * delay runs NewTest before calling SetTimer. NewTest runs Reset first, then builds the docks and
 * calls SetChoices. The lists and the counts docksCount, r and rnd are shared by these coroutines,
 * and Reset relies on them still holding the last round's values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissingTile : MonoBehaviour
{
    /// <summary>
    /// The picking loops retry until they find an unused sprite, so this pool must hold at least as
    /// many distinct sprites as a round shows, which is the full row plus the distractors.
    /// </summary>
    public Sprite[] sprites;	
    /// <summary>
    /// These values count per missing tile: NewTest multiplies them by the number of missing tiles,
    /// and Reset restores them from answerDegreesTime_default.
    /// </summary>
    public float[] answerDegreesTime;

    /// <summary>
    /// Time.time at the moment the choices become clickable.
    /// </summary>
    public float test_StartTime;
    int docksCount;

    Transform docks;
    
    /// <summary>
    /// pSprites holds every sprite in the full row. new_pSprites first holds the sprites of the
    /// shortened row, then SetChoices reuses it for distractors. pDocks holds the removed sprites,
    /// which are the answers.
    /// </summary>
    UnityScript.Lang.Array pSprites = new UnityScript.Lang.Array();
    UnityScript.Lang.Array new_pSprites = new UnityScript.Lang.Array();
    UnityScript.Lang.Array pDocks = new UnityScript.Lang.Array();
    Sprite dock;
    
    int i;
    
    /// <summary>
    /// Number of tiles removed this round.
    /// </summary>
    int r;
    
    // Randomize Docks
    Sprite sprite;
    
    Transform choices;
    
    int rnd;
    Transform choice;
    
    Collider playingBlocker;
    
    MissingTile_Choice missingTile_Choice;
    
    UnityScript.Lang.Array answerDegreesTime_default = new UnityScript.Lang.Array();
    
    TextMesh subject;
    
    string lang;

    public IEnumerator Start()
    {
        // The language depends on whether an object named InArabic exists. It picks the Subject_Ar
        // or Subject_Eng text and the message strings.
        lang = GameObject.Find("InArabic") ? "Ar" : "Eng";
        
        subject = (TextMesh)GameObject.Find("Subject_" + lang + "/Subject").GetComponent(typeof(TextMesh));

        docks = GameObject.Find("Docks/Docks").transform;
        choices = GameObject.Find("MissingTile_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").collider;
        missingTile_Choice = (MissingTile_Choice)(GameObject.Find("MissingTile_Choices").transform.Find("Choices_3/Choice_1").GetComponent(typeof(MissingTile_Choice)));
        
        // Copied before any scaling, so Reset can restore the inspector values.
        for (i = 0; i < answerDegreesTime.Length; i++)
        {
            answerDegreesTime_default.Push(answerDegreesTime[i]);
        }

        yield return new WaitForSeconds(2);
        
        GameObject.Find("PlayingBlocker").collider.enabled = false;
        yield return StartCoroutine(NewTest());

        ((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).SetTimer();
    }
    
    public virtual IEnumerator NewTest()
    {
        yield return StartCoroutine(Reset());
        // The integer Range excludes its max, so this gives 2 to 6, matching the Docks_2 to
        // Docks_6 layouts.
        docksCount = UnityEngine.Random.Range(2, 7);
        subject.text = lang == "Ar" ? "شاهد . . ." : "Watch . . .";
        for (i = 1; i <= docksCount; i++)
        {
            sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            while (((IList)pSprites).Contains(sprite))
            {
                sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            }
            pSprites.Push(sprite);
            ((SpriteRenderer)(docks.Find("Docks_" + docksCount + "/Dock_" + i).GetComponent(typeof(SpriteRenderer)))).sprite = sprite;
        }

        Vector3 _scale;
        _scale = docks.parent.Find("Factory").localScale;
        // The Factory width grows with the row; for example, 4 docks gives 1.64.
        _scale.x = docksCount * 0.41f;
        docks.parent.Find("Factory").localScale = _scale;
        ((Animator)(docks.parent.GetComponent(typeof(Animator)))).SetInteger("Show", 1);

        // Viewing time grows with row length; for example, 5 docks stay visible 4.5 s before the
        // next 0.5 s step.
        yield return new WaitForSeconds(docksCount - 0.5f);

        ((Animator)(docks.parent.GetComponent(typeof(Animator)))).SetInteger("Show", 2);

        yield return new WaitForSeconds(0.5f);

        // With 2 or 3 docks, one tile goes missing. Otherwise the range 1 to docksCount - 2 always
        // leaves at least two tiles; for example, 6 docks gives r from 1 to 4.
        if (docksCount < 4)
        {
            r = 1;
        } else
        {
            r = UnityEngine.Random.Range(1, docksCount - 1);
        }

        for (i = 0; i < r; i++)
        {
            // Picks random positions until it has r distinct sprites. Row sprites are all
            // different, so each pick is a different position.
            dock = ((SpriteRenderer)(docks.Find("Docks_" + docksCount + "/Dock_" + UnityEngine.Random.Range(1, docksCount + 1)).GetComponent(typeof(SpriteRenderer)))).sprite;
            while (((IList)pDocks).Contains(dock))
            {
                dock = ((SpriteRenderer)(docks.Find("Docks_" + docksCount + "/Dock_" + UnityEngine.Random.Range(1, docksCount + 1)).GetComponent(typeof(SpriteRenderer)))).sprite;
            }
            pDocks.Push(dock);
        }

        // Empties the full layout before the shorter one is shown.
        for (i = 1; i <= docksCount; i++)
        {
            ((SpriteRenderer)(docks.Find("Docks_" + docksCount + "/Dock_" + i).GetComponent(typeof(SpriteRenderer)))).sprite = null;
        }

        // Exactly docksCount - r sprites remain outside pDocks, so each fills one slot of the
        // shorter layout in random order. For example, 5 docks with r = 2 puts the other three
        // into Docks_3.
        for (i = 1; i <= docksCount - r; i++)
        {
            sprite = (Sprite)pSprites[UnityEngine.Random.Range(0, pSprites.length)];
            while (((IList)pDocks).Contains(sprite) || ((IList)new_pSprites).Contains(sprite))
            {
                sprite = (Sprite)pSprites[UnityEngine.Random.Range(0, pSprites.length)];
            }
            ((SpriteRenderer)(docks.Find("Docks_" + (docksCount - r) + "/Dock_" + i).GetComponent(typeof(SpriteRenderer)))).sprite = sprite;
            new_pSprites.Push(sprite);
        }

        yield return new WaitForSeconds(0.5f);
        ((Animator)(docks.parent.GetComponent(typeof(Animator)))).SetInteger("Show", 3);

        subject.text = lang == "Ar" ? "أعثر على الشكل المفقود" : "Find the missing tile";
        SetChoices();

        yield return new WaitForSeconds(0.2f);
        
        ((Animator)(choices.GetComponent(typeof(Animator)))).SetInteger("Show", 1);
        UnityEngine.Camera.main.audio.PlayOneShot(((GameCompleted)(GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted)))).choicesShow);

        // Passes the answers to the choice script through a static field.
        MissingTile_Choice.pDocks = pDocks;

        // For example, a value of 3 becomes 6 when two tiles are missing.
        for (i = 0; i < answerDegreesTime.Length; i++)
        {
            answerDegreesTime[i] *= pDocks.length;
        }
        
        yield return new WaitForSeconds(0.417f);

        playingBlocker.enabled = false;
        test_StartTime = Time.time;
    }
    
    public virtual void SetChoices()
    {
        // Gives r + 2 to 6 slots, so there are at least two distractors. Since r is at most 4, the
        // range is never empty.
        rnd = UnityEngine.Random.Range(r + 2, 7);
        new_pSprites.Clear();
        for(i = 0; i < pDocks.length; i++)
        {
            // Slots hold null after Reset, so this only rejects slots that already hold an answer.
            choice = choices.Find("Choices_" + rnd + "/Choice_" + UnityEngine.Random.Range(1, rnd + 1));
            while (((IList)pDocks).Contains(((SpriteRenderer)(choice.GetComponent(typeof(SpriteRenderer)))).sprite))
            {
                choice = choices.Find("Choices_" + rnd + "/Choice_" + UnityEngine.Random.Range(1, rnd + 1));
            }
            ((SpriteRenderer)(choice.GetComponent(typeof(SpriteRenderer)))).sprite = (Sprite)pDocks[i];
            choice.GetComponent<Collider2D>().enabled = true;
            ((SpriteRenderer)(choice.Find("BG").GetComponent(typeof(SpriteRenderer)))).enabled = true;
        }
        for (i = 1; i <= rnd; i++)
        {
            choice = choices.Find("Choices_" + rnd + "/Choice_" + (i));
            // Unity's bool conversion is false for a null sprite, so only slots not given an
            // answer get a distractor.
            if (!((SpriteRenderer)(choice.GetComponent(typeof(SpriteRenderer)))).sprite)
            {
                sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
                // A distractor is never any sprite from the shown row, nor one already placed.
                while (((IList)pSprites).Contains(sprite) || ((IList)new_pSprites).Contains(sprite))
                {
                    sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
                }
                new_pSprites.Push(sprite);
                ((SpriteRenderer)(choice.GetComponent(typeof(SpriteRenderer)))).sprite = sprite;
                choice.GetComponent<Collider2D>().enabled = true;
                ((SpriteRenderer)(choice.Find("BG").GetComponent(typeof(SpriteRenderer)))).enabled = true;
            }
        }

        Vector3 _scale;
        _scale = choices.Find("Choices_BG").localScale;
        // For example, 5 choices gives a width of 2.35.
        _scale.x = rnd * 0.47f;
        choices.Find("Choices_BG").localScale = _scale;
    }
    
    public virtual IEnumerator Reset()
    {
        ((Animator)(docks.parent.GetComponent(typeof(Animator)))).SetInteger("Show", 0);
        ((Animator)(choices.GetComponent(typeof(Animator)))).SetInteger("Show", 0);
        UnityEngine.Camera.main.audio.PlayOneShot(((GameCompleted)(GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted)))).choicesHide);
        // Waits for the hide animations to finish before clearing.
        yield return new WaitForSeconds(0.417f);

        pSprites.Clear();
        pDocks.Clear();
        new_pSprites.Clear();
        // Clears using the previous round's docksCount, r and rnd. On the first call these are all
        // 0, so both loops are skipped.
        for (i = 1; i <= docksCount - r; i++)
        {
            ((SpriteRenderer)(docks.Find("Docks_" + (docksCount - r) + "/Dock_" + i).GetComponent(typeof(SpriteRenderer)))).sprite = null;
        }
        for (i = 1; i <= rnd; i++)
        {
            choice = choices.Find("Choices_" + rnd + "/Choice_" + i);
            ((SpriteRenderer)(choice.GetComponent(typeof(SpriteRenderer)))).sprite = null;
            choice.GetComponent<Collider2D>().enabled = false;
            ((SpriteRenderer)(choice.Find("BG").GetComponent(typeof(SpriteRenderer)))).enabled = false;
        }
        yield return new WaitForSeconds(0.667f);
        
        // Restores the values so the scaling in NewTest does not compound across rounds.
        for (i = 0; i < answerDegreesTime.Length; i++)
        {
            answerDegreesTime[i] = (float)answerDegreesTime_default[i];
        }
    }
}

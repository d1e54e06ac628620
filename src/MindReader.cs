/*
 * Runs a click-driven tutorial that alternates two message sprites, destroys numbered boxes with a
 * particle burst and sound, and finally loads the main scene. Start keeps only objects whose names
 * carry the current language suffix. The "MindReader_1_" object sets up the static state: the step
 * counter k, both message renderers and the blocker collider. Each click on a kept object with
 * this script runs OnMouseDown, which first dispatches on the shared k; then, for the "OK_" object
 * only, it handles steps 0, 4 and 10. The blocker collider is enabled during timed steps and
 * disabled when each one finishes.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class MindReader : MonoBehaviour
{
    /// <summary>
    /// Indexed from 0 to 18 by the steps below, so it needs at least 19 entries.
    /// </summary>
    public Sprite[] messages;
    
    /// <summary>
    /// DestroyBox receives indices 0 to 4 and 6 to 12, so this needs at least 13 entries; each
    /// index is destroyed exactly once.
    /// </summary>
    public Transform[] boxes;
    
    /// <summary>
    /// Instantiated at each destroyed box's position and removed one second later.
    /// </summary>
    public Transform destroyBoxParticles;
    
    public AudioClip trainingClick;
    
    public AudioClip click;
    
    public AudioClip destroySnd;

    /// <summary>
    /// Step counter shared by all instances. Only the MindReader_1_ object's Start resets it to 0,
    /// and OnMouseDown advances it. Steps 4 and 10 have no switch case and are handled only by the
    /// OK_ branches.
    /// </summary>
    [NonSerialized()]
    public static int k;

    /// <summary>
    /// msg1 is the MindReader_1_ object's own renderer and msg2 is that of MindReader_2_. They are
    /// static so the OK_ object and the other instances can drive them.
    /// </summary>
    [NonSerialized()]
    public static SpriteRenderer msg1;
    
    [NonSerialized()]
    public static SpriteRenderer msg2;
    
    /// <summary>
    /// Enabled at the start of each timed step and disabled at its end.
    /// </summary>
    [NonSerialized()]
    public static Collider playingBlocker;

    private string lang;

    public virtual void Start()
    {
        // The language is "Ar" when a GameObject named "InArabic" exists, otherwise "Eng".
        lang = (!GameObject.Find("InArabic")) ? ("Eng") : ("Ar");
        // Keeps only objects whose name contains "_" plus the language. For example, with "Eng"
        // the object "OK_Eng" stays and "OK_Ar" is destroyed.
        if (!name.Contains(RuntimeServices.op_Addition("_", lang)))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else if (name == RuntimeServices.op_Addition("MindReader_1_", lang))
        {
            // Only the first message object initialises the shared state, so its Start must run
            // before any click reaches OnMouseDown.
            k = 0;
            playingBlocker = GameObject.Find("PlayingBlocker").collider;
            // Starts disabled and is enabled only while a timed step runs.
            playingBlocker.enabled = false;
            msg1 = (SpriteRenderer) GetComponent(typeof(SpriteRenderer));
            msg2 = (SpriteRenderer) GameObject.Find(RuntimeServices.op_Addition("MindReader_2_", lang)).GetComponent(typeof(SpriteRenderer));
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = messages[0];
            // Both messages get their first sprites, 0 and 1, but only this object's animator gets
            // Show set to 1 here.
            msg2.sprite = messages[1];
            Camera.main.audio.PlayOneShot(trainingClick);
            ((Animator) GetComponent(typeof(Animator))).SetInteger("Show", 1);
        }
    }

    /// <summary>
    /// Unity runs this as a coroutine on each click, so a wait pauses only this call. The switch
    /// reads k first, and the OK_ checks below read it again after the switch may have changed it.
    /// </summary>
    public virtual IEnumerator OnMouseDown()
    {
        switch (k)
        {
            // Step 0 only hides msg1 and leaves k unchanged; the OK_ branch below moves to step 1.
            case 0:
            {
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                break;
            }
            // Step 1 hides msg2, destroys boxes 0, 1 and 2 at 0.2 s intervals, then shows
            // messages[2] on msg1. k rises only after about 1.7 s of waits, so it stays 1 until
            // then.
            case 1:
            {
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                playingBlocker.enabled = true;
                yield return new WaitForSeconds(0.33f);
                DestroyBox(0);
                yield return new WaitForSeconds(0.2f);
                DestroyBox(1);
                yield return new WaitForSeconds(0.2f);
                DestroyBox(2);
                yield return new WaitForSeconds(1f);
                msg1.sprite = messages[2];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                playingBlocker.enabled = false;
                break;
            }
            // Step 2 swaps the visible message from msg1 to msg2 with messages[3], with no blocker
            // and no wait.
            case 2:
            {
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                msg2.sprite = messages[3];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                break;
            }
            // Step 3 moves k to 4 without waiting, so a click on the OK_ object also runs the k ==
            // 4 branch below in the same call.
            case 3:
            {
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                k++;
                break;
            }
            // Step 5 destroys box 6 and shows messages[5] on msg2. k rises before the last 0.3 s
            // wait, and the blocker is lifted after it.
            case 5:
            {
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                playingBlocker.enabled = true;
                yield return new WaitForSeconds(0.33f);
                DestroyBox(6);
                yield return new WaitForSeconds(0.5f);
                msg2.sprite = messages[5];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                yield return new WaitForSeconds(0.3f);
                playingBlocker.enabled = false;
                break;
            }
            // Same pattern as step 5, using box 6 → box 11 and messages[6] on msg1.
            case 6:
            {
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                playingBlocker.enabled = true;
                yield return new WaitForSeconds(0.33f);
                DestroyBox(11);
                yield return new WaitForSeconds(0.5f);
                msg1.sprite = messages[6];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                yield return new WaitForSeconds(0.3f);
                playingBlocker.enabled = false;
                break;
            }
            // Step 7 swaps the visible message from msg1 to msg2 with messages[7].
            case 7:
            {
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                msg2.sprite = messages[7];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                break;
            }
            // Step 8 swaps back to msg1 with messages[8].
            case 8:
            {
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                msg1.sprite = messages[8];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                break;
            }
            // Step 9 moves k to 10 without waiting, so, as with step 3, an OK_ click runs the k ==
            // 10 branch at once.
            case 9:
            {
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                Camera.main.audio.PlayOneShot(click);
                k++;
                break;
            }
            // Step 11 plays a chain without further clicks. It destroys boxes 7, 8, 4, 10, 3 and
            // 9, shows messages 16 and 17 with no box, then destroys box 12. Messages 10 to 18
            // alternate between msg1 and msg2, each held for msgDelay seconds (messages[16] for
            // 1.7 s). The chain ends showing messages[18] with k at 12.
            case 11:
            {
                // Hold time for each message in the chain.
                float msgDelay = 1.2f;
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                playingBlocker.enabled = true;
                yield return new WaitForSeconds(0.33f);
                DestroyBox(7);
                yield return new WaitForSeconds(0.5f);
                msg1.sprite = messages[10];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(8);
                yield return new WaitForSeconds(0.5f);
                msg2.sprite = messages[11];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(4);
                yield return new WaitForSeconds(0.5f);
                msg1.sprite = messages[12];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(10);
                yield return new WaitForSeconds(0.5f);
                msg2.sprite = messages[13];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(3);
                yield return new WaitForSeconds(0.5f);
                msg1.sprite = messages[14];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(9);
                yield return new WaitForSeconds(1f);
                msg2.sprite = messages[15];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                msg1.sprite = messages[16];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay + 0.5f);
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                msg2.sprite = messages[17];
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                yield return new WaitForSeconds(msgDelay);
                ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                DestroyBox(12);
                yield return new WaitForSeconds(1.5f);
                msg1.sprite = messages[18];
                ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
                Camera.main.audio.PlayOneShot(trainingClick);
                k++;
                yield return new WaitForSeconds(0.3f);
                playingBlocker.enabled = false;
                break;
            }
            // Step 12 shows the "Loading" object, enables its 2D collider and loads the
            // "SharpBrain_Main" scene; k is left unchanged.
            case 12:
            {
                ((SpriteRenderer) GameObject.Find("Loading").GetComponent(typeof(SpriteRenderer))).enabled = true;
                GameObject.Find("Loading").collider2D.enabled = true;
                Application.LoadLevel("SharpBrain_Main");
                break;
            }
        }
        // These branches run after the switch, and only on the OK_ object. Because a step-0 click
        // leaves k at 0, the OK_ click at step 0 ends here with k at 1.
        if (name == RuntimeServices.op_Addition("OK_", lang) && k == 0)
        {
            playingBlocker.enabled = true;
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            // The button flashes gray for 0.15 s.
            yield return new WaitForSeconds(0.15f);
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.white;
            // msg1 gets messages[3] while hidden, and msg2, still holding messages[1] from Start,
            // is shown.
            msg1.sprite = messages[3];
            ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
            Camera.main.audio.PlayOneShot(trainingClick);
            yield return new WaitForSeconds(0.3f);
            playingBlocker.enabled = false;
            // k rises only after the 0.45 s of waits, so it stays 0 until then.
            k++;
        }
        else if (name == RuntimeServices.op_Addition("OK_", lang) && k == 4)
        {
            // Step 4 shows messages[4] on msg1 and moves to step 5.
            playingBlocker.enabled = true;
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.15f);
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.white;
            msg1.sprite = messages[4];
            ((Animator) msg1.GetComponent(typeof(Animator))).SetInteger("Show", 1);
            Camera.main.audio.PlayOneShot(trainingClick);
            k++;
            yield return new WaitForSeconds(0.3f);
            playingBlocker.enabled = false;
        }
        else if (name == RuntimeServices.op_Addition("OK_", lang) && k == 10)
        {
            // Step 10 shows messages[9] on msg2 and moves to step 11.
            playingBlocker.enabled = true;
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.15f);
            ((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).color = Color.white;
            msg2.sprite = messages[9];
            ((Animator) msg2.GetComponent(typeof(Animator))).SetInteger("Show", 1);
            Camera.main.audio.PlayOneShot(trainingClick);
            k++;
            yield return new WaitForSeconds(0.3f);
            playingBlocker.enabled = false;
        }
    }

    /// <summary>
    /// Replaces box boxNum with a particle burst at its position and plays destroySnd. The box's
    /// GameObject is destroyed, so the same index is not passed twice in the steps above.
    /// </summary>
    public virtual void DestroyBox(int boxNum)
    {
        Transform destroyPart = ((Transform) UnityEngine.Object.Instantiate(destroyBoxParticles, boxes[boxNum].position, Quaternion.identity));
        UnityEngine.Object.Destroy(boxes[boxNum].gameObject);
        // The particle instance is removed after 1 second.
        UnityEngine.Object.Destroy(destroyPart.gameObject, 1f);
        Camera.main.audio.PlayOneShot(destroySnd);
    }

    public virtual void Main()
    {
    }
}

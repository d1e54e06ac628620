/*
 * Runs a two-deal card trick shared between two scene objects running this script, one named
 * "Cards" and one named "OK", which coordinate through static fields. The Cards instance deals
 * five random sprites in its Start, plays its animations, then shows the OK object and sets
 * selectCard. Clicking OK flips the cards back and deals five sprites not used before. Clicking
 * Cards then hides one randomly picked card and animates the remaining four.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MindReader2 : MonoBehaviour
{
    /// <summary>
    /// Found in Awake on every instance, so the OK instance can reach the Cards object's children
    /// and collider.
    /// </summary>
    private Transform cards;
    [NonSerialized]
    public static bool selectCard;
    private int rnd;
    private int i;
    public Sprite[] cardsSprites;
    public Sprite[] redCards;
    public Sprite[] blackCards;
    [NonSerialized]
    public static UnityScript.Lang.Array oldCards = new UnityScript.Lang.Array();
    [NonSerialized]
    public static UnityScript.Lang.Array rCards = new UnityScript.Lang.Array();
    [NonSerialized]
    public static UnityScript.Lang.Array bCards = new UnityScript.Lang.Array();
    private Sprite card;
    private GameObject chosenCard;

    public virtual void Awake()
    {
        // Static fields outlive the scene, so each instance resets them here before the Cards
        // instance deals in Start.
        selectCard = false;
        cards = GameObject.Find("Cards").transform;
        oldCards.Clear();
        rCards.Clear();
        bCards.Clear();
    }

    public virtual IEnumerator Start()
    {
        // Only the Cards instance deals; on the OK object, Start does nothing.
        if (name == "Cards")
        {
            oldCards.Clear();
            for (i = 0; i < 5; i++)
            {
                card = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];
                // A draw is rejected if it was already dealt, or is red once two reds are in, or
                // is black once three blacks are in. For example, after red, red, black, any red
                // draw is redrawn. Sprites in neither list have no cap.
                while (Boo.Lang.Runtime.RuntimeServices.op_Member(card, oldCards) || Boo.Lang.Runtime.RuntimeServices.op_Member(card, redCards) && rCards.length == 2 || Boo.Lang.Runtime.RuntimeServices.op_Member(card, blackCards) && bCards.length == 3)
                    card = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];
                ((SpriteRenderer)cards.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i + 1), "/Card/Front")).GetComponent(typeof(SpriteRenderer))).sprite = card;
                oldCards.Push(card);
                if (Boo.Lang.Runtime.RuntimeServices.op_Member(card, blackCards))
                    bCards.Push(card);
                if (Boo.Lang.Runtime.RuntimeServices.op_Member(card, redCards))
                    rCards.Push(card);
            }
            yield return new WaitForSeconds(4.6f);
            ((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 1);
            yield return new WaitForSeconds(2f);
            // Cards get Animate = 1 one after another, half a second apart.
            for (i = 1; i <= 5; i++)
            {
                ((Animator)transform.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i), "/Card")).GetComponent(typeof(Animator))).SetInteger("Animate", 1);
                yield return new WaitForSeconds(0.5f);
            }
            ((SpriteRenderer)GameObject.Find("OK").GetComponent(typeof(SpriteRenderer))).enabled = true;
            GameObject.Find("OK").collider2D.enabled = true;
            selectCard = true;
        }
    }

    public virtual IEnumerator OnMouseDown()
    {
        if (selectCard && name == "OK")
        {
            // Clearing the flag and the collider first means a second click cannot run this branch
            // again while the coroutine waits.
            selectCard = false;
            collider2D.enabled = false;
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = false;
            for (i = 1; i <= 5; i++)
            {
                ((Animator)cards.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i), "/Card")).GetComponent(typeof(Animator))).SetInteger("Animate", 2);
                yield return new WaitForSeconds(0.5f);
            }
            ((Animator)cards.GetComponent(typeof(Animator))).SetInteger("Animate", 2);
            yield return new WaitForSeconds(1.167f);
            // Makes the Cards object clickable so its own branch below can run.
            cards.collider.enabled = true;
            for (i = 0; i < 5; i++)
            {
                card = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];
                // This deal checks only oldCards and ignores colour. Each pick is pushed at once,
                // so the five new sprites differ from each other and from the first five.
                while (Boo.Lang.Runtime.RuntimeServices.op_Member(card, oldCards))
                    card = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];
                ((SpriteRenderer)cards.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i + 1), "/Card/Front")).GetComponent(typeof(SpriteRenderer))).sprite = card;
                oldCards.Push(card);
            }
        }
        else if (name == "Cards")
        {
            // Turned off at once so repeat clicks do not start the sequence again.
            collider.enabled = false;
            ((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 3);
            yield return new WaitForSeconds(2.8333f);
            ((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 4);
            yield return new WaitForSeconds(1.167f);
            // The integer upper bound is exclusive, giving 1 to 5 to match Card1 to Card5.
            rnd = UnityEngine.Random.Range(1, 6);
            yield return new WaitForSeconds(3f);
            chosenCard = transform.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", rnd), "/Card")).gameObject;
            ((Animator)transform.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", rnd), "/CardDisappearEff")).GetComponent(typeof(Animator))).enabled = true;
            yield return new WaitForSeconds(0.5f);
            // The disappear effect was enabled half a second earlier, so it has time to play
            // before the card is hidden.
            chosenCard.SetActive(false);
            yield return new WaitForSeconds(3f);
            for (i = 1; i <= 5; i++)
            {
                // Skips the hidden card, so only the other four are animated.
                if (transform.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i), "/Card")).gameObject != chosenCard)
                {
                    ((Animator)transform.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Card", i), "/Card")).GetComponent(typeof(Animator))).SetInteger("Animate", 1);
                    yield return new WaitForSeconds(0.5f);
                }
            }
            yield return new WaitForSeconds(4f);
            ((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 5);
            enabled = false;
        }
    }

    public virtual void Main()
    {
    }
}

/*
 * Runs a distance-guessing round loop: each test picks a separation between two characters,
 * scrolls their position labels for two seconds, then offers three numeric choices, one of them
 * the true separation. Distance_Choice reads the static answer and test_StartTime set here, and
 * calls NewTest again after each pick, so rounds repeat until something else stops them.
 * PlayingBlocker stays enabled while animations run and is cleared only once the choices are
 * shown.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Distance : MonoBehaviour
{
    /// <summary>
    /// Elapsed-time thresholds in seconds read by Distance_Choice; index 0 bounds a quick answer
    /// and index 1 a slow one.
    /// </summary>
    public float[] answerDegreesTime;
    /// <summary>
    /// Set when the choices become clickable; Distance_Choice measures answer speed from it.
    /// </summary>
    public float test_StartTime;
    private TextMesh pos1Txt;
    private TextMesh pos2Txt;
    private Transform scene;
    private int dist;
    private float pos1;
    private bool move;
    private Transform choice;
    private Transform choices;
    private Collider playingBlocker;
    private Distance_Choice distance_Choice;
    /// <summary>
    /// Loop counter shared by SetChoices and Reset.
    /// </summary>
    private int i;
    private Animator sceneCut;

    public virtual IEnumerator Start()
    {
        this.scene = GameObject.Find("Scene").transform;
        this.sceneCut = ((Animator)(GameObject.Find("SceneCut").GetComponent(typeof(Animator))));
        this.pos1Txt = ((TextMesh)(this.scene.Find("Tom/Tom_Pos").GetComponent(typeof(TextMesh))));
        this.pos2Txt = ((TextMesh)(this.scene.Find("Jerry/Jerry_Pos").GetComponent(typeof(TextMesh))));
        this.choices = GameObject.Find("Distance_Choices").transform;
        this.playingBlocker = GameObject.Find("PlayingBlocker").collider;
        this.distance_Choice = ((Distance_Choice)(this.choices.Find("Choice_1").GetComponent(typeof(Distance_Choice))));
        // Blocks input through the opening delay and first round until NewTest re-enables clicks.
        GameObject.Find("PlayingBlocker").collider.enabled = true;
        yield return new WaitForSeconds(1.6f);
        yield return StartCoroutine(this.NewTest());
        ((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).SetTimer();
    }

    public virtual IEnumerator NewTest()
    {
        yield return StartCoroutine(this.Reset());
        // Integer draw in 5..999, later rounded down.
        this.dist = Random.Range(5, 1000);
        this.pos1 = Random.Range(0, 2000);
        // Integer division rounds down to a multiple of ten, for example 537 becomes 530.
        this.dist = (this.dist / 10) * 10;
        this.sceneCut.SetInteger("Show", 0);
        yield return new WaitForSeconds(0.33f);
        ((Animator)(this.scene.GetComponent(typeof(Animator)))).SetInteger("Animate", 1);
        ((Animator)(this.scene.Find("Tom/Tom").GetComponent(typeof(Animator)))).enabled = true;
        ((Animator)(this.scene.Find("Jerry/Jerry").GetComponent(typeof(Animator)))).enabled = true;
        // While move is set, Update advances the labels; over these two seconds pos1 grows by
        // about 400.
        this.move = true;
        yield return new WaitForSeconds(2f);
        this.move = false;
        ((Animator)(this.scene.Find("Tom/Tom").GetComponent(typeof(Animator)))).enabled = false;
        ((Animator)(this.scene.Find("Jerry/Jerry").GetComponent(typeof(Animator)))).enabled = false;
        this.SetChoices();
        // Published as a static so every choice compares its own text against the same answer.
        Distance_Choice.dist = this.dist;
        ((Animator)(this.choices.GetComponent(typeof(Animator)))).SetInteger("Show", 1);
        Camera.main.audio.PlayOneShot(((GameCompleted)(GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted)))).choicesShow);
        yield return new WaitForSeconds(0.33f);
        // Clicks are allowed only after the choices' show animation has had its 0.33 s.
        this.playingBlocker.enabled = false;
        this.test_StartTime = Time.time;
    }

    public virtual void SetChoices()
    {
        string dummyStr = string.Empty;
        string ansStr = string.Empty;
        int dummy = default(int);
        ((TextMesh)(this.choices.Find("Choice_" + Random.Range(1, 4)).GetComponent(typeof(TextMesh)))).text = (this.dist + string.Empty);
        ansStr = (this.dist + string.Empty);
        for (i = 0; i < 2; i++)
        {
            this.choice = this.choices.Find("Choice_" + Random.Range(1, 4));
            // Keeps drawing slots until an empty one is found; this relies on Reset having cleared
            // every choice text to null.
            while (!(string.IsNullOrEmpty(((TextMesh)(this.choice.GetComponent(typeof(TextMesh)))).text)))
                this.choice = this.choices.Find("Choice_" + Random.Range(1, 4));
            // Decoys lie within 210 of the answer, for example 320 to 739 when the answer is 530,
            // and are kept between 1 and 999.
            dummy = Random.Range(this.dist - 210, this.dist + 210);
            dummyStr = (dummy + string.Empty);
            // A decoy is redrawn if it equals the answer or the previous text written, so no two
            // choices show the same number.
            while ((dummyStr == ansStr) || (dummy == this.dist) || (dummy >= 1000 || dummy <= 0))
            {
                dummy = Random.Range(this.dist - 210, this.dist + 210);
                dummyStr = (dummy + string.Empty);
            }
            ((TextMesh)(this.choice.GetComponent(typeof(TextMesh)))).text = dummyStr;
            ansStr = dummyStr;
        }
    }

    public virtual void Update()
    {
        if (this.move)
        {
            this.pos1 += (Time.deltaTime * 200);
            // Labels switch to kilometres at 1000, for example 1234.5 shows as "1.23 km" and 800
            // as "800 m"; the second label is pos1 plus dist.
            if (this.pos1 >= 1000)
                this.pos1Txt.text = (this.pos1 / 1000).ToString("F2") + " km";
            else
                this.pos1Txt.text = this.pos1.ToString("F0") + " m";
            if ((this.pos1 + this.dist) >= 1000)
                this.pos2Txt.text = ((this.pos1 + this.dist) / 1000).ToString("F2") + " km";
            else
                this.pos2Txt.text = (this.pos1 + this.dist).ToString("F0") + " m";
        }
    }

    public virtual IEnumerator Reset()
    {
        ((Animator)(this.choices.GetComponent(typeof(Animator)))).SetInteger("Show", 0);
        Camera.main.audio.PlayOneShot(((GameCompleted)(GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted)))).choicesHide);
        yield return new WaitForSeconds(0.33f);
        for (i = 0; i < 3; i++)
            ((TextMesh)(this.choices.Find("Choice_" + (i + 1)).GetComponent(typeof(TextMesh)))).text = (null);
        this.move = false;
        this.sceneCut.SetInteger("Show", 1);
        yield return new WaitForSeconds(0.33f);
        Camera.main.audio.PlayOneShot(((GameCompleted)(GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted)))).trainingClick);
        ((Animator)(this.scene.GetComponent(typeof(Animator)))).SetInteger("Animate", 0);
        yield return new WaitForSeconds(0.2f);
    }

    public virtual void Main()
    {
    }
}

/*
 * Runs a game in which coloured sprites spawn, grow and spin, and the player must click the
 * largest one. Only the component on the object named "LargestObject" builds the shared static
 * lists and runs the spawn and animation loops. The lists instances, scales and usedColors are
 * parallel: one index describes one live object, so every add and removal touches all three
 * together. A click compares the clicked sprite's colour with the colour at the largest scale,
 * then DestroyObject scores the result through PLevels and fades the object out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LargestObject : MonoBehaviour
{
    public float test_StartTime;
    public Transform instance;
    private int i;
    private int r;
    private RaycastHit2D hit;
    [System.NonSerialized]
    public static System.Collections.ArrayList colors;
    [System.NonSerialized]
    public static System.Collections.ArrayList usedColors;
    [System.NonSerialized]
    public static System.Collections.ArrayList scales;
    [System.NonSerialized]
    public static System.Collections.ArrayList instances;
    [System.NonSerialized]
    public static System.Collections.ArrayList rndRot;
    private PLevels pLevels;
    
    public virtual void Awake()
    {
        // Other copies of this component skip setup and share the static lists built here.
        if (name != "LargestObject") return;
        colors = new System.Collections.ArrayList();
        usedColors = new System.Collections.ArrayList();
        scales = new System.Collections.ArrayList();
        instances = new System.Collections.ArrayList();
        rndRot = new System.Collections.ArrayList();
        colors.Add(Color.black);
        colors.Add(Color.blue);
        colors.Add(Color.green);
        colors.Add(Color.yellow);
        colors.Add(Color.red);
        colors.Add(Color.cyan);
        for (int i = 0;i < colors.Count; i++)
        {
            print("i:" + i);
            ((GameObject.Find("Dock" + (i + 1)).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer)).color = (Color)colors[i];
            // Gives one spin value per colour, so six in all; AnimateObjects reads it by list
            // index.
            rndRot.Add(Random.Range(- 1.5f,1.5f));
        }
    }
    
    public virtual IEnumerator Start()
    {
        // Fetched before the name check so that every copy can report scores in DestroyObject.
        pLevels = ((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels));
        if (name != "LargestObject") yield break;
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(NewTest());
        pLevels.SetTimer();
    }
    
    public virtual IEnumerator NewTest()
    {
        StartCoroutine(AnimateObjects());
        test_StartTime = Time.time;
        while (true)
        {
            // Waits while all six colours are in use, which caps live objects at six and keeps
            // rndRot indexes in range.
            while (usedColors.Count == colors.Count)
                yield return null;
            Transform inst = (Transform)Instantiate(instance,new Vector3(Random.Range(- 5.0f,5.0f),Random.Range(0,1.5f),0),Quaternion.identity);
            float rnd;
            // A new object is kept below the current largest divided by 1.25; with the largest at
            // 0.8, the upper bound is 0.64.
            if (scales.Count != 0)
                rnd = Random.Range(0.31f,float.Parse("" + scales[getMaxIndex()]) / 1.25f);
            else
                rnd = Random.Range(0.31f,0.51f);
            // Range(0,20) yields 0 to 19, and only 0, 6, 12 and 18 pass, so one spawn in five gets
            // 0.51 to 0.71 and may beat the current largest.
            if (Random.Range(0,20) % 6 == 0)
                rnd = Random.Range(0.51f,0.71f);
            inst.localScale = Vector3.one * rnd;
            Color color = (Color)colors[Random.Range(0,colors.Count)];
            // This ends because the wait above guarantees at least one free colour.
            while (usedColors.Contains(color))
                color = (Color)colors[Random.Range(0,colors.Count)];
            usedColors.Add(color);
            scales.Add(rnd);
            instances.Add(inst.gameObject);
            ((inst.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer)).color = color;
            // The first two objects appear with no delay, the third after 0.5 to 1 s, and later
            // ones after 1.5 to 2.3 s.
            if (usedColors.Count <= 2)
            {
            }
            else if (usedColors.Count < 4)
                yield return new WaitForSeconds(Random.Range(0.5f,1));
            else
                yield return new WaitForSeconds(Random.Range(1.5f,2.3f));
        }
    }
    
    public virtual IEnumerator OnMouseDown()
    {
        Color myColor = ((GetComponent(typeof(SpriteRenderer)) as SpriteRenderer)).color;
        var maxIndex = getMaxIndex();
        var k = maxIndex;
        if (k == -1) yield break;
        // A wrong click falls back to the entry holding the clicked colour; colours are unique
        // among live objects, so it finds that object's slot.
        bool correct = myColor == (Color)usedColors[maxIndex];
        if (!correct)
            k = getIndexInUsedColors(myColor);
        if (k == -1) yield break;
        StartCoroutine(DestroyObject(instances[k] as GameObject,correct));
        Color c = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
        // Flashes the clicked sprite at half opacity for 0.05 s.
        c.a = 0.5f;
        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = c;
        yield return new WaitForSeconds(0.05f);
        Color c1 = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
        c1.a = 1;
        (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = c1;
    }
    
    public virtual int getIndexInUsedColors(Color c)
    {
        for (var i = 0;i < usedColors.Count; i++)
            if ((Color)usedColors[i] == c)
                return i;
        return -1;
    }
    
    public virtual int getMaxIndex()
    {
        if (scales.Count == 0)
            return -1;
        // Entries are floats, from spawn values and from the localScale.x written by
        // AnimateObjects.
        float max = (float)scales[0];
        int mi = 0;
        for (var i = 1;i < scales.Count; i++)
            if (float.Parse("" + scales[i]) > max)
            {
                max = (float)scales[i];
                mi = i;
            }
        return mi;
    }
    
    public virtual int getIndexByInstance(GameObject obj)
    {
        for (int i = 0; i < instances.Count; i++)
            if ((instances[i] as GameObject) == obj)
                return i;
        return -1;
    }
    
    public virtual IEnumerator DestroyObject(GameObject obj, bool correct)
    {
        var k = getIndexByInstance(obj);
        GameObject inst = instances[k] as GameObject;
        SpriteRenderer rend = inst.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        // Removing the entry before the fade frees the colour for a new spawn and stops the fading
        // object from counting as largest.
        instances.RemoveAt(k);
        scales.RemoveAt(k);
        usedColors.RemoveAt(k);
        StartCoroutine(pLevels.UpdateScore((!correct ? "Incorrect" : "Correct") + "|noWait"));
        rend.color = !correct ? Color.magenta : Color.white;
        float x = !correct ? -0.2f : 0.2f;
        // Alpha drops by 0.2 every 0.02 s while the object drifts 0.2 units right when correct and
        // left when wrong.
        while (rend.color.a > 0.2)
        {
            Color faded = rend.color;
            faded.a = rend.color.a - 0.2f;
            rend.color = faded;
            Vector3 position = inst.transform.position;
            position.x = inst.transform.position.x + x;
            inst.transform.position = position;
            yield return new WaitForSeconds(0.02f);
        }
        Destroy(inst);
    }
    
    public virtual IEnumerator AnimateObjects()
    {
        while (true)
        {
            for (var i = 0;i < instances.Count; i++)
            {
                // Uses Unity's destroyed-object check to skip entries whose objects are gone.
                if (instances[i] as GameObject)
                {
                    GameObject inst = instances[i] as GameObject;
                    inst.transform.localScale = inst.transform.localScale + Vector3.one * 0.0075f;
                    // Keeps scales in step with growth so that getMaxIndex tracks the current
                    // largest.
                    scales[i] = inst.transform.localScale.x;
                    // Spin is looked up by slot, so an object's spin changes when an earlier entry
                    // is removed.
                    inst.transform.Rotate(Vector3.forward * float.Parse("" + rndRot[i]),Space.Self);
                    // At 0.0075 per step, an object growing from 0.5 needs about 134 steps
                    // (roughly 2.7 s) to pass 1.5, and then it counts as incorrect.
                    if (inst.transform.localScale.x > 1.5)
                        StartCoroutine(DestroyObject(inst,false));
                }
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    
    public void Main()
    {
    }
}

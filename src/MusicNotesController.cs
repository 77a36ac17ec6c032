/*
 * Animates music-note sprites that start at this object's position, sway along a sine wave while
 * drifting sideways, and are recycled past set x bounds. Start builds a pool of ten SpriteRenderer
 * objects per sprite under contentTemplates. launchNotes starts two self-rescheduling launch
 * chains that keep up to twenty notes moving, and Update moves, grows and retires them. stopNotes
 * returns every moving note to the pool at once and bumps stopsCount, so chains started earlier
 * end and launchNotes can run again without old chains carrying on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicNotesController : MonoBehaviour {

    public Transform contentTemplates;
    public ParticleSystem particleSystem;
    public Sprite[] arrayBigSprites;
    public Sprite[] arrayNormalSprites;
    public Sprite[] arraySmallSprites;

    /// <summary>
    /// Only maxBigSprites is read: at most twenty notes move at once.
    /// </summary>
    int maxBigSprites = 20;
    int maxNormalSprites = 5;
    int maxSmallSprites = 10;

    List<NoteSO> arrayBigTemplates;
    List<NoteSO> arrayNormalTemplates;

    List<NoteSO> arrayBigSO;
    List<NoteSO> arrayNormalSO;
    List<NoteSO> arraySmallSO;

    bool isBlock;
    int stopsCount;

    /// <summary>
    /// Hides Component.transform with a cached lookup; launched notes are parented to it.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (cachedTransform == null)
                cachedTransform = GetComponent<Transform>();

            return cachedTransform;
        }
    }

    Transform cachedTransform;

    // Use this for initialization
    void Start()
    {
        arrayBigSO = new List<NoteSO>();
        arrayNormalSO = new List<NoteSO>();
        arraySmallSO = new List<NoteSO>();

        init();
    }

    public void init()
    {

        arrayBigTemplates = new List<NoteSO>();

        // Ten copies of every sprite, so with 3 sprites the pool holds 30 notes.
        for (int i = 0; i < 10; i++)
        {

            for (int j = 0; j < arrayBigSprites.Length; j++)
            {

                GameObject template = new GameObject("note");
                template.transform.parent = contentTemplates;
                template.transform.localPosition = new Vector3(0, 0, 0);

                var image = template.AddComponent<SpriteRenderer>();

                NoteSO so = new NoteSO();
                so.gameObject = template;
                so.transform = template.transform;
                so.sprite = image;
                so.sprite.sprite = arrayBigSprites[j];


                // Placeholder; launchBig sets the real horizontal speed.
                so.velocity = 5;


                arrayBigTemplates.Add(so);

            }
        }

    }

    void OnDisable()
    {
    }


    public void stopNotes()
    {
        stopNotes(null);
    }

    public void stopNotes(Action callback)
    {
        // Pending launch chains see this flag, or the count of stops, at their next check and end.
        isBlock = true;
        stopsCount++;

        foreach (NoteSO so in arrayBigSO)
        {

            so.active = false;
            so.transform.parent = contentTemplates;
        }

        // All moving notes return to the pool together, so the cap counts from zero on the next
        // launch.
        arrayBigTemplates.AddRange(arrayBigSO);
        arrayBigSO = new List<NoteSO>();

        if (callback != null) callback();


    }

    public void launchNotes()
    {
        isBlock = false;
        // Both chains capture the current stopsCount; a later stopNotes changes it, so these
        // chains end even after a new launchNotes clears isBlock.
        StartCoroutine(launchBig(0, stopsCount));
        StartCoroutine(launchBig(UnityEngine.Random.Range(2, 5), stopsCount));

    }

    IEnumerator launchBig(float time, int stops)
    {
        // Checked before and after the wait, because a stop can happen while the chain is waiting.
        if (isBlock || stops != stopsCount) yield break;

        yield return new WaitForSeconds(time);

        if (isBlock || stops != stopsCount) yield break;

        if (arrayBigSO.Count < maxBigSprites)
        {

            NoteSO so;

            if (arrayBigTemplates.Count > 0)
            {

                so = arrayBigTemplates[UnityEngine.Random.Range(0, arrayBigTemplates.Count)];
                arrayBigTemplates.Remove(so);

                so.transform.parent = transform;
                // World units per frame along local x.
                so.velocity = UnityEngine.Random.Range(0.03f, .06f);

                so.active = true;

                // Update subtracts velocity times direction from x, so -1 moves right and 1 moves
                // left.
                so.direction = UnityEngine.Random.value > 0.5f ? -1 : 1;
                // Start angle is 200 to 349 degrees; at 270, sin gives -1, so y starts at -1.5 + 2
                // × -1 = -3.5.
                so.angle = UnityEngine.Random.Range(200, 350);

                so.amp = 2f;
                so.centerY = -1.5f;

                arrayBigSO.Add(so);

                so.transform.localScale = new Vector3(2, 2, 1);
                // Every note starts at the local origin of this transform.
                var pos = so.transform.localPosition;
                pos.x = 0;
                pos.y = 0;
                pos.z = -0;
                so.transform.localPosition = pos;

                // Start scale 0.4 to 0.6; Update grows it toward 2.
                var scale = UnityEngine.Random.Range(0.4f,0.6f);

                so.transform.localScale = new Vector3(scale,scale,1);

            }

          


        }

        // Reschedules every 1.2 to 1.4 s until isBlock is set or stopNotes runs.
        StartCoroutine(launchBig(UnityEngine.Random.Range(1.2f,1.4f), stops));
    }



    // Update is called once per frame
    void Update()
    {

        // Local x is checked against the bottom edge's world y and its negation; with the bottom
        // at y = -5, notes retire past x -5 or 5.
        var limitY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
        var limitY_Up = -limitY;

        List<NoteSO> arrayDestroy = new List<NoteSO>();

        foreach (var notes in arrayBigSO)
        {
            var pos = notes.transform.localPosition;

            // y is recomputed from the angle, not accumulated; at 1.1 degrees per frame a full
            // sway takes about 327 frames.
            pos.y = Mathf.Sin(notes.angle * Mathf.Deg2Rad) * notes.amp + notes.centerY;

            notes.angle += 1.1f;

            pos.x -= notes.velocity * notes.direction;

            notes.transform.localPosition = pos;

            if (pos.x < limitY || pos.x > limitY_Up) arrayDestroy.Add(notes);

            var scale = notes.transform.localScale;
            scale.x += 0.015f;
            scale.y += 0.015f;

            // Grows 0.015 per frame and stops below 2, so a note starting at 0.5 grows for about
            // 100 frames.
            if(scale.x < 2) notes.transform.localScale = scale;

        }

        // Removal is deferred because changing arrayBigSO inside its foreach would throw.
        foreach (NoteSO notes in arrayDestroy)
        {

            notes.active = false;

            notes.transform.parent = contentTemplates;
            arrayBigSO.Remove(notes);
            arrayBigTemplates.Add(notes);
        }

    }
}



/// <summary>
/// Holds a pooled note's objects plus the sway state Update reads: direction, angle in degrees,
/// amplitude and centre height.
/// </summary>
public class NoteSO
{
    public SpriteRenderer sprite;
    public float velocity;
    public Transform transform;
    public GameObject gameObject;
    public bool active;

    public int direction;
    public float angle;
    public float amp;
    public float centerY;
}

/*
 * Drops big confetti sprites from just above the top of the main camera's view and recycles them
 * once they fall below the bottom. init builds a pool with one UI2DSprite object per big sprite
 * under contentTemplates, starts both particle systems and starts two self-rescheduling launch
 * chains. Each launch moves a random pooled piece under this transform at a random x and speed
 * while fewer than four are falling. Update moves the falling pieces down each frame and returns
 * those past the bottom to the pool. The falling list is created in Start, so launches rely on
 * Start having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfetiController : MonoBehaviour {
    public Transform contentTemplates;

    public ParticleSystem particleSystem;
    public ParticleSystem particleSystemTop;

    public Sprite[] arrayBigSprites;
    public Sprite[] arrayNormalSprites;
    public Sprite[] arraySmallSprites;

    /// <summary>
    /// Of the three caps, only maxBigSprites is read: at most four big pieces fall at once.
    /// </summary>
    int maxBigSprites = 4;
    int maxNormalSprites = 5;
    int maxSmallSprites = 10;

    List<ConfetiSO> arrayBigTemplates;
    List<ConfetiSO> arrayNormalTemplates;
    List<ConfetiSO> arraySmallTemplates;

    List<ConfetiSO> arrayBigSO;
    List<ConfetiSO> arrayNormalSO;
    List<ConfetiSO> arraySmallSO;

    bool isBlock;

    public bool isAutoPlay;

    /// <summary>
    /// Hides Component.transform with a cached lookup; launched pieces are parented to it.
    /// </summary>
    public Transform transform {
        get {
            if (cachedTransform == null)
                cachedTransform = GetComponent<Transform>();

            return cachedTransform;
        }
    }

    Transform cachedTransform;

    // Use this for initialization
    void Start () {
        arrayBigSO = new List<ConfetiSO>();
        arrayNormalSO = new List<ConfetiSO>();
        arraySmallSO = new List<ConfetiSO>();

        if(isAutoPlay) init();
    }

    public void init(){

        arrayBigTemplates = new List<ConfetiSO>();

        // One template per sprite, so the pool size equals arrayBigSprites.Length and no sprite
        // falls twice at once.
        for(int i = 0; i < arrayBigSprites.Length; i++){
            GameObject template = new GameObject("confeti-big");
            template.transform.parent = contentTemplates;

            UI2DSprite image = template.AddComponent<UI2DSprite>();

            ConfetiSO so = new ConfetiSO();
            so.gameObject = template;
            so.transform = template.transform;
            so.sprite = image;
            so.sprite.sprite2D = arrayBigSprites[i];
            so.sprite.MakePixelPerfect();
            // This speed is replaced in launchBig before the piece ever moves.
            so.velocity = 5;


            arrayBigTemplates.Add(so);

        }

        particleSystem.Play();
        particleSystemTop.Play();

        // Each chain reschedules itself, so two chains run side by side: one fires now and one
        // after 2 to 4 s (the int Range excludes 5).
        StartCoroutine(launchBig(0));
        StartCoroutine(launchBig(UnityEngine.Random.Range(2,5)));



    }
    IEnumerator launchBig(float time)
    {
        if(isBlock) yield break;

        yield return new WaitForSeconds(time);

        if(isBlock) yield break;

        // When the cap is reached or the pool is empty nothing launches this round, but the chain
        // still reschedules below.
        if (arrayBigSO.Count < maxBigSprites)
        {

            ConfetiSO so;

            if (arrayBigTemplates.Count > 0)
            {

                so = arrayBigTemplates[UnityEngine.Random.Range(0, arrayBigTemplates.Count)];
                arrayBigTemplates.Remove(so);

                so.transform.parent = transform;
                // World units per frame, so the fall speed depends on frame rate.
                so.velocity = UnityEngine.Random.Range(0.06f, .14f);

                so.active = true;

                arrayBigSO.Add(so);

                // Viewport y 1.1 is 10% above the top edge, so pieces enter from off-screen at a
                // random x across the width.
                so.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(0.0f, 1.0f), 1.1f, 0));

            

            }

          


        }

        // Each round starts a new coroutine 2 to 4 s later instead of looping.
        StartCoroutine(launchBig(UnityEngine.Random.Range(2, 5)));
    }



    // Update is called once per frame
    void Update () {

        // 10% below the bottom edge, mirroring the spawn height so a piece is off-screen before it
        // is recycled.
        var limitY = Camera.main.ViewportToWorldPoint(new Vector3(0, -0.1f, 0)).y;

        // Removals are collected first because changing arrayBigSO inside its foreach would throw.
        List<ConfetiSO> arrayDestroy = new List<ConfetiSO>();

        foreach (var confeti in arrayBigSO)
        {
            var pos = confeti.transform.position;
            pos.y -= confeti.velocity;
            confeti.transform.position = pos;

            if (pos.y < limitY) arrayDestroy.Add(confeti);

        }

        foreach (ConfetiSO confeti in arrayDestroy)
        {

            confeti.active = false;

            // Reparenting under contentTemplates and re-adding to the template list makes the
            // piece available to a later launch.
            confeti.transform.parent = contentTemplates;
            arrayBigSO.Remove(confeti);
            arrayBigTemplates.Add(confeti);
        }

    }

}




/// <summary>
/// Holds a pooled object's GameObject, transform, sprite and per-frame fall speed.
/// </summary>
public class ConfetiSO
{
    public UI2DSprite sprite;
    public float velocity;
    public Transform transform;
    public GameObject gameObject;
    public bool active;
}

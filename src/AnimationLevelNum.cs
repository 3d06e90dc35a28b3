/*
 * Makes a level number bob 40 units up and down forever, while a sibling "shadow" sprite widens as
 * the number sinks and narrows as it rises. On each enable it picks a random half-swing time and a
 * random starting side. It then starts a coroutine that queues a there-and-back tween pair for
 * position and a matching pair for shadow width, and restarts itself once both halves end.
 */
using UnityEngine;
using System.Collections;

public class AnimationLevelNum : MonoBehaviour
{
    private float startPosition;
    private float randomTime;
    private float upPosition;
    private float downPosition;
    private GameObject shadow;
    private float shadowWidth;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Needs a sibling named "shadow" under the same parent. Runs on every enable; OnDisable stops
    /// the loop and puts the item back, so each enable starts it afresh.
    /// </summary>
    void OnEnable()
    {
        shadow = transform.parent.FindChild("shadow").gameObject;

        randomTime = Random.Range(2f, 3f);

        upPosition = gameObject.transform.localPosition.y + 40f;
        downPosition = gameObject.transform.localPosition.y;

        // Integer Random.Range excludes the max, so rand is 0 or 1 with even odds. The float Range
        // above includes both ends, giving 2 to 3 s per half-swing.
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            // When the number starts at the top, the shadow is narrowed first to suit the raised
            // number. A 100-wide shadow becomes 60, widens back to 100 as the number sinks to its
            // rest y, then narrows again as the number returns to the top.
            shadow.GetComponent<UI2DSprite>().width = shadow.GetComponent<UI2DSprite>().width - 40;
            shadowWidth = shadow.GetComponent<UI2DSprite>().width;
            startPosition = upPosition;
            StartCoroutine(MoveIenumeratorDown());
        }
        else
        {
            shadowWidth = shadow.GetComponent<UI2DSprite>().width;
            startPosition = downPosition;
            StartCoroutine(MoveIenumeratorUp());
        }
    }

    void OnDisable()
    {
        // Back to the resting place and width, so that the next enable measures from them.
        LeanTween.cancel(gameObject);
        Move(downPosition);
        // A top start stored the narrowed width, so 40 is added back: 60 + 40 restores the 100 the
        // shadow had.
        ScaleShadow(startPosition == upPosition ? shadowWidth + 40f : shadowWidth);
    }

    IEnumerator MoveIenumeratorDown()
    {
        LeanTween.value(gameObject, Move, startPosition, startPosition - 40f, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, Move, startPosition - 40f, startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        LeanTween.value(gameObject, ScaleShadow, shadowWidth, shadowWidth + 40f, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, ScaleShadow, shadowWidth + 40f, shadowWidth, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        // Waiting for both half-swings before restarting keeps one cycle of tweens running at a
        // time.
        yield return new WaitForSeconds(randomTime * 2);
        StartCoroutine(MoveIenumeratorDown());
    }

    IEnumerator MoveIenumeratorUp()
    {
        LeanTween.value(gameObject, Move, startPosition, startPosition + 40f, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, Move, startPosition + 40f, startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        LeanTween.value(gameObject, ScaleShadow, shadowWidth, shadowWidth - 40f, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, ScaleShadow, shadowWidth - 40f, shadowWidth, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(randomTime * 2);
        StartCoroutine(MoveIenumeratorUp());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Move(float _val)
    {
        transform.localPosition = new Vector2(transform.localPosition.x, _val);
    }

    void ScaleShadow(float _val)
    {
        shadow.GetComponent<UI2DSprite>().width = (int)_val;
    }
}

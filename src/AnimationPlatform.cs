/*
 * Bobs the object up and down forever, one step (40 units) at a time. Start chooses a random
 * half-period of 5 to 7 s and a random starting direction once. A self-restarting coroutine then
 * re-queues a pair of LeanTween value tweens every full cycle.
 */
using UnityEngine;
using System.Collections;

public class AnimationPlatform : MonoBehaviour {

    private float startPosition;
    private float randomTime;
    private float upPosition;
    private float downPosition;
    private float step = 40f;

	// Use this for initialization
	void Start ()
    {
        randomTime = Random.Range(5f, 7f);

        upPosition = gameObject.transform.localPosition.y + step;
        downPosition = gameObject.transform.localPosition.y;

        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            // Both branches swing between the scene y and y + step and differ only in phase. rand
            // 0 begins at the top, jumping up by step on the first tween frame; rand 1 begins at
            // the rest position.
            startPosition = upPosition;
            StartCoroutine(MoveIenumeratorDown());
        }
        else
        {
            startPosition = downPosition;
            StartCoroutine(MoveIenumeratorUp());
        }
     }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    IEnumerator MoveIenumeratorDown()
    {
        LeanTween.value(gameObject, Move, startPosition, startPosition - step, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, Move, startPosition - step, startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        // The restart comes after 2 × randomTime, exactly the length of both queued tweens, so one
        // swing runs at a time.
        yield return new WaitForSeconds(randomTime * 2);
        StartCoroutine(MoveIenumeratorDown());
    }

    IEnumerator MoveIenumeratorUp()
    {
        LeanTween.value(gameObject, Move, startPosition, startPosition + step, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, Move, startPosition + step, startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(randomTime * 2);
        StartCoroutine(MoveIenumeratorUp());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void Move(float _val)
    {
        // Only y changes; x is kept, and z becomes 0 through the Vector2 conversion.
        transform.localPosition = new Vector2(transform.localPosition.x, _val);
    }
}

/*
 * Three seconds after each enable, starts a looping 20-unit width pulse on the attached
 * UI2DSprite. The sprite grows for one second, shrinks for one second, and the pulse restarts
 * every two seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimationPlayBTNInGame : MonoBehaviour {

    private float width;
    private float step = 20f;
    private float timeAnimation = 1f;
	// Use this for initialization

    void Start()
    {
        // Unity runs Start after the first OnEnable, but the 3 s delay means the pulse reads this
        // rest width only after it is set.
        width = GetComponent<UI2DSprite>().width;
    }

	void OnEnable ()
    {
        StartCoroutine(DelayStart());
    }

    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(StartAnimation());
    }
	
	void OnDisable ()
    {

    }

    IEnumerator StartAnimation()
    {
        LeanTween.value(gameObject, CallbackAnimation, width, width + step, timeAnimation).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, CallbackAnimation, width + step, width, timeAnimation).setEase(LeanTweenType.easeInOutSine).setDelay(timeAnimation);

        yield return new WaitForSeconds(timeAnimation * 2);
        StartCoroutine(StartAnimation());
    }

    private void CallbackAnimation(float _val)
    {
        GetComponent<UI2DSprite>().width = (int)_val;
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}

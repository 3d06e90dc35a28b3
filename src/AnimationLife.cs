/*
 * Pulses the attached sprite 20 units wider and gives a portrait a red tint whenever the static
 * EnemyDamageBaseEvent fires. Each instance is subscribed while it is enabled, and
 * EnemyDamageBaseCall raises the event for all of them at once.
 */
using UnityEngine;

public class AnimationLife : MonoBehaviour
{
    public UI2DSprite yourPersonageImage;
    private int width, height;
    public delegate void EnemyDamageBase();
    public static event EnemyDamageBase EnemyDamageBaseEvent;

    void OnEnable()
    {
        EnemyDamageBaseEvent += Animation;
    }

    void OnDisable()
    {
        EnemyDamageBaseEvent -= Animation;
    }

    // Use this for initialization
    void Start()
    {
        width = gameObject.GetComponent<UI2DSprite>().width;
        height = gameObject.GetComponent<UI2DSprite>().height;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void EnemyDamageBaseCall()
    {
        EnemyDamageBaseEvent();
    }

    void Animation()
    {
        // Hits that arrive during the 0.4 s pulse are ignored rather than stacking widths.
        if (!LeanTween.isTweening(gameObject))
        {
            LeanTween.value(gameObject, Scale, width, width + 20, 0.2f);
            LeanTween.value(gameObject, Scale, width + 20, width, 0.2f).setDelay(0.2f);

            LeanTween.value(gameObject, ImageDamageColor, 1, 0.7f, 0.2f);
            LeanTween.value(gameObject, ImageDamageColor, 0.7f, 1, 0.2f).setDelay(0.2f);

            print("animation");
        }
    }

    void ImageDamageColor(float _val)
    {
        // Green and blue drop to 0.7 and come back while red stays at 1, which gives a brief red
        // tint.
        yourPersonageImage.color = new Color(1, _val, _val, 1);
    }

    void Scale(float _val)
    {
        gameObject.GetComponent<UI2DSprite>().width = (int)_val;
    }
}

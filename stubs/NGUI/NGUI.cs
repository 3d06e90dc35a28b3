// Stand-in for NGUI (the UI kit the game's scenes use): widgets, sprites, labels, buttons, the UI camera that
// turns the mouse into OnPress/OnClick, the cursor, sprite animation, position and colour tweens, and
// NGUITools. Written from what the game's scripts call; not NGUI's code. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    /// <summary>Sizes the widget to its art; blank placeholder art keeps the size it has.</summary>
    public void MakePixelPerfect() { }
}

/// <summary>The sprite names an atlas holds (the art itself is blank).</summary>
public class UIAtlas : UnityEngine.Object
{
    public List<string> spriteNames = new List<string>();
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>The sprites a button shows, and the methods a scene wires to its click.</summary>
public class UIButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public List<Action> onClick = new List<Action>();

    void OnClick()
    {
        foreach (Action action in onClick.ToArray())
            action();
    }
}

/// <summary>Sends OnPress(true) to the topmost widget collider under the mouse when the button goes down,
/// OnPress(false) to it when the button comes up, and OnClick when it comes up over the same object.</summary>
public class UICamera : MonoBehaviour
{
    static GameObject pressed;

    public static Camera mainCamera { get; private set; }

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = Hovered();
            if (pressed != null)
                pressed.SendMessage("OnPress", true);
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject released = pressed;
            pressed = null;
            released.SendMessage("OnPress", false);
            if (Hovered() == released)
                released.SendMessage("OnClick");
        }
    }

    /// <summary>The highest widget depth wins; among equals, the one found last (drawn on top).</summary>
    static GameObject Hovered()
    {
        GameObject top = null;
        int best = int.MinValue;
        foreach (RaycastHit hit in Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition)))
        {
            UIWidget widget = hit.collider.GetComponent<UIWidget>();
            int depth = widget == null ? 0 : widget.depth;
            if (depth >= best)
            {
                best = depth;
                top = hit.collider.gameObject;
            }
        }
        return top;
    }
}

/// <summary>Keeps its object under the mouse.</summary>
public class UICursor : MonoBehaviour
{
    void Update()
    {
        Vector3 p = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }
}

/// <summary>Cycles the sprite through the atlas names that start with namePrefix, in name order.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    int index;
    float delta;
    bool playing = true;

    void Update()
    {
        if (!playing)
            return;
        delta += Time.deltaTime;
        if (delta < 1f / framesPerSecond)
            return;
        delta = 0;
        List<string> names = Frames();
        if (names.Count == 0)
            return;
        if (index >= names.Count)
        {
            index = 0;
            playing = loop;
        }
        GetComponent<UISprite>().spriteName = names[index++];
    }

    List<string> Frames()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null)
            return new List<string>();
        return sprite.atlas.spriteNames.Where(n => n.StartsWith(namePrefix)).OrderBy(n => n, StringComparer.Ordinal).ToList();
    }

    public void Play() { playing = true; }

    public void ResetToBeginning()
    {
        index = 0;
        delta = 0;
        playing = true;
        List<string> names = Frames();
        if (names.Count > 0)
            GetComponent<UISprite>().spriteName = names[index++];
    }
}

/// <summary>Runs from its start to its end over duration seconds of real time, then turns itself off.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;

    protected abstract void Sample(float f);

    void Update()
    {
        factor = duration > 0 ? Math.Min(1f, factor + Time.unscaledDeltaTime / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
            enabled = false;
    }

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(0);
    }

    public void PlayForward() { enabled = true; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.PlayForward();
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Sample(float f) { GetComponent<UIWidget>().color = Color.Lerp(from, to, f); }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab) { return Host.Clone(prefab, parent.transform); }

    public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
}

// Stand-in for the NGUI widgets the scripts use. Nothing is drawn: each component keeps the state the
// code sets (text, sprite name, colour, fill, sizes, values) so that it can be read back and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;

    /// <summary>The colour's alpha, as in NGUI; a real property because tweens set it by name.</summary>
    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>A real property because tweens set it by name.</summary>
    public float fillAmount { get; set; } = 1f;

    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UISlider : MonoBehaviour
{
    public float value { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public Vector4 baseClipRegion { get; set; }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;

    /// <summary>Parents the child under the grid (no layout is computed).</summary>
    public void AddChild(Transform trans)
    {
        trans.parent = transform;
    }
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
}

public class UITextList : MonoBehaviour
{
    public readonly List<string> lines = new List<string>();
    public float scrollValue { get; set; }

    /// <summary>Adds a line and writes all the lines into the list's label, the first one under it.</summary>
    public void Add(string text)
    {
        lines.Add(text);
        UILabel label = GetComponentsInChildren<UILabel>(true).FirstOrDefault();
        if (label != null) label.text = string.Join("\n", lines);
    }
}

public class TweenRotation : MonoBehaviour { }

public class TweenScale : MonoBehaviour { }

public class TweenAlpha : MonoBehaviour
{
    public float duration;
    public float to;

    /// <summary>Gets or adds the TweenAlpha of the object and records the fade; nothing animates.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        tween.duration = duration;
        tween.to = alpha;
        tween.enabled = true;
        return tween;
    }
}

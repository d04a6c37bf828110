// Stand-in for NGUI (Tasharen UI toolkit): widgets, labels, sprites, atlases and panels as plain values; nothing is drawn
using UnityEngine;

// Anything with an alpha that a TweenAlpha can fade: a widget or a panel.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color { get; set; } = Color.white;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Pivot pivot { get; set; } = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    // The native size of a sprite image is not known here, so the size stays as it is.
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public Color effectColor { get; set; } = Color.black;
    public int fontSize { get; set; } = 16;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
    public UIAtlas atlas { get; set; }
}

public class UIDrawCall
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
    public override float alpha { get; set; } = 1f;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // The clip rectangle (center x, y, size x, y) as set up in the scene; clipOffset follows the
    // panel's moves (SpringPanel) so that the visible area stays in place.
    public Vector4 baseClipRegion;
    internal Vector2 clipOffset;

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }
    // Bottom-left, top-left, top-right, bottom-right corners of the clip area in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
            Vector3 p = cachedTransform.position;
            return new[] { p + new Vector3(x0, y0), p + new Vector3(x0, y1), p + new Vector3(x1, y1), p + new Vector3(x1, y0) };
        }
    }
}

// Stand-in for NGUI (Tasharen UI toolkit): buttons, event listener, toggles, sliders, input, scroll views, SpringPanel
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates NGUI controls as plain state; nothing is animated, tinted or drawn.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state { get; private set; }

    // Only the normal sprite is set by the game, so every state shows it.
    public void SetState(State state, bool instant)
    {
        this.state = state;
        ApplySprite();
    }
    internal virtual void ApplySprite() { }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string normal;

    public string normalSprite
    {
        get { return normal; }
        set { normal = value; ApplySprite(); }
    }
    internal override void ApplySprite()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(normal)) sprite.spriteName = normal;
    }

    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }
}

/// <summary>
/// An empty toggle in this stub, unlike NGUI, whose UIToggle holds a checked value and change
/// callbacks.
/// </summary>
public class UIToggle : MonoBehaviour { }

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
}

public class UISlider : MonoBehaviour
{
    float current;
    /// <summary>
    /// Clamps to 0..1 as NGUI does, but no change callbacks run here, unlike NGUI's slider.
    /// </summary>
    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public class UIScrollBar : UISlider { }

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool isSelected { get; set; }
    string text = "";

    public string value
    {
        get { return text; }
        set
        {
            if (value == null) value = "";
            if (text == value) return;
            text = value;
            EventDelegate.Execute(onChange);
        }
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public UIScrollBar verticalScrollBar { get; set; }

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// Custom movement never allows either axis in this stub, unlike NGUI, where it allows an axis
    /// whose customMovement part is nonzero.
    /// </summary>
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }
}

// Moves a panel to a target spot: on the next frame (Begin), or at once (BeginNow, this game's own
// addition). The clip offset moves the other way, so the visible area stays where it is.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;
    int startFrame;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.startFrame = Time.frameCount;
        sp.enabled = true;
        return sp;
    }

    public static SpringPanel BeginNow(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = Begin(go, pos, strength);
        sp.Arrive();
        return sp;
    }

    void Update() { if (Time.frameCount > startFrame) Arrive(); }

    void Arrive()
    {
        Vector3 delta = target - transform.localPosition;
        transform.localPosition = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - delta.x, panel.clipOffset.y - delta.y);
        enabled = false;
    }
}

/*
 * Blanks a UILabel's text when enabled, reveals it at speed characters per second in Update, and
 * restores the full text when disabled.
 */
using UnityEngine;

//引导对话逐字显示, 显示完才可继续
public class SlowlyTalk : MonoBehaviour
{
    float speed = 20f;
    UILabel label;
    string text = string.Empty;
    float shown;

    void OnEnable()
    {
        label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        text = label.text ?? string.Empty;
        shown = 0;
        label.text = string.Empty;
    }

    void OnDisable()
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    void Update()
    {
        if (label == null || shown >= text.Length)
        {
            return;
        }
        shown += speed * Time.deltaTime;
        // Example: at 20 per second, shown reaches 10 after 0.5 s, so the first ten characters
        // appear.
        label.text = text.Substring(0, Mathf.Min(text.Length, (int)shown));
    }

    public bool canContinue()
    {
        return label == null || shown >= text.Length;
    }
}

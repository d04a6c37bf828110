/*
 * Scrolls a notice label one page at a time in answer to the remote's up and down actions, easing
 * the scrollbar toward a target value. Init caches the scrollbar, registers Update on the
 * MonoComponent, and binds the page actions. showlabel must then run with the label text in place,
 * to compute the page size and step. Paging stays off while onePageValue is -1, and nothing moves
 * until a page press sets willToValue.
 */
using UnityEngine;

public class NoticeCodeScroll : PanelBase
{
    private GameObject UpBtn;
    private GameObject DownBtn;
    private GameObject scrollbar;
    private GameObject scrollView;
    private UIScrollBar scro;

    private int pageIndex = 0;
    private UILabel labelNotice;
    private MonoComponent mono;

    private float willToValue = -1;
    private float suduy = 10;
    private float sudu = .01f;
    private float onePageValue = -1;

    private bool isfirstopen = true;

    public void Init()
    {
        if (transform == null)
        {
            return;
        }

        if (transform.FindChild("Scroll View"))
        {
            scrollView = transform.FindChild("Scroll View").gameObject;
        }
        if (transform.FindChild("scrollbar"))
        {
            scrollbar = transform.FindChild("scrollbar").gameObject;
        }
        if (scrollbar.transform.FindChild("Sprite_s"))
        {
            scro = scrollbar.transform.FindChild("Sprite_s").GetComponent<UIScrollBar>();
        }

        if (transform.GetComponent<MonoComponent>())
        {
            mono = transform.GetComponent<MonoComponent>();
        }

        // The isfirstopen flag keeps repeated Init calls from subscribing Update more than once.
        if (mono != null && isfirstopen)
        {
            mono.OnUpdate += Update;
            isfirstopen = false;
        }

        transform.GetComponent<ControlUITV>().upAction = upPageBtn;
        transform.GetComponent<ControlUITV>().downAction = downPageBtn;
    }

    public void showlabel(float su)
    {
        if (transform == null)
        {
            return;
        }

        suduy = su;

        if (labelNotice == null)
        {
            labelNotice = transform.FindChild("Scroll View/content01").GetComponent<UILabel>();
        }

        if (labelNotice.height <= 280)
        {
            onePageValue = -1;
        }
        else
        {
            // A page is the 270-unit visible height as a fraction of the scrollable extra. A label
            // 810 high gives 270 / 540 = 0.5; labels up to 280 high turn paging off.
            onePageValue = (280 - 10) / (float)(labelNotice.height - (280 - 10));
        }

        // Turns su into a scrollbar step per update; for example, 10 on an 810-high label moves
        // about 0.0123.
        float value = suduy / ((float)(labelNotice.height));

        sudu = value;
        pageIndex = 0;
        willToValue = -1;

        if (scro != null)
        {
            scro.value = 0;
        }
    }

    private void upPageBtn(object obj)
    {
        if (scro != null && onePageValue != -1)
        {
            // From page 0 or 1, the target goes back to the top.
            if (pageIndex <= 1)
            {
                willToValue = 0;
                pageIndex = 0;
            }
            else if (pageIndex - 1 <= 0)
            {
                willToValue = 0;
                pageIndex = 0;
            }
            else
            {
                willToValue = (pageIndex - 1) * onePageValue;
                pageIndex = pageIndex - 1;
            }
        }
    }

    private void downPageBtn(object obj)
    {
        if (scro != null && onePageValue != -1)
        {
            if (scro.value >= 1 || willToValue >= 1)
            {
                willToValue = 1;
                return;
            }
            if (willToValue >= 1)
            {
                willToValue = 1;
                return;
            }
            // When the next page would pass the end, the target clamps to 1 and pageIndex still
            // advances. With 0.4 per page, presses go to 0.4, 0.8, then 1 at page 3, and an up
            // press from there returns to 0.8.
            if ((pageIndex + 1) * onePageValue >= 1 && willToValue < 1)
            {
                willToValue = 1;
                pageIndex = pageIndex + 1;
            }
            else if ((pageIndex + 1) * onePageValue < 1)
            {
                willToValue = (pageIndex + 1) * onePageValue;
                pageIndex = pageIndex + 1;
            }
        }
    }

    /// <summary>
    /// Each update moves the scrollbar one step toward the target and snaps onto it once the gap is
    /// under one step, so it never overshoots.
    /// </summary>
    private void Update(float dite)
    {
        if (scro != null && onePageValue != -1 && willToValue != -1)
        {
            if (scro.value < willToValue)
            {
                if (willToValue - scro.value >= sudu)
                {
                    scro.value += sudu;
                }
                else
                {
                    scro.value = willToValue;
                }
            }
            else if (scro.value > willToValue)
            {
                if (scro.value - willToValue >= sudu)
                {
                    scro.value -= sudu;
                }
                else
                {
                    scro.value = willToValue;
                }
            }
        }
    }
}

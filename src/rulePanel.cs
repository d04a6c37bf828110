/*
 * Pages a rules view with the remote, either by springing the scroll view panel a set distance per
 * page or by easing a scroll bar value toward a target on each fixed update. Init caches the
 * children and hooks ControlUITV's up and down actions. setUpdate sets the step and subscribes
 * Update once. pageTo, the arrow buttons and OnClick all go through scrollViewRun, which tracks
 * scrollViewIndex and shows or hides the arrows.
 */
using System.Collections;
using UnityEngine;

public class rulePanel : PanelBase
{
    public int pageCount = -1;
    public float onePagePos = -1;   // 一页规则距离  
    public float onePageValue = -1; // 一页规则值，拖动条 0-1 如果onePageValue!=-1 就使用拖动条 
    public float sudu = -1;         // 速度
    /// <summary>
    /// Target scroll bar value; -1 means idle, so Update does nothing.
    /// </summary>
    private float willToValue = -1;
    private GameObject UpBtn    ;
    private GameObject DownBtn  ;    
    private GameObject scrollbar;
    private GameObject scrollView;
    private UIScrollBar scro ;
    private float scrollViewY;
    /// <summary>
    /// Current page, 0 being the top.
    /// </summary>
    private int scrollViewIndex;
    private MonoComponent mono ;
    /// <summary>
    /// Keeps Update from being subscribed more than once.
    /// </summary>
    private bool isfirstopen = true;

    public void SetPageValue(float pagevalue){onePageValue = pagevalue;}
    public void SetPageCount(int count , float pos){pageCount= count; onePagePos = pos;}

    /// <summary>
    /// "shangbtn", "xiabtn" and a ControlUITV are required; the scroll view, scroll bar and
    /// MonoComponent are optional.
    /// </summary>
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

        if (scrollView != null)
        {
            scrollViewY = scrollView.transform.localPosition.y;

        }

        if (scrollbar != null && scrollbar.transform.FindChild("Sprite_s"))
        {
            scro = scrollbar.transform.FindChild("Sprite_s").GetComponent<UIScrollBar>();
        }

        if (transform.GetComponent<MonoComponent>())
        {
            mono = transform.GetComponent<MonoComponent>();
        }



        UpBtn   = transform.FindChild("shangbtn").gameObject ;
        DownBtn = transform.FindChild("xiabtn").gameObject   ;

        transform.GetComponent<ControlUITV>().upAction   = upPageBtn   ;
        transform.GetComponent<ControlUITV>().downAction = downPageBtn ;

    }

    public void setUpdate(float sd)
    {
        // Step per fixed update; sd 1.5 gives 0.1, so a full 0 to 1 sweep takes 10 ticks.
        sudu = sd / 15;
        willToValue = -1;

        if(scrollbar != null && scro != null)
        {
            scro.value = 0;
        }

        if (isfirstopen && mono != null)
        {
            mono.OnFixedUpdate += Update;
            isfirstopen = false;
        }
    }

    public void pageTo(int index)
    {
        // Page 0 resets the bar immediately; this path needs scro to be set.
        if (index == 0)
        {
            willToValue = -1;
            scro.value = 0;
            scrollViewIndex = 0;
        }
        else
        {
            scrollViewRun(index);
        }
    }

    private void upPageBtn(System.Object obj)
    {
        scrollViewRun(scrollViewIndex - 1);
    }

    private void downPageBtn(System.Object obj)
    {
        scrollViewRun(scrollViewIndex + 1);
    }

    private void scrollViewRun(int index)
    {
        if (scrollView == null || scro == null)
            return;

        // Paging down with the bar already at 1, or up at 0, or to a negative page, only hides
        // that arrow and keeps the index.
        if (scrollViewIndex < index && scro.value >= 1)
        {
            DownBtn.SetActive(false);
            return;
        }
        else
        {
            if ((scrollViewIndex > index && scro.value <= 0||index <0 ))
            {
                UpBtn.SetActive(false);
                return;
            }
        }

        // Panel mode takes precedence over scroll bar mode; partPos ends up as onePagePos.
        if (onePagePos != -1)
        {
            UIPanel _panel = scrollView.GetComponent<UIPanel>();
            Vector4 _finalclip = _panel.finalClipRegion;

            float partPos = _finalclip.w * 0.9f;

            if (onePagePos != -1)
            {
                partPos = onePagePos;
            }

            // With scrollViewY 0, onePagePos 400 and index 2, the panel springs to y 800.
            Vector3 endpos = new Vector3(_panel.transform.localPosition.x, scrollViewY + partPos * index, _panel.transform.localPosition.z);

            SpringPanel.Begin(_panel.cachedGameObject, endpos, 8);
        }else if(onePageValue != -1)
        {
            scrollbar.transform.FindChild("Sprite_s").gameObject.SetActive(true);
            // Capped at 1: onePageValue 0.3 with index 4 gives 1.2, so the target becomes 1.
            if (onePageValue * index > 1)
            {
                willToValue = 1;
            }
            else
            {
                willToValue = onePageValue * index;
            }
        }
        scrollViewIndex = index;

        // When pageCount is set, the arrows are left alone. Otherwise they read scro.value before
        // Update has moved it.
        if (pageCount != -1)
        {

        }
        else
        {
            if (scro.value >= 1)
            {
                DownBtn.SetActive(false);
            }
            else
            {
                DownBtn.SetActive(true);
            }

            if (scrollViewIndex == 0)
            {
                UpBtn.SetActive(false);
            }
            else
            {
                UpBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Moves the bar toward willToValue by at most sudu per call and lands exactly on it. For
    /// example, 0.25 toward 0.3 with sudu 0.1 gives 0.3.
    /// </summary>
    void Update(float dite)
    {
        if( transform != null && transform.gameObject != null && transform.gameObject.activeSelf && scrollbar!=null && scro != null && willToValue != -1)
        {
            if(scro.value < willToValue)
            {
                if(willToValue - scro.value >= sudu)
                {
                    scro.value = scro.value + sudu;
                }else
                {
                    scro.value = willToValue;
                }
            }else if(scro.value > willToValue)
            {
                if (scro.value - willToValue >= sudu)
                {
                    scro.value = scro.value - sudu;
                }
                else
                {
                    scro.value = willToValue;
                }
            }
        }
    }

    /// <summary>
    /// After the delay, refreshes the arrows the same way scrollViewRun does; skipped when
    /// pageCount is set.
    /// </summary>
    IEnumerator WaitForTimes(float timelength)
    {
        yield return new WaitForSeconds(timelength);
        if (scro != null)
        {
            if (pageCount != -1)
            {
                yield break;
            }
            if (scro.value >= 1)
            {
                DownBtn.SetActive(false);
            }
            else
            {
                DownBtn.SetActive(true);
            }

            if (scrollViewIndex == 0)
            {
                UpBtn.SetActive(false);
            }
            else
            {
                UpBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Routes the arrow buttons by name to the same paging as the remote's up and down.
    /// </summary>
    void OnClick(GameObject obj)
    {
        if (obj.name == "shangbtn")
        {
            upPageBtn(null);
        }
        if (obj.name == "xiabtn")
        {
            downPageBtn(null);
        }    
    }
}

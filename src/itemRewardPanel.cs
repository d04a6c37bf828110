/*
 * Wraps the widgets of one reward slot: Init caches the icon, background, count label, arrow and
 * the optional name, S and SS children of a given transform. The Refresh variants then fill them.
 * Each sets the icon atlas and sprite from an nguisprite, the background from its dispritename,
 * and leaves the count text empty for zero. The variants differ in icon scale, an "x" prefix, the
 * name colour and where the count label and arrow are placed. Init must run before any Refresh or
 * Show, since every one of them uses the cached fields.
 */
using UnityEngine;

public class itemRewardPanel {
    private UISprite icon;
    private UISprite di;
    private UILabel countLabel;
    private GameObject arrow;
    private UILabel nameLabel;
    /// <summary>
    /// Root of the slot; Show toggles this GameObject, and callers also set its scale directly.
    /// </summary>
    public Transform transform;
    /// <summary>
    /// Set by every Refresh variant and never cleared in this class.
    /// </summary>
    public bool isRefreshed = false;

    /// <summary>
    /// Optional frame children; only the egg Refresh variant toggles them, and only when both
    /// exist.
    /// </summary>
    private GameObject S;
    private GameObject SS;

    public void Init(Transform trans)
    {
        transform = trans;
        arrow = trans.FindChild("arrow").gameObject;
        icon = trans.FindChild("icon").GetComponent<UISprite>();
        di = trans.FindChild("di").GetComponent<UISprite>();
        countLabel = trans.FindChild("count").GetComponent<UILabel>();
        // The name child is optional; nameLabel then stays null, and every Refresh checks for that
        // before using it.
        if(trans.FindChild("name"))
        {
            nameLabel = trans.FindChild("name").GetComponent<UILabel>();
        }
        if(trans.FindChild("S"))
            S = trans.FindChild("S").gameObject;
        if(trans.FindChild("SS"))
            SS = trans.FindChild("SS").gameObject;
    }

    public void Refresh(nguisprite ns, string itemname, int count, bool arrowShow = false)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        icon.MakePixelPerfect();
        // A zero count clears the label instead of showing "0".
        if(count == 0)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            countLabel.text = count + string.Empty;
        }
        if(nameLabel != null)
        {
            nameLabel.text = itemname;
            nameLabel.color = ns.fontColor;
        }

        arrow.SetActive(arrowShow);
    }

    public void Refresh(nguisprite ns, string itemname, int count, bool arrowShow, float scale, bool xcount)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        icon.MakePixelPerfect();
        // Scales only the icon, after MakePixelPerfect, so the scale is applied on top of the
        // sprite's native size.
        icon.transform.localScale = Vector3.one * scale;
        if(count == 0)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            // With xcount a count of 3 shows as "x3", without it as "3".
            countLabel.text = (xcount ? "x" :string.Empty) + count + string.Empty;
        }
        if(nameLabel != null)
        {
            nameLabel.text = itemname;
            nameLabel.color = ns.fontColor;
        }
        
        arrow.SetActive(arrowShow);
    }

    public void RefreshWithLabelColor(nguisprite ns, string itemname, int count, bool arrowShow, float scale, bool xcount, Color color)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        icon.MakePixelPerfect();
        icon.transform.localScale = Vector3.one * scale;
        if(count == 0)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            countLabel.text = (xcount ? "x" :string.Empty) + count + string.Empty;
        }
        if(nameLabel != null)
        {
            nameLabel.text = itemname;
            // Color.clear means keep the label's current colour; any other colour replaces it.
            if(color != Color.clear)
            {
                nameLabel.color = color; 
            }
        }
        
        arrow.SetActive(arrowShow);
    }

    public void RefreshByOnlineReward(nguisprite ns, string itemname, int count, bool arrowShow, float scale)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        icon.MakePixelPerfect();
        icon.transform.localScale = Vector3.one * scale;
        if (count == 0)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            countLabel.text = count + string.Empty;
        }
        if (nameLabel != null)
        {
            nameLabel.text = itemname;
            nameLabel.color = ns.fontColor;
        }

        // The arrow flag also moves the count label: centred below the slot when the arrow shows,
        // right-aligned at the corner otherwise.
        if(arrowShow)
        {
            countLabel.pivot = UIWidget.Pivot.Center;
            countLabel.transform.localPosition = new Vector3(50.2f, -72.3f);
        }
        else
        {
           
            countLabel.pivot = UIWidget.Pivot.Right;
            countLabel.transform.localPosition = new Vector3(42.4f, -35f);

        }
        
        arrow.SetActive(arrowShow);
    }

    public void RefreshByNoticeReward(nguisprite ns, string itemname, int count, bool arrowShow)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        icon.MakePixelPerfect();
        if(count == 0)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            countLabel.text = count + string.Empty;
        }
        if(nameLabel != null)
        {
            nameLabel.text = itemname;
            nameLabel.color = ns.fontColor;
        }
        // The name label goes to (0, -65) in both branches; only the count label's pivot and
        // position differ.
        if(arrowShow)
        {
            countLabel.pivot = UIWidget.Pivot.Center;
            countLabel.transform.localPosition = new Vector3(10.75f, -93f);
            if(nameLabel != null)
            {
                nameLabel.transform.localPosition = new Vector3(0f, -65f);
            }
            
        }
        else
        {
            
            countLabel.pivot = UIWidget.Pivot.Right;
            countLabel.transform.localPosition = new Vector3(42.4f, -35f);
            if(nameLabel != null)
            {
                nameLabel.transform.localPosition = new Vector3(0f, -65f);
            }
        }

        arrow.SetActive(arrowShow);
    }

    /// <summary>
    /// Takes the count as preformatted text. The count label and arrow positions are reset on every
    /// call before the quality check, so a reused slot doesn't keep the raised positions from an
    /// earlier call.
    /// </summary>
    public void Refresh(nguisprite ns, string itemcount, bool arrowShow, float scale, int eggquality, rewardInfo ri)
    {
        isRefreshed = true;
        Show(true);
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        di.spriteName = ns.dispritename;
        countLabel.color = ns.fontColor;
        icon.MakePixelPerfect();
        icon.transform.localScale = Vector3.one * scale;
        
        countLabel.text = itemcount;
        
        arrow.SetActive(arrowShow);
        
        countLabel.transform.localPosition = new Vector3(-2.4f, -63.6f);
        arrow.transform.localPosition = new Vector3(20.4f, -60f);
        // Unity's bool conversion of GameObject is false for a missing child, so slots without
        // either frame skip this block.
        if(S && SS)
        {
            // Egg quality 3 always shows the SS frame with white, raised text. Quality 2 does so
            // only for a cat reward whose cat has at least SUPER quality, looked up by targetid.
            // Every other case shows the S frame.
            if(eggquality == 3)
            {
            
                countLabel.color = Color.white;

                countLabel.transform.localPosition = new Vector3(-2.4f, -56.33f);
                arrow.transform.localPosition = new Vector3(20.4f, -52.8f);
                S.SetActive(false);
                SS.SetActive(true);

                
            }
            else if(eggquality == 2)
            {
                bool b = false;

                if(ri.type == RewardType.CAT && DataManager.GetInstance().GetCat(ri.targetid).quality >= CatQuality.SUPER)
                {
                    b = true;
                }



                if(b)
                {
                    countLabel.color = Color.white;
                                    
                    countLabel.transform.localPosition = new Vector3(-2.4f, -56.33f);
                    arrow.transform.localPosition = new Vector3(20.4f, -52.8f);
                    S.SetActive(false);
                    SS.SetActive(true);
                        
                }
                else
                {
                    S.SetActive(true);
                    SS.SetActive(false);
                }
            }
            else
            {
                S.SetActive(true);
                SS.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Toggles the whole slot, not just its widgets.
    /// </summary>
    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}

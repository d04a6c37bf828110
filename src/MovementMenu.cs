/*
 * Slides a menu with a TweenPosition between a lowered spot at y = -180 and a raised spot at
 * finalpos. Any key or stick input raises it. It lowers after 3.5 idle seconds, or on Escape or
 * gamepad button 1. Input and timers act only while UIControl reports this menu's parent
 * ControlUITV as the shown one. The Spine cat plays one animation while raised; once lowered,
 * finished switches it to sleep and pops up a talk bubble. Other code calls Up, Down and
 * refreshtime to drive the slide or delay it.
 */
using UnityEngine;
using Spine.Unity;

public class MovementMenu : MonoBehaviour
{
    public float finalpos;

    private float timecounting;
    private float timecounting2;
    private TweenPosition tweenpos;
    private TweenScale tweenscale;
    public bool up;
    private SkeletonAnimation cat;
    private GameObject talk;
    private GameObject sleep;
    ControlUITV control;

    void Awake()
    {
        control = transform.parent.parent.GetComponent<ControlUITV>();
        tweenpos = GetComponent<TweenPosition>();
        talk = transform.FindChild("talk").gameObject;
        cat = transform.FindChild("cat").GetComponent<SkeletonAnimation>();
        talk.SetActive(true);
        tweenscale = talk.GetComponent<TweenScale>();
        sleep = cat.transform.FindChild("sleep").gameObject;
    }

    void Start()
    {
    }

    void Update()
    {
        // Uses time accumulated on earlier frames, so the menu lowers on the first frame after 3.5
        // idle seconds.
        if ((timecounting >= 3.5f) && up)
        {
            Down();
            timecounting = 0;
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            if (up && UIControl.NowShowControlUITV == control)
            {
                Down();
                timecounting = 0;
            }
            // Returns so the same press cannot fall through and raise the menu again on this
            // frame.
            return;
        }

        if (Input.GetKey(KeyCode.Joystick1Button1))
        {
            return;
        }

        bool needPosition = false;
        
        // A stick or pad axis past half deflection counts as input, like a key.
        if (Mathf.Abs(Input.GetAxis("Axis 5")) >= 0.5f || Mathf.Abs(Input.GetAxis("Axis 2")) >= 0.5f || Mathf.Abs(Input.GetAxis("Axis 6")) >= 0.5f || Mathf.Abs(Input.GetAxis("Axis 1")) >= 0.5f)
            needPosition = true;
        
        if (needPosition || Input.anyKey)
        {
            if (UIControl.NowShowControlUITV == control && !Input.GetKey(KeyCode.Escape) && !Input.GetKey(KeyCode.Joystick1Button1))
            {
                Up(false, false);
                timecounting = 0;
            }
        }
        // Idle time grows only while this menu has control and GameManager.isGuding is false;
        // otherwise it restarts at 0. A second timer refreshes the outside panel's send and PK
        // state every 4 seconds.
        if (UIControl.NowShowControlUITV == control && !GameManager.isGuding)
        {
            timecounting += Time.deltaTime;
            timecounting2 += Time.deltaTime;
            if (timecounting2 > 4)
            {
                OutSideOperationPanel.GetInstance().refreshSend();
                OutSideOperationPanel.GetInstance().refreshPK();
                timecounting2 = 0;
            }
        }
        else
        {
            timecounting = 0;
        }
    }

    public void Down()
    {
        up = false;
        tweenpos.from = transform.localPosition;
        tweenpos.to = new Vector3(0, -180);
        tweenpos.ResetToBeginning();
        tweenpos.PlayForward();
        OutSideOperationPanel.GetInstance().BtnShow(false);
        HouseOperationPanel.GetInstance().BtnShow(false);
        OutSideOperationPanel.GetInstance().refreshFirstMoney();
    }

    /// <summary>
    /// When force is true, the menu snaps to finalpos without a tween, even if it is already up.
    /// Otherwise it tweens only when down, or when reset forces a start from -180.
    /// </summary>
    public void Up(bool reset = false, bool force = false)
    {
        OutSideOperationPanel.GetInstance().BtnShow(true);
        HouseOperationPanel.GetInstance().BtnShow(true);

        if (force)
        {
            if (cat != null)
            {
                cat.state.SetAnimation(0, "action1204", true);
                talk.SetActive(false);
                sleep.SetActive(false);
                up = true;
                timecounting = 0;
                tweenpos.enabled = false;
                transform.localPosition = new Vector3(0, finalpos);
                OutSideOperationPanel.GetInstance().refreshFirstMoney();
            }
            return;
        }

        if ((!up) || reset)
        {
            if (cat != null)
            {
                cat.state.SetAnimation(0, "action1204", true);
                talk.SetActive(false);
                sleep.SetActive(false);
                up = true;
                if (reset)
                {
                    transform.localPosition = new Vector3(0, -180);
                    tweenpos.from = new Vector3(0, -180);
                }
                else
                {
                    tweenpos.from = transform.localPosition;
                }
                tweenpos.to = new Vector3(0, finalpos);
                tweenpos.ResetToBeginning();
                tweenpos.PlayForward();
                timecounting = 0;
                OutSideOperationPanel.GetInstance().refreshFirstMoney();
            }
        }
    }

    /// <summary>
    /// Does nothing while up. Once lowered, it plays the sleep animation and, only when this menu
    /// has control, grows the talk bubble from scale 0 to 1.
    /// </summary>
    public void finished()
    {
        if (up)
        {
            return;
        }

        sleep.SetActive(true);
        cat.state.SetAnimation(0, "action2401", true);
        if (UIControl.NowShowControlUITV == control)
        {
            talk.SetActive(true);
            tweenscale.from = Vector3.zero;
            tweenscale.to = Vector3.one;
            tweenscale.ResetToBeginning();
            tweenscale.PlayForward();
        }
    }
    public void refreshtime()
    {
        timecounting = 0;
    }

    /// <summary>
    /// True when the menu sits within 2 units of its raised position.
    /// </summary>
    public bool canDO()
    {
        return Mathf.Abs(transform.localPosition.y - finalpos) < 2;
    }
    /// <summary>
    /// True only when lowered and within 20 units of -176, that is, y between -196 and -156.
    /// </summary>
    public bool canEscape()
    {
        return Mathf.Abs(transform.localPosition.y - (float)(-176)) < 20 && !up;
    }
}

/*
 * Drives keyboard, remote and joystick focus over a grid of TVBtn buttons on one panel, and hands
 * focus on to neighbouring panels at its edges. The flat buttons array is laid out row by row into
 * the buttons2v grid by refresh, which OnEnable and the table-building methods call. Apart from
 * the updata callback, Update acts only while this panel is UIControl.NowShowControlUITV. Each key
 * first goes through onClickDoOther, which can swallow it for any-key buttons, mapped click
 * targets, an outside key handler or direction actions; otherwise a Judge method moves nowX/nowY
 * and Update highlights the new nowBtn. When a Judge method stops at an edge that has a neighbour
 * panel, it stores that panel in WillGoToControlUITV and Update switches to it through a short
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using GSDKUnityLib;
using System;

public class ControlUITV : MonoBehaviour {
	/// <summary>
	/// Escape sends OnClick to this object when no handler takes Back, its TVBtn is never restored
	/// as focus on reopen, and any-key buttons only react while it is active.
	/// </summary>
	public GameObject backBtn;
	public ControlUITV fromUI;
	public ControlUITV BackToPanel;

	public ControlUITV DefaultUITV;
	private ControlUITV LastSelcetUITV;

	/// <summary>
	/// 是否保持comboKey判断
	/// </summary>
	public bool comboKey = true;
	/// <summary>
	/// 当该界面，再次open时，是否选中原来停留的按钮，true：是
	/// </summary>
	public bool isGetOldBut = true;

	/// <summary>
	/// Minimum real-time gap in seconds, measured from timeCounting, before a held stick moves
	/// focus again; arrow-key presses are not gated by it.
	/// </summary>
	private float TimeTrigger = 0.4f;
	/// <summary>
	/// Buttons in row-major order: slot Y * XCount + X becomes buttons2v[Y, X] in refresh, and null
	/// slots leave holes that the Judge methods skip.
	/// </summary>
	public TVBtn[] buttons;
	public int XCount;
	public int YCount;

	/// <summary>
	/// Grid indexed [row, column] and rebuilt by refresh; GetBtnBayXY, GetBestXBtn, GetBestYBtn and
	/// CloseAllChoosePanel expect it to exist, so refresh must have run first.
	/// </summary>
	private TVBtn[,] buttons2v;

	/// <summary>
	/// 是否是不规则的形状，true:是
	/// </summary>
	public bool IrregularArray;
	/// <summary>
	/// Neighbour panels that take focus when a Judge method finds no button further in that
	/// direction; the switch itself happens in Update via WaitForTimesChangeUiInPanel.
	/// </summary>
	public ControlUITV upControl;
	public ControlUITV downControl;
	public ControlUITV leftControl;
	public ControlUITV rightControl;

	/// <summary>
	/// Direction and back callbacks run by onClickDoOther with this panel as argument; a non-null
	/// callback swallows its key, so no grid move happens for it.
	/// </summary>
	public System.Action<object> upAction;
	public System.Action<object> downAction;
	public System.Action<object> leftAction;
	public System.Action<object> rightAction;
	public System.Action<object> backAction;
	/// <summary>
	/// Called on every Update while UIControl.CanResponseKeyControlUITV is true, even when another
	/// panel is the shown one.
	/// </summary>
	public System.Action updata;

	public bool leftrightequalupdown;

	//当前选中按钮（保存坐标）
	private int nowX;
	/// <summary>
	/// Zero-based column (nowX) and row (nowY) of the focused slot in buttons2v; the Judge methods
	/// change these and Update then copies that slot into nowBtn.
	/// </summary>
	private int nowY;

	//保证保存坐标的同时，保存button
	public TVBtn nowBtn;
	/// <summary>
	/// Zero-based start column and row, used whenever OnEnable or a table-building method resets
	/// the focus.
	/// </summary>
	public int XInit;
	public int YInit;

	/// <summary>
	/// Panel-wide Enter redirect: when the focused button has no redirect of its own, Enter sends
	/// OnClick to this object if it is active in the hierarchy.
	/// </summary>
	public GameObject OnClickToOtherBtn;
	public ControlUITV WhereToMeControlUITV;
	/// <summary>
	/// Neighbour panel picked by a Judge method at an edge; Update sees it in the same frame,
	/// clears it and starts the delayed switch.
	/// </summary>
	private ControlUITV WillGoToControlUITV;

	private KeyCode currentKey;
	/// <summary>
	/// Real time of the last focus move or swallowed key; onClickDoOther ignores keys within 0.2 s
	/// of it and the stick waits TimeTrigger after it.
	/// </summary>
	private float timeCounting;
	/// <summary>
	/// True while a table-building method rebuilds the grid; Update skips navigation and Enter
	/// while it is set.
	/// </summary>
	private bool StopReceivingTouch;
	/// <summary>
	/// Button to focus on the next refresh; refresh reads its IndexX/IndexY if its object is active
	/// and then clears it.
	/// </summary>
	private TVBtn InitChooseBtn;

	/// <summary>
	/// Enables wrap-around for buttons marked isScrollViewBTN: Left to the end of the previous row,
	/// Right to the next row or back to [0,0], Up to the last row and Down to the first row.
	/// </summary>
	public bool ScrollViewEndBack = false;
	/// <summary>
	/// Passed to every button through SetMyControlUITV each time refresh runs.
	/// </summary>
	public float ScrollViewIntX = 0;
	public float ScrollViewIntY = 0;

	/// <summary>
	/// ScrollView预制体：上
	/// </summary>
	public GameObject ScrollViewUp;
	/// <summary>
	/// ScrollView预制体：下
	/// </summary>
	public GameObject ScrollViewDown;
	/// <summary>
	/// ScrollView预制体：左
	/// </summary>
	public GameObject ScrollViewLeft;
	/// <summary>
	/// ScrollView预制体：右
	/// </summary>
	public GameObject ScrollViewRight;

    /// <summary>
    /// 在OnEnable事件中取消默认选中按钮，以真实状态显示
    /// </summary>
    private bool OnEnableSelectInit = false;

    #region UI点击区域设置

    /// <summary>
    /// 是否允许点击方向键等于点击UI
    /// </summary>
    private bool isClickBtnUI = false;

    //设置
    private TVBtn ClickBtnUp;
    private TVBtn ClickBtnDown;
    private TVBtn ClickBtnLeft;
    private TVBtn ClickBtnRight;
    private TVBtn ClickBtnEnter;
    private TVBtn ClickBtnBack;
	#endregion

	/// <summary>
	/// When true, a Judge method only follows the focused button's Appoint index and makes no scan,
	/// wrap or neighbour-panel move.
	/// </summary>
	private bool onlyDoAppointMove;

	/// <summary>
	/// When true, and neither an any-key button nor click-button mode applies, every key is
	/// forwarded to OutKeyFunction and swallowed.
	/// </summary>
	private bool isOutKeyUI = false;
	private Action<enterKey> OutKeyFunction = null;

	public static int lastStat;

	public static string last = string.Empty;

	/// <summary>
	/// 该界面启动后，在该时长内，不可操作
	/// </summary>
	private float OnOpenClickTime;

	void Start () {
		
	}

	void OnGUI(){}

	/// <summary>
	/// 设置最后选中的ControlUITV
	/// </summary>
	/// <param name="ui"></param>
	public void SetLastSelcetUITV( ControlUITV ui ) {
		// A null argument is ignored, so the last stored panel stays.
		if ( ui != null ) {
			this.LastSelcetUITV = ui;
		}
	}

	/// <summary>
	/// 得到最后选中的ControlUITV
	/// </summary>
	/// <returns></returns>
	public ControlUITV GetLastSelcetUITV() {
		return this.LastSelcetUITV;
	}

	/// <summary>
	/// Real time when setOnOpenClickTime was called; Update ignores all input until OnOpenClickTime
	/// seconds have passed since then.
	/// </summary>
	private float onOpenSinceStartup;

	/// <summary>
	/// Restores the focus coordinates when the panel is enabled. The old nowX/nowY are kept only if
	/// isGetOldBut is true and the remembered button exists, is active and is not the back button;
	/// otherwise they return to XInit/YInit. A pending SetInitChooseBtn() request forces
	/// XInit/YInit once and is cleared. timeCounting is reset first, so onClickDoOther ignores keys
	/// for 0.2 s after opening.
	/// </summary>
	public void OnEnable()
	{
		//把时间归0
		timeCounting = Time.realtimeSinceStartup;
		//为了解决问题：问题是GUI界面的默认按键选择问题
		//如果说默认选择按钮还没有设置，或者是处理的返回按钮的时候
		//因为nowBtn已经被置空了
		//所以下次进入，要么当前按钮直接置0，要么就放弃remember，直接置0
		if(this.nowBtn == null)
		{
			this.nowX = this.XInit;
			this.nowY = this.YInit;
		}
		else if(this.backBtn != null && this.nowBtn == this.backBtn.GetComponent<TVBtn>())
		{
			this.nowX = this.XInit;
			this.nowY = this.YInit;
		}
		else if(!this.isGetOldBut)
		{
			this.nowX = this.XInit;
			this.nowY = this.YInit;
		}
		else if(this.isGetOldBut)
		{
			if (this.nowBtn == null || !this.nowBtn.gameObject.activeSelf)
			{
				this.nowX = this.XInit;
				this.nowY = this.YInit;
			}
		}

        if (OnEnableSelectInit)
        {
            nowX = XInit;
            nowY = YInit;
            OnEnableSelectInit = false;
        }
        
		refresh();
	}
	/// <summary>
	/// 刷新
	/// </summary>
	public void refresh()
	{
		// Rebuilds buttons2v from buttons and re-places the focus; a zero size leaves the old grid
		// untouched. Every button is un-chosen and given its column, its row, a running count that
		// starts at 1 for the first non-null slot, and this panel. Example with XCount 3 and 5
		// buttons: buttons[4] goes to [1,1] and [1,2] stays null. The focus becomes the slot at
		// nowY/nowX if it lies inside the grid, which may be a hole, and is highlighted only when
		// this panel is the shown one.
		if (YCount < 1 || XCount < 1) return;
		if (this.nowBtn)
		{
			this.nowBtn.Choose(false);
		}
		this.buttons2v = null;
		this.buttons2v = new TVBtn[this.YCount, this.XCount];
		int index = 0;
		for (int Y = 0; Y < this.YCount; Y++)
		{
			for (int  X= 0; X < this.XCount; X++)
			{
				if (((Y * this.XCount) + X) >= buttons.Length) continue;

				this.buttons2v[Y, X] = this.buttons[(Y * this.XCount) + X];
				if (this.buttons2v[Y, X])
				{
					index++;
					this.buttons2v[Y, X].Choose(false);
					
					this.buttons2v[Y, X].SetBtnIndex(X, Y, index);

					this.buttons2v[Y, X].SetMyControlUITV(this , ScrollViewIntX , ScrollViewIntY);

				}
			}
		}

		//一些特性控制
		//是否有指定切换值
		if (this.InitChooseBtn != null)
		{
			for (int i = 0; i < this.buttons.Length; i++)
			{
				if (this.buttons[i] != null && this.buttons[i] == this.InitChooseBtn
					&& buttons[i].transform.gameObject.activeSelf)
				{
					nowX = this.buttons[i].IndexX;
					nowY = this.buttons[i].IndexY;
					break;
				}
			}
			// The request is dropped even when its button was inactive, in which case nowX/nowY
			// stay as they were.
			this.InitChooseBtn = null;
		}

		if (nowY < this.buttons2v.GetLength(0) && nowX < this.buttons2v.GetLength(1))
		{
			//刷新button后，将nowbutton选中
			this.nowBtn = this.buttons2v[nowY, nowX];
		}

		if (nowBtn && UIControl.NowShowControlUITV != null 
			&& UIControl.NowShowControlUITV == this)
		{
			this.nowBtn.Choose(true);
		}
	}

	/// <summary>
	/// 刷新方法2：根据传递进来的按钮列表重新设置按钮表
	/// </summary>
	public void refreshButtonsTable(TVBtn[] btns, int btnSize, int XC, int YC = 0, int IX = 0, int IY = 0)
	{
		// Replaces the button list and derives the grid with XC columns and the rows rounded up;
		// btnSize up to XC gives one row of btnSize columns. Example: btnSize 7, XC 3 gives XCount
		// 3 and YCount 7 / 3 = 2 plus 1 for the remainder, so 3. If the start cell (IX, IY) lies
		// outside, the loops walk rows from IY down and columns from IX down and take the first
		// cell inside the grid; with IX 5, IY 0 that is column 2, row 0. If no cell fits, focus
		// goes to 0,0 while XInit/YInit keep their old values.
		StopReceivingTouch = true;
		
		this.buttons = btns;

		if (btnSize <= XC)
		{
			this.XCount = btnSize;
			this.YCount = 1;
		}
		else
		{
			this.XCount = XC;
			this.YCount = btnSize / XC;
			if (btnSize % XC > 0) this.YCount++;
		}

		if (IX < XCount && IY < YCount)
		{
			this.XInit = IX;
			this.YInit = IY;

			nowX = this.XInit;
			nowY = this.YInit;
		}
		else
		{
			bool isSuccess = false;
			for (int y = IY; y >= 0; y--)
			{
				for (int x = IX; x >= 0; x--)
				{
					if (x < XCount && y < YCount)
					{
						isSuccess = true;
						this.XInit = x;
						this.YInit = y;
						nowX = x;
						nowY = y;
						break;
					}
				}
				if (isSuccess) break;
			}
			if (!isSuccess)
			{
				nowX = 0;
				nowY = 0;
			}
		}
		refresh();
		StopReceivingTouch = false;
	}

	/// <summary>
	/// 刷新方法3，前提是ScrollView排列方式为每一列均排序
	/// </summary>
	/// <param name="btns">按钮列表 - 横向顺序</param>
	/// <param name="btnSize">按钮数量</param>
	/// <param name="YC">ScrollView行数</param>
	/// <param name="IX">初始X</param>
	/// <param name="IY">初始Y</param>
	public void refreshScrollViewButtonsTable(TVBtn[] btns, int btnSize, int YC, int IX, int IY)
	{
		// Builds the grid for a scroll view whose input list runs column by column, YC rows high,
		// and reorders it into row-major buttons. Example: btnSize 6, YC 3 gives YCount 3 and
		// XCount 2; input i = 4 (1-based) has quotient 1 and remainder 1, so column 2, row 1 and
		// slot (1 - 1) * 2 + 2 - 1 = 1, while i = 6 has remainder 0, so row YC = 3, column 2 and
		// slot 5. Fewer buttons than YC give a single column. IX and IY are taken as given,
		// without range checks.
		if (btnSize < 1) return;
		StopReceivingTouch = true;

		if (btnSize <= YC)
		{
			XCount = 1;
			YCount = btnSize;
		}
		else
		{
			YCount = YC;
			XCount = btnSize / YC;
			if (btnSize % YC > 0) this.XCount++;
		}
		TVBtn[] b = new TVBtn[btnSize];

		for (int i = 1; i <= btnSize; i++)
		{
			int above = i / YC;
			int zhengchu = i % YC;
			int xRoundPlus = above + (zhengchu > 0 ? 1 : 0);
			int yTemp;
			if (zhengchu > 0) yTemp = zhengchu;
			else yTemp = YC;

			//索引
			int btnIndex = (yTemp - 1) * XCount + xRoundPlus - 1;

			b[btnIndex] = btns[i - 1];
		}

		this.buttons = b;
		this.XInit = IX;
		this.YInit = IY;

		nowX = this.XInit;
		nowY = this.YInit;

		refresh();
		StopReceivingTouch = false;
	}

	/// <summary>
	/// With isClickBtn true, onClickDoOther sends OnClick to the button mapped to each key if its
	/// object is active in the hierarchy, and swallows every key even when no button is mapped to
	/// it.
	/// </summary>
	public void refreshSetClickBtn(bool isClickBtn, TVBtn up, TVBtn down,
		TVBtn left, TVBtn right, TVBtn enter, TVBtn back)
	{
		this.isClickBtnUI = isClickBtn;
		this.ClickBtnUp = up;
		this.ClickBtnDown = down;
		this.ClickBtnLeft = left;
		this.ClickBtnRight = right;
		this.ClickBtnEnter = enter;
		this.ClickBtnBack = back;
	}
	/// <summary>
	/// 刷新设置是否只执行自定义的Left Right UP Down按键操作，true：是，false：否
	/// </summary>
	/// <param name="only"></param>
	public void refreshOnlyDoAppointMove(bool only)
	{
		this.onlyDoAppointMove = only;
	}

	/// <summary>
	/// Turning the mode off also drops the callback, so the stored Action only exists while the
	/// mode is on.
	/// </summary>
	public void SetOutKeyUI(bool isOut, Action<enterKey> outback)
	{
		this.isOutKeyUI = isOut;
		if (isOut) this.OutKeyFunction = outback;
		else this.OutKeyFunction = null;
	}


	private void onOutKeyUI(enterKey key)
	{
		if (this.OutKeyFunction != null) this.OutKeyFunction(key);
	}
	/// <summary>
	/// Returns true only when a target for the key exists and is active in the hierarchy; the
	/// message is sent with default options, so the target object needs an OnClick receiver.
	/// </summary>
	private bool onClickBtnUI(enterKey key)
	{
		bool re = false;
		switch (key)
		{
		case enterKey.Up:
			if (this.ClickBtnUp != null && this.ClickBtnUp.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnUp.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		case enterKey.Down:
			if (this.ClickBtnDown != null && this.ClickBtnDown.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnDown.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		case enterKey.Left:
			if (this.ClickBtnLeft != null && this.ClickBtnLeft.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnLeft.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		case enterKey.Right:
			if (this.ClickBtnRight != null && this.ClickBtnRight.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnRight.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		case enterKey.Enter:
			if (this.ClickBtnEnter != null && this.ClickBtnEnter.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnEnter.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		case enterKey.Back:
			if (this.ClickBtnBack != null && this.ClickBtnBack.transform.gameObject.activeInHierarchy)
			{
				this.ClickBtnBack.transform.gameObject.SendMessage("OnClick");
				re = true;
			}
			break;
		default:
			break;
		}
		return re;
	}
	/// <summary>
	/// 判断是否需要处理按键为任意键操作
	/// </summary>
	private void onClickAnyKeyBtn()
	{
		// Any-key buttons react to every key, but only while backBtn exists and is active.
		if(this.nowBtn && this.nowBtn.IsAnyKey && backBtn && backBtn.activeSelf)
		{
			this.nowBtn.SendMessage("OnClick");
		}
	}
	/// <summary>
	/// 判断是否需要点击按键触发
	/// </summary>
	/// <returns><c>true</c>, if click do other was onned, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	private bool onClickDoOther(enterKey key)
	{
		// Stick, Enter and Back go through this overload, so the arrow-only move sound at the top
		// of the main overload is skipped for them.
		return onClickDoOther(key, string.Empty);
	}
	
	/// <summary>
	/// Decides whether a key is swallowed before any grid move; true makes Update stop for this
	/// frame. Within 0.2 s of timeCounting nothing is swallowed and false lets the caller go on
	/// with its own handling. Precedence: any-key button, click-button mode, outside key mode, then
	/// the direction actions and backAction. Enter can only be swallowed by the first three. A
	/// swallowed key restarts timeCounting.
	/// </summary>
	private bool onClickDoOther(enterKey key, string keyType)
	{
		if (Time.realtimeSinceStartup - timeCounting < 0.2f)
		{
			return false;
		}
		if (keyType == "KeyDown" 
			&& (key == enterKey.Left || key == enterKey.Right || key == enterKey.Up || key == enterKey.Down) )
		{
			SoundManager.GetInstance().PlaySound("onMove");
		}

		bool re = false;
		
		//点击任意键处理
		if (this.nowBtn && this.nowBtn.IsAnyKey && backBtn && backBtn.activeSelf)
		{
			SoundManager.GetInstance().PlaySound("onMove");
			onClickAnyKeyBtn();
			re = true;
		}

		//点击UI控件执行处理
		bool isClick = false;
		// In this mode re is set whatever onClickBtnUI returns, so no key reaches the grid; Back
		// with no active back target falls back to backAction.
		if (!re && this.isClickBtnUI)
		{
			isClick = onClickBtnUI(key);
			re = true;
			//点击键为返回键,执行返回键对应操作
			if (!isClick && key == enterKey.Back)
			{
				if (this.backAction != null) this.backAction(this);
			}
		}

		// Arrows only sound on a key press, so stick input stays silent here, while Enter and Back
		// always sound.
		if (!re && this.isOutKeyUI)
		{
			//方向键只有在KeyDown的时候才进行声音操作
			if (keyType == "KeyDown" 
				|| !(key == enterKey.Left || key == enterKey.Right || key == enterKey.Up || key == enterKey.Down) )
			{
				SoundManager.GetInstance().PlaySound("onMove");
			}
			onOutKeyUI(key);
			re = true;
		}

		if (!re && key == enterKey.Up)
		{
			if (this.upAction != null)
			{
				this.upAction (this);
				re = true;
			}
		}
		if (!re && key == enterKey.Down)
		{
			if (this.downAction != null)
			{
				this.downAction (this);
				re = true;
			}
		}
		if (!re && key == enterKey.Left)
		{
			if (this.leftAction != null)
			{
				this.leftAction(this);
				re = true;
			}
		}
		if (!re && key == enterKey.Right)
		{
			if (this.rightAction != null)
			{
				this.rightAction(this);
				re = true;
			}
		}
		if (!re && key == enterKey.Back)
		{
			if (this.backAction != null)
			{
				this.backAction(this);
				re = true;
			}
		}

		if (re)
		{
			timeCounting = Time.realtimeSinceStartup;
		}
		return re;
	}

	/// <summary>
	/// 设置UI下次打开时重新选中默认按钮
	/// </summary>
	public void SetInitChooseBtn()
	{
        // Only sets a flag; the reset to XInit/YInit happens in the next OnEnable.
        OnEnableSelectInit = true;
	}

	/// <summary>
	/// 设置UI当前默认选择按钮根据传递的
	/// </summary>
	/// <param name="btn">Button.</param>
	public void SetInitChooseBtn(TVBtn btn)
	{
		// Focuses btn at once if it is in buttons and stores it for the next refresh, which then
		// takes nowX/nowY from its IndexX/IndexY; nowX/nowY themselves are not changed here. The
		// highlight is shown only while this panel's object is active in the hierarchy.
		if (btn == null || btn == this.nowBtn) return;
		for (int i = 0; i < this.buttons.Length; i++)
		{
			if (this.buttons[i] != null && this.buttons[i] == btn) 
			{
				if (this.nowBtn != null)
				{
					this.nowBtn.Choose(false);
				}
				this.nowBtn = this.buttons[i];
				this.InitChooseBtn = this.buttons[i];
				if (this.transform.gameObject.activeInHierarchy)
				{
					this.nowBtn.Choose(true);
				}
			}
		}
	}
	/// <summary>
	/// 设置UI当前默认选择按钮根据传递的
	/// </summary>
	/// <param name="btnIndex">Button index.</param>
	public void SetInitChooseBtn(int btnIndex)
	{
		// btnIndex counts from 1 into the flat buttons array, so 1 selects buttons[0]; 0, negative
		// values, values past the end and null slots are ignored.
		if (btnIndex < 1) return;
		if (btnIndex <= this.buttons.Length && this.buttons[btnIndex - 1] != null)
		{
			if (this.nowBtn != null)
			{
				this.nowBtn.Choose(false);
			}
			this.nowBtn = this.buttons[btnIndex - 1];
			this.InitChooseBtn = this.buttons[btnIndex - 1];
			if (this.transform.gameObject.activeInHierarchy)
			{
				this.nowBtn.Choose(true);
			}
		}
	}
	
	/// <summary>
	/// 更改选中的TVBtn
	/// </summary>
	/// <param name="btn">Button.</param>
	public void ChangeChooseBtn(TVBtn btn)
	{
		// Unlike SetInitChooseBtn, this also moves nowX/nowY to the button's IndexX/IndexY and
		// uses ChooseNow, so the next key move starts from this button.
		if (btn == null || btn == this.nowBtn || this.buttons == null) return;
		for (int i = 0; i < this.buttons.Length; i++)
		{
			if (this.buttons[i] != null && this.buttons[i] == btn) 
			{
				if (this.nowBtn != null)
				{
					this.nowBtn.Choose(false);
				}
				this.nowBtn = this.buttons[i];

				this.nowX = this.nowBtn.IndexX;
				this.nowY = this.nowBtn.IndexY;

				if (this.transform.gameObject.activeInHierarchy)
				{
					this.nowBtn.ChooseNow(true);
				}
			}
		}
	}

	/// <summary>
	/// X and Y count from 1, so X 1, Y 1 is buttons2v[0,0]; cells past the grid, holes and inactive
	/// buttons leave the focus unchanged.
	/// </summary>
	public void ChangeChooseBtn(int X, int Y)
	{
		if (this.XCount < X || this.YCount < Y) return;

		if (this.buttons2v == null) return;
		if (this.buttons2v.GetLength(1) < X || this.buttons2v.GetLength(0) < Y) return;

		if (this.buttons2v[Y - 1, X - 1] && this.buttons2v[Y - 1, X - 1].gameObject.activeInHierarchy)
		{
			this.nowY = Y - 1;
			this.nowX = X - 1;

			if (this.nowBtn != null)
			{
				this.nowBtn.Choose(false);
			}
			this.nowBtn = this.buttons2v[this.nowY , this.nowX ];
			this.nowBtn.ChooseNow(true);
		}
	}

	/// <summary>
	/// 进入UI时使制定的按钮默认高亮选中
	/// </summary>
	/// <param name="index">Index.</param>//不能多种状态叠加
	public void ChangeChooseBtn(int index)
	{
		// Focuses the active button whose btnIndex equals index; the scan does not stop at a
		// match, so if several buttons match, the last one in row-major order keeps the focus.
		if (this.buttons2v == null || this.buttons2v.GetLength(0) < 1 || this.buttons2v.GetLength(1) < 1) return;
		for (int y = 0; y < this.buttons2v.GetLength(0); y++)
		{
			for (int x = 0; x < this.buttons2v.GetLength(1); x++)
			{
				if (this.buttons2v[y, x] && this.buttons2v[y, x].btnIndex == index
					&& this.buttons2v[y, x].gameObject.activeInHierarchy)
				{
					this.nowY = y;
					this.nowX = x;
					if (this.nowBtn != null)
					{
						this.nowBtn.Choose(false);
					}
					this.nowBtn = this.buttons2v[this.nowY, this.nowX];
					this.nowBtn.ChooseNow(true);

				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the highlight of the focused button without moving the focus; nothing happens
	/// if that button is inactive.
	/// </summary>
	public void showChooseBtn(bool act)
	{
		if (this.nowBtn != null && this.nowBtn.gameObject.activeSelf)
		{
			this.nowBtn.Choose(act);
		}
	}
	
	/// <summary>
	/// Same 1-based X and Y as ChangeChooseBtn(int, int) but only reads: null for a cell past the
	/// grid, a hole or an inactive button.
	/// </summary>
	public TVBtn GetBtnBayXY( int X , int Y ) {
		if (this.XCount < X || this.YCount < Y) return null;
		
		if (this.buttons2v.GetLength(1) < X || this.buttons2v.GetLength(0) < Y) return null;
		
		if (this.buttons2v[Y - 1, X - 1] && this.buttons2v[Y - 1, X - 1].gameObject.activeSelf) {
			return this.buttons2v[Y - 1, X - 1];
		}
		return null;
	}

	/// <summary>
	/// 获取最右边的按钮
	/// </summary>	name -- btn
	/// <returns>The best X btn.</returns>
	public TVBtn GetBestXBtn()
	{
		// Scans row 0 from the last column back, so the result is the rightmost active button of
		// the top row, or null.
		for (int x = this.buttons2v.GetLength(1); x > 0; x--)
		{
			if (this.buttons2v[0 , x - 1] && this.buttons2v[0 , x - 1].gameObject.activeSelf)
			{
				return this.buttons2v[0 , x - 1];
			}
		}
		return null;
	}

	/// <summary>
	/// 获取最下边的按钮
	/// </summary>	name -- btn
	/// <returns>The best Y btn.</returns>
	public TVBtn GetBestYBtn()
	{
		// Scans column 0 from the last row up, so the result is the bottom-most active button of
		// the first column, or null.
		for (int y = this.buttons2v.GetLength(0); y > 0; y--)
		{
			if (this.buttons2v[y - 1, 0] && this.buttons2v[y - 1, 0] && this.buttons2v[y - 1, 0].gameObject.activeSelf)
			{
				return this.buttons2v[y - 1, 0];
			}
		}
		return null;
	}

	/// <summary>
	/// 设置改界面启动后，在该时长内，不可操作
	/// </summary>
	/// <param name="time">Time.</param>
	public void setOnOpenClickTime(float time)
	{
		// Starts an input lock of the given seconds from now; Update checks it each frame before
		// reading any key.
		this.OnOpenClickTime = time;
		this.onOpenSinceStartup = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Per-frame input loop. Order matters: the open delay, then Escape or joystick button 1 as
	/// Back (onClickDoOther first, else backBtn's OnClick), the StopReceivingTouch and grid-size
	/// checks, arrow keys, stick axes, the pending panel switch, the focus move and finally Enter.
	/// Back does not return unless swallowed, so the same frame still reads the other keys.
	/// </summary>
	void Update () {
		if (!UIControl.CanResponseKeyControlUITV) return;

		if (this.updata != null) this.updata();
		if (UIControl.NowShowControlUITV == null || UIControl.NowShowControlUITV != this) return;//判断当前执行的是否为本ui
		
		if (Time.realtimeSinceStartup - onOpenSinceStartup < this.OnOpenClickTime) return;//判断是否面板刚打开导致可操作
		//返回键执行方法自定义
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
		{
			//先执行点击按钮action -- 返回上级菜单还是退到totalUI或者直接从游戏中退出由if里边逻辑决定，没有执行，在进入该执行行
			if (onClickDoOther(enterKey.Back)) return;
			//点击返回按钮
			if (backBtn && backBtn.activeSelf) backBtn.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
		}
		if (StopReceivingTouch) return;
		// With no grid the frame continues only when click-button or outside key mode can still
		// take the keys.
		if (YCount < 1 || XCount < 1)
		{
			if (!this.isClickBtnUI && !this.isOutKeyUI)
			{
				//没有点击事件和键盘控制事件
				return;
			}
		}

		bool judgeKeyPressDown = false;

		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (onClickDoOther(enterKey.Up, "KeyDown")) return;
			judgeKeyPressDown = JudgeUp();
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			if (onClickDoOther(enterKey.Down, "KeyDown")) return;
			judgeKeyPressDown = JudgeDown();
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if (onClickDoOther(enterKey.Left, "KeyDown")) return;
			judgeKeyPressDown = JudgeLeft();
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (onClickDoOther(enterKey.Right, "KeyDown")) return;
			judgeKeyPressDown = JudgeRight();
		}

		// gap uses the same timeCounting as onClickDoOther, so any move or swallowed key also
		// delays the next stick step. The stick is read only when no arrow key moved focus this
		// frame and the GSDK platform name is not cyberTV. Example: a stick held up moves once,
		// then again every 0.4 s while it stays past the threshold.
		float gap = Time.realtimeSinceStartup - timeCounting;
		//摇杆模拟十字，1.不能频繁移动。2.不能组合移动。3.摇杆在上，下，左，右四个方向来回滑动时，不会出现松开的瞬间
		//中间的空白值如果作为判断比如4，5则判断为“左上”的组合移动
		//触碰灵敏度与第三个不能出现松开的瞬间，这两个方法冲突
		if (gap >= TimeTrigger && !judgeKeyPressDown && GSDK.Instance.GSDKPlatformName != "cyberTV")
		{
			//上
			if (Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f)
			{
				if (onClickDoOther(enterKey.Up)) return;
				judgeKeyPressDown = JudgeUp();
			}
			//下
			else if (Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f)
			{
				if (onClickDoOther(enterKey.Down)) return;
				judgeKeyPressDown = JudgeDown();
			}
			//左
			else if (Input.GetAxis("Axis 5") < -0.5f || Input.GetAxisRaw("Axis 1") < -0.5)
			{
				if (onClickDoOther(enterKey.Left)) return;
				judgeKeyPressDown = JudgeLeft();
			}
			//右
			else if (Input.GetAxis("Axis 5") > 0.5f || Input.GetAxisRaw("Axis 1") > 0.5)
			{
				if (onClickDoOther(enterKey.Right)) return;
				judgeKeyPressDown = JudgeRight();
			}

		}

		// A Judge method picked a neighbour panel: the highlight is removed, the switch waits 0.1
		// s, and returning here skips Enter for this frame.
		if (WillGoToControlUITV != null)
		{
			if (this.nowBtn != null)
			{
				this.nowBtn.Choose(false);
			}
			WaitForTimesChangeUiInPanel(0.1f , WillGoToControlUITV);
			return;
		}
		//移动选中按钮
		if (buttons2v != null && nowY < buttons2v.GetLength(0) && nowX < buttons2v.GetLength(1) 
		    && buttons2v[nowY , nowX] && judgeKeyPressDown)
		{
			// Reached only after a true Judge result, which has already moved nowX/nowY onto a
			// non-null slot; the new button gets the highlight and timeCounting restarts.
			SoundManager.GetInstance().PlaySound("onMove");

			this.nowBtn.Choose(false);
			this.nowBtn = buttons2v[nowY , nowX];
			this.nowBtn.Choose(true);
			this.timeCounting = Time.realtimeSinceStartup;
		}
		
		//键盘enter控制，不属于上下左右移动判断
		//如果点击二级菜单的确认按钮，回车键盘按键属性，显示该操作
		if (!judgeKeyPressDown)
		{
			// Enter comes from Return, the DPAD centre key in GameManager or joystick button 0,
			// and is read only in frames without a move. After onClickDoOther the order is:
			// any-key button, the focused button's OnClickToOtherBtn, the panel's
			// OnClickToOtherBtn, then tvOnClick on the focused button. A focused button whose
			// redirect is inactive does nothing on Enter.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(GameManager.DPAD_CENTER) || Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				
				if (onClickDoOther(enterKey.Enter)) return;
				
				//判断是否需要处理按键为任意键操作
				if(this.nowBtn && this.nowBtn.IsAnyKey && backBtn && backBtn.activeSelf)
				{
					this.nowBtn.SendMessage("OnClick");
					return;
				}
				//判断按下enter键，切换的菜单按钮
				if (buttons2v != null && buttons2v[nowY , nowX] 
				    && buttons2v[nowY , nowX].OnClickToOtherBtn)
				{
					if (buttons2v[nowY , nowX].OnClickToOtherBtn.activeSelf)
					{
						buttons2v[nowY , nowX].OnClickToOtherBtn.SendMessage("OnClick");
					}
				}
				else if (this.OnClickToOtherBtn)
				{
					if (this.OnClickToOtherBtn.activeInHierarchy)
					{
						this.OnClickToOtherBtn.SendMessage("OnClick");
					}
				}
				else if (buttons2v != null && buttons2v[nowY , nowX] && buttons2v[nowY , nowX].gameObject.activeInHierarchy)
				{
					buttons2v[nowY , nowX].tvOnClick();
				}
			}
		}
	}
	
	/// <summary>
	/// 获取左边按键索引后移动
	/// </summary>
	/// <returns>The left.</returns>
	private bool JudgeLeft()
	{
		// Returns true when nowX/nowY moved; false means no move, and WillGoToControlUITV may have
		// been set. Steps in order: the AppointLeftBtn target, a scan left in the row, earlier
		// rows for IrregularArray, the left neighbour panel, the scroll-view wrap, then the
		// end-to-end wrap within the row.
		bool re = false;
		
		if (buttons2v == null || buttons2v.GetLength(1) < 1 || buttons2v.GetLength(0) < 1)
		{
			return re;
		}
		
		//如果有指定切换的按钮
		if (nowBtn && nowBtn.AppointLeftBtn != -1 && buttons.Length >= nowBtn.AppointLeftBtn)
		{

			// Appoint values are 1-based row-major indexes; -1 means none and 0 blocks the move
			// outright. Decoding with XCount 3: 6 has remainder 0, so column 3 and row 2, which
			// become cell [1,2] after the decrements; 4 has remainder 1, so row 4 / 3 + 1 = 2 and
			// cell [1,0]. A missing, inactive or already focused target falls through to the
			// scans.
			if (nowBtn.AppointLeftBtn == 0)
			{
				return re;
			}

			int tyyx = nowBtn.AppointLeftBtn % this.XCount;
			int tyy = nowBtn.AppointLeftBtn / this.XCount;
			if (tyyx > 0) tyy++;
			else tyyx = this.XCount;
			tyyx--;
			tyy--;

			if (buttons2v[tyy , tyyx] && buttons2v[tyy , tyyx].isActiveAndEnabled 
				&& this.nowBtn != buttons2v[tyy , tyyx])
			{
				re = true;
				nowX = tyyx;
				nowY = tyy;
				return re;
			}
		}
		
		//只执行move指定切换，不进行默认判断
		if (this.onlyDoAppointMove) return re;
		
		//行一级移动
		for (int i = 1; nowX - i >= 0; i++)
		{
			if (buttons2v[nowY , nowX - i] 
			    && buttons2v[nowY , nowX - i].isActiveAndEnabled
			    && this.nowBtn != buttons2v[nowY , nowX - i]
			    )
			{
				re = true;
				nowX -= i;
				
				return re;
			}
		}
		
		//是否是不规则矩阵按钮，检测其他行
		if (!re && IrregularArray)
		{
			// Row j = 0 is rescanned from nowX - 1 and each earlier row from its last column, so
			// Left from the start of a row lands on the rightmost active button above.
			for (int j = 0; nowY - j >= 0; j++)
			{
				int tempX = XCount - 1;
				if (j == 0) tempX = nowX - 1;
				for (int i = tempX; i >= 0; i--)
				{
					if (buttons2v[nowY - j , i] 
					    && buttons2v[nowY - j , i].isActiveAndEnabled)
					{
						nowY = nowY - j;
						nowX = i;
						re = true;
						
						return re;
					}
				}
			}
			
		}
		

		
		// At the left edge with a neighbour panel no local move is made and false is returned so
		// Update performs the switch; the wraps below are only tried when leftControl is null.
		if (!re && this.leftControl != null)
		{
			//在该控制方法执行完后，再开启该方法
			if (this.WillGoToControlUITV == null)
			{
				this.WillGoToControlUITV = this.leftControl;
			}
			return false;
		}

		//滑动区域的
		if (nowBtn && nowBtn.isScrollViewBTN && this.ScrollViewEndBack && nowY - 1 >= 0)
		{
			//看看是否同一行有开放按钮
			for (int i = 1; buttons2v.GetLength(1) - i >= 0; i++)
			{
				// Scroll-view wrap: takes the rightmost active button of the row above.
				if (buttons2v[nowY - 1 , buttons2v.GetLength(1) - i]
					&& buttons2v[nowY - 1 , buttons2v.GetLength(1) - i].isActiveAndEnabled)
				{
					nowX = buttons2v.GetLength(1) - i;
					nowY = nowY - 1;
					re = true;
					return re;
				}
			}
		}
		// End-to-end wrap: scans the current row from the right and stops on reaching the focused
		// button, so with one active button in the row nothing moves.
		if (nowBtn && nowBtn.canEndToEnd && !nowBtn.isScrollViewBTN)
		{
			//行几级
			for (int i = 1; buttons2v.GetLength(1) - i >= 0; i++)
			{
				if (buttons2v[nowY , buttons2v.GetLength(1) - i] == nowBtn)
				{
					break;
				}

				if (buttons2v[nowY , buttons2v.GetLength(1) - i]
				    && buttons2v[nowY , buttons2v.GetLength(1) - i].isActiveAndEnabled)
				{
					nowX = buttons2v.GetLength(1) - i;
					re = true;
					return re;
				}
			}
		}

		return re;
	}
	
	/// <summary>
	/// 获取右边的按钮索引后移动
	/// </summary>
	/// <returns>The right.</returns>
	private bool JudgeRight()
	{
		// Mirror of JudgeLeft: the AppointRightBtn target, a scan right, later rows from column 0
		// for IrregularArray, rightControl, then the scroll-view and end-to-end wraps.
		bool re = false;
		
		if (buttons2v == null || buttons2v.GetLength(1) < 1 || buttons2v.GetLength(0) < 1)
		{
			return re;
		}
		
		//如果有指定切换的按钮
		if (nowBtn && nowBtn.AppointRightBtn != -1 && buttons.Length >= nowBtn.AppointRightBtn)
		{

			if (nowBtn.AppointRightBtn == 0)
			{
				return re;
			}

			int tyyx = nowBtn.AppointRightBtn % this.XCount;
			int tyy = nowBtn.AppointRightBtn / this.XCount;
			if (tyyx > 0) tyy++;
			else tyyx = this.XCount;
			tyyx--;
			tyy--;
			
			if (buttons2v[tyy , tyyx] && buttons2v[tyy , tyyx].isActiveAndEnabled 
			    && this.nowBtn != buttons2v[tyy , tyyx])
			{
				re = true;
				nowX = tyyx;
				nowY = tyy;
				return re;
			}
		}
		
		//只执行move指定切换，不进行默认判断
		if (this.onlyDoAppointMove) return re;
		
		//移动一级
		for (int i = 1; nowX + i < buttons2v.GetLength(1); i++)
		{
			if (buttons2v[nowY , nowX + i] 
			    && buttons2v[nowY , nowX + i].isActiveAndEnabled
			    && this.nowBtn != buttons2v[nowY , nowX + i]
			    )
			{
				re = true;
				nowX += i;
				
				return re;
			}
		}
		
		//是否是不规则矩阵按钮，检测其他行
		if (!re && IrregularArray)
		{
			
			for (int j = 0; nowY + j < buttons2v.GetLength(0); j++)
			{
				int tempX = 0;
				if (j == 0) tempX = nowX + 1;
				
				for (int i = tempX; i < XCount; i++)
				{
					int tempIndex = i;
					if (buttons2v[nowY + j , tempIndex] 
					    && buttons2v[nowY + j , tempIndex].isActiveAndEnabled)
					{
						nowY = nowY + j;
						nowX = tempIndex;
						re = true;
						
						return re;
					}
				}
			}
			
		}
		
		if (!re && this.rightControl != null)
		{
			//在该控制方法执行完后，再开启该方法
			if (this.WillGoToControlUITV == null)
			{
				this.WillGoToControlUITV = this.rightControl;
			}
			return false;
		}

		//滑动区域的
		if (nowBtn && nowBtn.isScrollViewBTN && this.ScrollViewEndBack)
		{
			// Scroll-view wrap: the first slot of the next row if it is active; from the last row
			// it returns to [0,0].
			if (nowY + 1 < buttons2v.GetLength(0))
			{
				//下一行最左边开始再不同位置重定位
				if (buttons2v[nowY + 1 , 0] && buttons2v[nowY + 1 , 0].isActiveAndEnabled)
				{
					nowX = 0;
					nowY = nowY + 1;
					re = true;
					return re;
				}
			}
			else
			{
				if (this.ScrollViewEndBack && buttons2v[0 , 0] && buttons2v[0 , 0].isActiveAndEnabled)
				{
					//相对该开放的按钮排序，跳到第一个按钮
					nowX = 0;
					nowY = 0;
					re = true;
					return re;
				}
			}
			
		}
		// End-to-end wrap jumps to column 0 of the same row; false when the focus is already
		// there.
		if (nowBtn && nowBtn.canEndToEnd && !nowBtn.isScrollViewBTN && buttons2v[nowY , 0] && buttons2v[nowY , 0].isActiveAndEnabled)
		{
			if (this.nowBtn != null && this.nowBtn == buttons2v[nowY , 0]) return false;
			re = true;
			nowX = 0;
			return re;
		}

		return re;
	}
	
	/// <summary>
	/// 获取上边按钮索引后移动
	/// </summary>
	/// <returns>The up.</returns>
	private bool JudgeUp()
	{
		// Moves focus up: the AppointUpBtn target as decoded in JudgeLeft, a scan up the same
		// column, for IrregularArray the first active button from the left in the nearest row
		// above, then upControl, then with ScrollViewEndBack a jump to the last row in the same
		// column.
		bool re = false;
		
		if (buttons2v == null || buttons2v.GetLength(1) < 1 || buttons2v.GetLength(0) < 1)
		{
			return re;
		}
		
		//如果有指定切换的按钮
		if (nowBtn && nowBtn.AppointUpBtn != -1 && buttons.Length >= nowBtn.AppointUpBtn)
		{

			if (nowBtn.AppointUpBtn == 0)
			{
				return re;
			}

			int tyyx = nowBtn.AppointUpBtn % this.XCount;
			int tyy = nowBtn.AppointUpBtn / this.XCount;
			if (tyyx > 0) tyy++;
			else tyyx = this.XCount;
			tyyx--;
			tyy--;
			
			if (buttons2v[tyy , tyyx] && buttons2v[tyy , tyyx].isActiveAndEnabled 
			    && this.nowBtn != buttons2v[tyy , tyyx])
			{
				re = true;
				nowX = tyyx;
				nowY = tyy;
				return re;
			}
		}
		
		//只执行move指定切换，不进行默认判断
		if (this.onlyDoAppointMove) return re;
		
		//列一级移动
		for (int i = 1; nowY - i >= 0; i++)
		{
			if (buttons2v[nowY - i , nowX]
			    && buttons2v[nowY - i , nowX].isActiveAndEnabled
			    && this.nowBtn != buttons2v[nowY - i , nowX]
			    )
			{
				re = true;
				nowY -= i;
				// break rather than return is enough here, since every later step is guarded by
				// !re.
				break;
			}
		}
		
		//是否是不规则矩阵按钮，检测其他列
		if (!re && IrregularArray)
		{
			
			for (int i = 1; nowY - i >= 0; i++)
			{
				for (int j = 0; j < XCount; j++)
				{
					if (buttons2v[nowY - i , j] 
					    && buttons2v[nowY - i , j].isActiveAndEnabled)
					{
						nowY -= i;
						nowX = j;
						re = true;
						
						return re;
					}
				}
			}
			
		}
		
		if (!re && this.upControl != null)
		{
			//在该控制方法执行完后，再开启该方法
			if (this.WillGoToControlUITV == null)
			{
				this.WillGoToControlUITV = this.upControl;
			}
			return false;
		}
		
		//滑动区域的
		if (!re && nowBtn && nowBtn.isScrollViewBTN)
		{
			//跳到最后一行对齐位置
			if (this.ScrollViewEndBack && buttons2v[buttons2v.GetLength(0) - 1 , nowX] 
			    && buttons2v[buttons2v.GetLength(0) - 1 , nowX].isActiveAndEnabled
			    && buttons2v[buttons2v.GetLength(0) - 1 , nowX] != nowBtn)
			{
				nowY = buttons2v.GetLength(0) - 1;
				re = true;
				return re;
			}
		}
		
		return re;
	}
	
	/// <summary>
	/// 获取下边的按钮索引后移动
	/// </summary>
	/// <returns>The down.</returns>
	private bool JudgeDown()
	{
		// Moves focus down, mirroring JudgeUp; the scroll-view case tries the next row left of
		// nowX, then with ScrollViewEndBack the top row in the same column.
		bool re = false;
		
		if (buttons2v == null || buttons2v.GetLength(1) < 1 || buttons2v.GetLength(0) < 1)
		{
			return re;
		}
		
		//如果有指定切换的按钮
		if (nowBtn && nowBtn.AppointDownBtn != -1 && buttons.Length >= nowBtn.AppointDownBtn)
		{

			if (nowBtn.AppointDownBtn == 0)
			{
				return re;
			}

			int tyyx = nowBtn.AppointDownBtn % this.XCount;
			int tyy = nowBtn.AppointDownBtn / this.XCount;
			if (tyyx > 0) tyy++;
			else tyyx = this.XCount;
			tyyx--;
			tyy--;
			
			if (buttons2v[tyy , tyyx] && buttons2v[tyy , tyyx].isActiveAndEnabled)
			{
				// Unlike the other directions, an appointed target equal to the focused button
				// ends the search with false instead of falling through to the scans.
				if (this.nowBtn == buttons2v[tyy , tyyx]) return false;
				re = true;
				nowX = tyyx;
				nowY = tyy;
				return re;
			}
		}
		
		//只执行move指定切换，不进行默认判断
		if (this.onlyDoAppointMove) return re;
		
		//列一级移动
		for (int i = 1; nowY + i < buttons2v.GetLength(0); i++)
		{
			if (buttons2v[nowY + i , nowX]
			    && buttons2v[nowY + i , nowX].isActiveAndEnabled
			    && this.nowBtn != buttons2v[nowY + i , nowX]
			    )
			{
				re = true;
				nowY += i;
				break;
			}
		}
		
		//是否是不规则矩阵按钮，检测其他列
		if (!re && IrregularArray)
		{
			for (int i = 1; nowY + i < YCount; i++)
			{
				for (int j = 0; j < XCount; j++)
				{
					if (buttons2v[nowY + i , j] 
					    && buttons2v[nowY + i , j].isActiveAndEnabled)
					{
						nowY += i;
						nowX = j;
						re = true;
						
						return re;
					}
				}
			}
			
		}
		
		if (!re && this.downControl != null)
		{
			//在该控制方法执行完后，再开启该方法
			if (this.WillGoToControlUITV == null)
			{
				this.WillGoToControlUITV = this.downControl;
			}
			return false;
		}
		
		//滑动区域的
		if (!re && nowBtn && nowBtn.isScrollViewBTN)
		{
			// The same column was already checked by the column scan, so this looks from one
			// column left of nowX; e.g. from [0,3] it reaches [1,2] when the next row holds three
			// buttons.
			int rightX = 1;
			//寻找同排其他按钮
			if (nowY + 1 < buttons2v.GetLength(0))
			{
				//下一行最左边开始再不同位置重定位
				for (; nowX - rightX >= 0;rightX++)
				{
					if (buttons2v[nowY + 1 , nowX - rightX] 
					    && buttons2v[nowY + 1 , nowX - rightX].isActiveAndEnabled)
					{
						re = true;
						nowY = nowY + 1;
						nowX = nowX - rightX;
						return re;
					}
				}
			}

			if (this.ScrollViewEndBack && buttons2v[0 , nowX] && buttons2v[0 , nowX].isActiveAndEnabled
				&& buttons2v[0 , nowX] != nowBtn)
			{
				//相对该开放的按钮排序，跳到第一个按钮
				nowY = 0;
				re = true;
				return re;
			}
			
		}
		
		return re;
	}


	/// <summary>
	/// Waits for timesoff end panel to change ui in panel.
	/// </summary>
	/// <param name="timelength">Timelength.</param>
	/// <param name="co">Co.</param>
	public void WaitForTimesChangeUiInPanel(float timelength , ControlUITV co)
	{
		// Clears the pending target first so Update does not restart the switch next frame, and
		// cancels any switch still waiting so only the latest one runs.
		WillGoToControlUITV = null;
		if (WaitChangeUiInPanel != null) StopCoroutine(WaitChangeUiInPanel);
		WaitChangeUiInPanel = StartCoroutine(WaitForTimesChangeUI(timelength , co));
	}

	private Coroutine WaitChangeUiInPanel;
	/// <summary>
	/// Waits for times change UI.
	/// </summary>
	/// <returns>The for times change UI.</returns>
	/// <param name="timelength">Timelength.</param>
	/// <param name="co">Co.</param>
	IEnumerator WaitForTimesChangeUI(float timelength , ControlUITV co)
	{
		// After the delay the switch only happens if this panel is still the shown one; focus
		// passes to co through UIControl.ChangeUiInPanel and co's remembered button is
		// highlighted.
		yield return new WaitForSeconds(timelength);
		WillGoToControlUITV = null;
		if (co.gameObject != null && UIControl.NowShowControlUITV == this)
		{
			if (this.nowBtn != null) this.nowBtn.Choose(false);

			UIControl.GetInstance().ChangeUiInPanel(co);
			if (co.nowBtn != null) co.nowBtn.Choose(true);
		}
	}

	/// <summary>
	/// 获取当前 buttons2v
	/// </summary>
	/// <returns>The buttons2v.</returns>
	public TVBtn[,] getbuttons2v()
	{
		// Returns the live grid rather than a copy; the next refresh replaces it with a new array.
		return this.buttons2v;
	}

	/// <summary>
	/// 关闭所有的选择面板
	/// </summary>
	public void CloseAllChoosePanel()
	{
		// Asks each button that has an open choose panel to close it.
		for (int y = 0; y < this.buttons2v.GetLength(0); y++)
		{
			for (int x = 0; x < this.buttons2v.GetLength(1); x++)
			{
				if (this.buttons2v[y, x] && this.buttons2v[y, x].hasOpenChoosePanel)
				{
					this.buttons2v[y, x].CloseChoosePanel();
				}
			}
		}
	}

	/// <summary>
	/// Logical keys passed to onClickDoOther and to the OutKeyFunction callback; click-button mode
	/// maps one target button to each of them.
	/// </summary>
	public enum enterKey
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3,
		Enter = 4,
		Back = 5,
	}
}

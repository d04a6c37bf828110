/*
 * Runs one selectable button in a remote-control UI grid. The owning ControlUITV is stored through
 * SetMyControlUITV and the grid position through SetBtnIndex; both must be set before a
 * scroll-view button is chosen, because the scroll maths reads them. Choose and ChooseNow toggle
 * the "choose" child effect, set the scale, run the effect for btntype and, inside a clipped
 * scroll view, spring the panel so the button comes into view while toggling the owner's arrow
 * hints. Unchoosing restores the scale and undoes the ChangePos offset or the skeleton animation.
 * openChoosePanel and CloseChoosePanel expand and collapse a "ChoosePanel" child, pushing the
 * buttons below it in the same column down and back.
 */
using UnityEngine;

public class TVBtn : MonoBehaviour {

	/// <summary>
	/// Picks the extra effect that onChoose runs; NULL runs none.
	/// </summary>
	public enum btnType{NULL,HighLight,PutTree,TopPanel,ChangePos,Skeleton};


	public TVBtn.btnType btntype; //这个TV按钮的按键效果

	public bool isStaticBtn = false; //这个按键选中时是否有效果，土地升级界面按键不必动

	GameObject chooseEffect = null; //选中时的光圈特效
	public bool isScrollViewBTN = false;//是否在一个滚动列表里
	public float ScrollViewChildX = 0;

	/// <summary>
	/// Scroll start positions passed in by SetMyControlUITV; they are the limit the panel is
	/// clamped back to at the near end.
	/// </summary>
	float ScrollViewIntX; 
	float ScrollViewIntY;

	/// <summary>
	/// Scale while chosen; 0 turns off scale changes in both directions.
	/// </summary>
	public float chooseScale = 1.2f;
	public ControlUITV myControlUITV;
	public bool touchToOnClick = false;//选中按钮时是否需要发送OnClick消息
	public GameObject OnClickToOtherBtn=null;
	public int IndexX =  0;
	public int IndexY = 0;
	public int btnIndex = 0;//按键对应的索引值
	public bool IsAnyKey = false;
	/// <summary>
	/// Scale restored on unchoose; 0 falls back to 1.
	/// </summary>
	public float mylocalScale = 1f;//按键的本地缩放大小
	/// <summary>
	/// Holds the previous state while onChoose runs, because Choose updates it last.
	/// </summary>
	private bool isOnChoose = false;//判断这个键是否选中
	
	/// <summary>
	/// True only while onChoose's OnClick message is being delivered, so OnClick handlers can tell
	/// a selection-driven click from a real press.
	/// </summary>
	public bool isonChooseSendMessage = false;
	
	/// <summary>
	/// When set, replaces the OnClick message in tvOnClick and receives this button.
	/// </summary>
	public System.Action<System.Object> tvonclick ;//按下的时间发生时执行
	public System.Action<System.Object> tvonchoose;//选中的时候执行
	
	public int AppointLeftBtn = -1 ;
	public int AppointRightBtn = -1;
	public int AppointUpBtn = -1;
	public int AppointDownBtn = -1;
	
	public bool canEndToEnd = true;
	
	/// <summary>
	/// Y offset added to chooseAddYObj while a ChangePos button is chosen.
	/// </summary>
	public float chooseAddY = 0f;
	/// <summary>
	/// Rest position, captured once on the first ChangePos choose or unchoose and never refreshed.
	/// </summary>
	private Vector3 myinitpos = Vector3.zero;
	private bool getmyinitpos = false;
	
	public GameObject chooseAddYObj;
	
	 /// <summary>
	 /// One-shot flag from ChooseNow that makes the next scroll use SpringPanel.BeginNow with
	 /// strength 1 instead of Begin with 8. If onChoose returns early, the flag stays set.
	 /// </summary>
	 bool chooseNow ; //设置为true的话会更新到目标位置。

	public bool hasOpenChoosePanel = false;//记录下是否已经打开
	
	/// <summary>
	/// Accumulated Y shift put on this button by another button's openChoosePanel; it is negative
	/// after a push and reset to 0 by CloseChoosePanel.
	/// </summary>
	public float hasChangePosY = 0f;

	// Use this for initialization
	void Awake () {
		// The lookup is repeated lazily in setChooseUIActive if the child is missing here.
		if(transform.FindChild("choose"))
		chooseEffect=transform.FindChild("choose").gameObject;

		// Defaults to self, so a ChangePos offset moves the button itself.
		if(chooseAddYObj == null)
		{
			chooseAddYObj = this.transform.gameObject;
		}
	}
	void Start () {
	        
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	/// <summary>
	/// Plays the move sound, then either calls tvonclick or sends OnClick to this object's
	/// components, never both.
	/// </summary>
	public void tvOnClick(){
		SoundManager.GetInstance().PlaySound("onMove");
		if (tvonclick != null) {
			tvonclick (this);		
		} else{
		
			gameObject.SendMessage("OnClick");
		}
	
	}

	/// <summary>
	/// Only scroll-view buttons set the flag; for the rest this is plain Choose.
	/// </summary>
	public void ChooseNow(bool open){

		if(this.isScrollViewBTN)
		{
			chooseNow = true;
		}
		Choose (open);
	}

  	/// <summary>
  	/// Order matters: effect, scale, then the type hooks, with isOnChoose written last so onChoose
  	/// sees the old state.
  	/// </summary>
  	public void Choose(bool open)
	{
				
		setChooseUIActive(open);
		
		// A static button falls into the else branch even when chosen, so it is reset to
		// mylocalScale.
		if (open && !isStaticBtn) { //不是固定按键（固定按键选中不改大小）同时选中时变大
			
			//按键放大
			if(chooseScale != 0)
			{
				// The two-argument Vector3 leaves z at 0.
				transform.localScale = new Vector3(chooseScale,chooseScale);
			}
		}
		else
		{
			if(chooseScale != 0)
			{
				if(mylocalScale != 0)
					transform.localScale = new Vector3(mylocalScale,mylocalScale);
				else
					transform.localScale = Vector3.one;
			}


		}


		if(open)
		{
			onChoose();
		}
		else
		{
			// Puts a ChangePos target back to its rest height. For example, rest y 0 and
			// chooseAddY 20 give y 20 while chosen and 0 again here.
			if(this.btntype == btnType.ChangePos)
			{
				if(chooseAddYObj == null)
				{
					chooseAddYObj = this.transform.gameObject;
				}
				
				if(!getmyinitpos && chooseAddYObj != null)
				{
					getmyinitpos = true;
					myinitpos = chooseAddYObj.transform.localPosition;
				}
				
				if(getmyinitpos)
				{

					if(myinitpos.y != chooseAddYObj.transform.localPosition.y && chooseAddYObj != null)
						chooseAddYObj.transform.localPosition = new Vector3(chooseAddYObj.transform.localPosition.x,myinitpos.y , chooseAddYObj.transform.localPosition.z);
				}
			}
			else if(this.btntype == btnType.Skeleton)
			{
				// Loops "idle1" on track 0 only while the object is active in the hierarchy.
				if(this.transform.gameObject.activeInHierarchy)
				{
					SkeletonAnimation skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation>();
					skeletonAnimation.state.SetAnimation (0, "idle1", true);
				}
			}
		}
		
		isOnChoose = open;
	}

    void onChoose(){
		// Sends OnClick only on a not-chosen to chosen change while active; tvonchoose is then
		// skipped.
		if (touchToOnClick) {
			if(!isOnChoose && this.gameObject.activeInHierarchy) //相同状态多次进行反复响应并把协议发送给服务器，会导致程序崩溃
			{
				isonChooseSendMessage = true;
				gameObject.SendMessage("OnClick"); //响应按钮的选中操作
				isonChooseSendMessage = false;
			}

		}else if(tvonchoose != null && this.gameObject.activeInHierarchy){
			tvonchoose(this);
		}


		// HighLight and PutTree both highlight btnIndex in Garden.
		if(btntype == btnType.Skeleton)
		{
			SkeletonAnimation skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation>();
			skeletonAnimation.state.SetAnimation (0, "idle2", true);
		}
		else if(btntype == btnType.HighLight)
		{
			Garden.GetInstance().SelcetHighLight(btnIndex);
		}
		else if(btntype == btnType.PutTree)
		{
			Garden.GetInstance().SelcetHighLight(btnIndex);
		}
		else if(btntype == btnType.TopPanel)
		{
			TopPanel.GetInstance().onChooseBtn(transform.gameObject);
		}
		else if(btntype == btnType.ChangePos)
		{
			if(chooseAddYObj == null)
			{
				chooseAddYObj = this.transform.gameObject;
			}
			
			if(!getmyinitpos && chooseAddYObj != null)
			{
				getmyinitpos = true;
				myinitpos = chooseAddYObj.transform.localPosition;
			}
			
			if(getmyinitpos)
			{
				// The offset is added only at rest height, so choosing twice doesn't stack. With
				// rest 0 and add 20, y stays 20.
				if( myinitpos.y == chooseAddYObj.transform.localPosition.y && chooseAddYObj != null)
					chooseAddYObj.transform.localPosition = new Vector3(chooseAddYObj.transform.localPosition.x, chooseAddYObj.transform.localPosition.y + chooseAddY,chooseAddYObj.transform.localPosition.z);
			}
		}
		
		// Keeps the button in view: the target panel position is clamped between the start
		// (ScrollViewIntX/Y) and an end derived from the farthest button.
		if (isScrollViewBTN) {
			
			UIPanel _panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (_panel != null && _panel.clipping != UIDrawCall.Clipping.None)
			{
				
				UIScrollView _scrollview = _panel.GetComponent<UIScrollView>();
				
				// Transform through the panel into local space
				Vector3 _panelPos = -_panel.cachedTransform.InverseTransformPoint(transform.position);
				
				// An axis that can't scroll keeps the panel's current position.
				if( !_scrollview.canMoveHorizontally )
					_panelPos.x = _panel.cachedTransform.localPosition.x;
				if( !_scrollview.canMoveVertically )
					_panelPos.y = _panel.cachedTransform.localPosition.y;

				_panelPos.z = _panel.transform.localPosition.z;
				
				// Calculate the offset and constrain it

				if (_scrollview.canMoveHorizontally) {
				
					Vector4 _finalclip = _panel.finalClipRegion;
					
					// The panel's local x plus the clip centre x; it is added to turn a raw offset
					// into a panel position and subtracted from the limits when comparing.
					float _pos = (_panel.cachedTransform.localPosition.x+_finalclip.x);
					
					// bottom scroll view pos
					TVBtn bestScrollViewChildX = myControlUITV.GetBestXBtn();
					
					

					//top scrollview pos
					TVBtn tsv = myControlUITV.GetBtnBayXY(1,1);
					
					
					// The button at (1,1) fixes the near edge; without it nothing springs.
					if(tsv == null)
					{	
						return;
					}

					Vector3 topScrollViewPos = tsv.gameObject.transform.localPosition;
					
					Vector3 bestPos = bestScrollViewChildX.gameObject.transform.localPosition;

					// Double minus: ScrollViewIntX plus the first button's x. With ScrollViewIntX
					// 0 and tsv x -300, _dis is -300.
					float _dis = ScrollViewIntX - -topScrollViewPos.x ;



					// End position bringing the GetBestXBtn button to the first button's place.
					// With best x 900 and _pos 0: -900 + 300 = -600.
					float scrolviewend =   - bestPos.x - _dis + _pos ;
					
					// Continuing the example with _pos 0: a raw 100 clamps to 0, -800 clamps to
					// -600, and -200 stays. When the end lies beyond the start (content narrower
					// than the view), the start is used.
					if(_panelPos.x >= ScrollViewIntX - (_pos ))
					{
						_panelPos.x = ScrollViewIntX ;
					}
					else if(_panelPos.x <= (scrolviewend) - (_pos ) )
					{
						if(scrolviewend - (_pos ) >  ScrollViewIntX - (_pos )  )
						{
							_panelPos.x = ScrollViewIntX ;
						}
						else
						{

						_panelPos.x = (scrolviewend) + (_pos ) ;
						}
					}

                    else
					{
						_panelPos.x = _panelPos.x + (_pos );
					}




					
					// The left hint is hidden in the first column or when the content doesn't
					// overflow; otherwise it shows only when the target is past the start.
					if(this.IndexX <= tsv.IndexX ||scrolviewend -(_pos ) > ScrollViewIntX - (_pos ) )
				    {

						if(myControlUITV.ScrollViewLeft)
						{							
							myControlUITV.ScrollViewLeft.SetActive(false);						
						}

					}
						
					else
					{

						if(_panelPos.x < ScrollViewIntX)
						{
							if(myControlUITV.ScrollViewLeft && !myControlUITV.ScrollViewLeft.activeSelf)
							{
								myControlUITV.ScrollViewLeft.SetActive(true);
							}
						}else
						{
							if(myControlUITV.ScrollViewLeft)
							{
								myControlUITV.ScrollViewLeft.SetActive(false);
							}
						}
					}




					// Mirror of the left hint for the far end, keyed on the GetBestXBtn button's
					// column.
					if(this.IndexX >= bestScrollViewChildX.IndexX ||scrolviewend -(_pos ) > ScrollViewIntX - (_pos ) )
				    {
						
	
						if(myControlUITV.ScrollViewRight)
						{
							myControlUITV.ScrollViewRight.SetActive(false);
						}	
					}
					else
					{
						if(_panelPos.x > (scrolviewend) + (_pos )  )
						{
							if(myControlUITV.ScrollViewRight && !myControlUITV.ScrollViewRight.activeSelf)
							{
							    myControlUITV.ScrollViewRight.SetActive(true);
							}

						}
						else
						{
							if(myControlUITV.ScrollViewRight && myControlUITV.ScrollViewRight.activeSelf)
							{
								myControlUITV.ScrollViewRight.SetActive(false);
							}
						}

                    }






				}
			
				// The vertical branch mirrors the horizontal one with the comparisons flipped. It
				// reuses the same (1,1) button and GetBestYBtn as the far row.
				if (_scrollview.canMoveVertically) {
					
					Vector4 _finalclip = _panel.finalClipRegion;
					
					float _pos = (_panel.cachedTransform.localPosition.y+_finalclip.y);
					
					TVBtn tsv = myControlUITV.GetBtnBayXY(1,1);

					TVBtn bestY = myControlUITV.GetBestYBtn();

					
					if(tsv == null)
					{
						return;
					}

					
					Vector3 topScrollViewPos = tsv.gameObject.transform.localPosition;
					
					Vector3 bestPos = bestY.gameObject.transform.localPosition;
					
					
					float _dis = ScrollViewIntY - -topScrollViewPos.y ;
					
					// With ScrollViewIntY 0, tsv y 0, best y -800 and _pos 0, the end is 800.
					float scrolviewend =   - bestPos.y - _dis  + _pos  ;


					bool istop = false;
					if(IndexY == 1)
						istop = true;

					// A row-1 button always pins to the start. Past the end, the target is end +
					// _pos + 10, unless the end is at or before the start.
					if(_panelPos.y <= ScrollViewIntY - _pos  || istop) 
					{
						_panelPos.y = ScrollViewIntY ;
					}
					else if(_panelPos.y > (scrolviewend) )
					{
						
						if(scrolviewend <= ScrollViewIntY - _pos )
						{
							_panelPos.y = ScrollViewIntY ;
						}
						else{
							_panelPos.y = (scrolviewend) + (_pos) + 10;
						}



					}
					else
					{
						_panelPos.y = _panelPos.y + (_pos );
					}




					
					// The up hint shows only off the first row, with overflowing content, and with
					// the target below the start.
					if(this.IndexY <= tsv.IndexY || scrolviewend <ScrollViewIntY )
				    {
						
						
						if(myControlUITV.ScrollViewUp)
						{
							
							myControlUITV.ScrollViewUp.SetActive(false);
						}
						
					}

					else
					{

						if(_panelPos.y > ScrollViewIntY )
						{
							if(myControlUITV.ScrollViewUp && !myControlUITV.ScrollViewUp.activeSelf)
							{
								myControlUITV.ScrollViewUp.SetActive(true);
							}
						}
						else
						{

							if(myControlUITV.ScrollViewUp)
							{
								myControlUITV.ScrollViewUp.SetActive(false);
							}
						}
					}



					


					
					// The down hint shows only before the last row and while the target hasn't
					// reached end + _pos.
					if(this.IndexY >= bestY.IndexY || scrolviewend < ScrollViewIntY)
				    {
						
						
						if(myControlUITV.ScrollViewDown && myControlUITV.ScrollViewDown.activeSelf)
						{
							myControlUITV.ScrollViewDown.SetActive(false);
						}	
					}
					else
					{


						if(_panelPos.y < (scrolviewend) + (_pos) )
						{
							if(myControlUITV.ScrollViewDown && !myControlUITV.ScrollViewDown.activeSelf)
							{
								myControlUITV.ScrollViewDown.SetActive(true);
							}
						}
						else
						{

							if(myControlUITV.ScrollViewDown)
							{
								myControlUITV.ScrollViewDown.SetActive(false);
							}
						}

					}
	
					
				}

				// Clears the one-shot flag before springing, so the next choose animates normally.
				if(chooseNow)
				{
					
					chooseNow = false;
					SpringPanel.BeginNow(_panel.cachedGameObject,_panelPos,1);
				}else{
				SpringPanel.Begin (_panel.cachedGameObject, _panelPos,8);

				}
			}

			
		}

	}

	/// <summary>
	/// Retries the "choose" lookup on each call while it is missing; does nothing without that
	/// child.
	/// </summary>
	void setChooseUIActive( bool Active){
		if(chooseEffect == null)
		{
			if(transform.FindChild("choose"))
				chooseEffect=transform.FindChild("choose").gameObject;
		}
		
		if(chooseEffect == null)
		{
			return;
		}

		chooseEffect.SetActive (Active);
	}

	/// <summary>
	/// IndexY is the row (first array dimension) and IndexX the column, as openChoosePanel indexes
	/// the grid.
	/// </summary>
	public void SetBtnIndex(int x , int y,int index)
	{
		IndexX = x;
		IndexY = y;
		btnIndex = index;
	}

	/// <summary>
	/// Returns a new [x, y] array on each call.
	/// </summary>
	public int[] GetBtnIndex()
	{
		int[] result = new int[2];
		result[0] = IndexX;
		result[1] = IndexY;
		return result;
	}

	public void SetMyControlUITV(ControlUITV uitv ,float scrollsiewintX, float scrollviewintY)
	{
		myControlUITV = uitv;
		ScrollViewIntX = scrollsiewintX;
		ScrollViewIntY = scrollviewintY;
	}
	
	/// <summary>
	/// Shifts the panel by (addx, addy) from where it is now; the button's own position is
	/// overwritten and not used. Does nothing unless a parent panel clips.
	/// </summary>
	public void SpringPanelScrollView(float addx, float addy)
	{
		
		UIPanel _panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (_panel != null && _panel.clipping != UIDrawCall.Clipping.None)
		{
			
			UIScrollView _scrollview = _panel.GetComponent<UIScrollView>();
			
			// Transform through the panel into local space
			Vector3 _panelPos = -_panel.cachedTransform.InverseTransformPoint(transform.position);
			
			_panelPos.x = _panel.cachedTransform.localPosition.x + addx;
			_panelPos.y = _panel.cachedTransform.localPosition.y + addy;
			
			
			_panelPos.z = _panel.transform.localPosition.z;
			
			
			SpringPanel.BeginNow(_panel.cachedGameObject,_panelPos,1);
			
			
		}

	}

	/// <summary>
	/// Returns true only when this call opens a ChoosePanel. It returns false when there is no such
	/// child or it is already open, yet the choose effect sprites are switched either way.
	/// </summary>
	public bool openChoosePanel()
	{
		bool result = false;
		setChooseUIActive (true);
		if (chooseEffect != null && chooseEffect.transform.FindChild ("choosep")) {
			chooseEffect.transform.FindChild ("choosep").gameObject.SetActive (true);

			if(chooseEffect.transform.FindChild ("Sprite (1)"))
				chooseEffect.transform.FindChild ("Sprite (1)").gameObject.SetActive (false);

			if(chooseEffect.transform.FindChild ("Sprite"))
				chooseEffect.transform.FindChild ("Sprite").gameObject.SetActive (false);

		}

		if (transform.FindChild ("NOChoosePanel") && transform.FindChild ("NOChoosePanel").gameObject.activeSelf) {
			
			transform.FindChild ("NOChoosePanel").gameObject.SetActive (false);
			
		}

		if (transform.FindChild ("ChoosePanel")) {

			if(transform.FindChild ("ChoosePanel").gameObject.activeSelf)
			{
				return false;
			}

			// Other panels are closed first, so their pushes are undone before this one pushes.
			myControlUITV.CloseAllChoosePanel();
			transform.FindChild ("ChoosePanel").gameObject.SetActive (true);			
			float hy = transform.FindChild ("ChoosePanel").gameObject.GetComponent<UISprite>().localSize.y;
			float hx =  transform.FindChild ("ChoosePanel").gameObject.GetComponent<UISprite>().localSize.x;
			
			if(isScrollViewBTN && myControlUITV.GetComponent<UIScrollView>())
			{
	
				UIScrollView _scrollview = myControlUITV.GetComponent<UIScrollView>();

				if(_scrollview.canMoveVertically)
				{
					TVBtn[,] buttonsarr = myControlUITV.getbuttons2v();

					// Pushes every button below this one in the same column down by the panel
					// height. A row-2 button with hy 100 moves rows 3 and up down 100 and adds
					// -100 to their hasChangePosY.
					for(int i = IndexY+ 1 ;i < buttonsarr.GetLength(0) ;i ++)
					{

						if(IndexX <buttonsarr.GetLength(1) && i < buttonsarr.GetLength(0) && buttonsarr[i,IndexX] && buttonsarr[i,IndexX]!= this)
						{
							// Assigning a Vector2 sets z to 0.
							buttonsarr[i,IndexX].transform.localPosition = new Vector2(buttonsarr[i,IndexX].transform.localPosition.x, buttonsarr[i,IndexX].transform.localPosition.y - hy);

							buttonsarr[i,IndexX].hasChangePosY = buttonsarr[i,IndexX].hasChangePosY - hy ;
						}
						
					}





					TVBtn bestYBtn = myControlUITV.GetBestYBtn();

					// Only for the GetBestYBtn button: it scrolls by hy at once when the scroll
					// bar is past 0.8. Otherwise it scrolls only if the panel's world y is within
					// 0.6 of corners[0].y, which is bottom-left in NGUI's corner order.
					if(bestYBtn == this)
					{
                        if (_scrollview.verticalScrollBar != null && _scrollview.verticalScrollBar.value > 0.8)//如果最后复滚动条滚到到底 直接修正选中的位置使他往下滚动修正好所有打开的界面按钮
					    {
						   
							SpringPanelScrollView(0,hy);
							
						}
						else
						{
							Vector3[] corners = _scrollview.panel.worldCorners;	
							float top = corners[0].y;
							float bottom = corners[1].y;
							
							float choospy = transform.FindChild ("ChoosePanel").position.y;
							if(choospy - 0.6f <= top)
							{
								SpringPanelScrollView(0,hy);
							}
							
						}
					}
					
								
					
					
				}
			}
			hasOpenChoosePanel = true;
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Undoes openChoosePanel. Expects a "ChoosePanel" child, whose lookup is used without a check.
	/// </summary>
	public void CloseChoosePanel()
	{
		if (chooseEffect != null && chooseEffect.transform.FindChild ("choosep")) {
			chooseEffect.transform.FindChild ("choosep").gameObject.SetActive (false);
			
			if(chooseEffect.transform.FindChild ("Sprite (1)"))
				chooseEffect.transform.FindChild ("Sprite (1)").gameObject.SetActive (true);

			if(chooseEffect.transform.FindChild ("Sprite"))
				chooseEffect.transform.FindChild ("Sprite").gameObject.SetActive (true);
		}

		if (transform.FindChild ("NOChoosePanel") && !transform.FindChild ("NOChoosePanel").gameObject.activeSelf) {
		
			transform.FindChild ("NOChoosePanel").gameObject.SetActive (true);

		}
		
		if(transform.FindChild ("ChoosePanel").gameObject.activeSelf)
		{
			transform.FindChild ("ChoosePanel").gameObject.SetActive (false);
			float hy = transform.FindChild ("ChoosePanel").gameObject.GetComponent<UISprite>().localSize.y;
			float hx =  transform.FindChild ("ChoosePanel").gameObject.GetComponent<UISprite>().localSize.x;
			
			if(isScrollViewBTN && myControlUITV.GetComponent<UIScrollView>())
			{
				UIScrollView _scrollview = myControlUITV.GetComponent<UIScrollView>();
				if(_scrollview.canMoveVertically)
				{
					TVBtn[,] buttonsarr = myControlUITV.getbuttons2v();

					for(int i = IndexY+ 1 ;i < buttonsarr.GetLength(0) ;i ++)
					{
						
						if(IndexX <buttonsarr.GetLength(1) && i < buttonsarr.GetLength(0) && buttonsarr[i,IndexX]&& buttonsarr[i,IndexX]!= this)
						{
							// Subtracting the negative shift restores the position. With y -400
							// and hasChangePosY -100, y returns to -300 and the shift resets to 0.
							buttonsarr[i,IndexX].transform.localPosition = new Vector2(buttonsarr[i,IndexX].transform.localPosition.x, buttonsarr[i,IndexX].transform.localPosition.y - buttonsarr[i,IndexX].hasChangePosY);

							buttonsarr[i,IndexX].hasChangePosY = 0 ;
						}
						
					}
					
				}
			}

			hasOpenChoosePanel = false;
			
		}
	}

}

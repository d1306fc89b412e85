/*
 * Runs a leaderboard and rewards screen drawn with Unity's immediate-mode GUI. Start loads
 * textures and styles, picks a layout for the screen orientation and asks GCManager for either the
 * weekly leaderboard or the reward list. Update applies touch scrolling with inertia every frame;
 * when GCManager raises leaderBoardReady it rebuilds every list from GCManager's data and selects
 * the list for the chosen period. Draw renders nothing until the first batch has arrived, and its
 * GUI calls are valid only during an OnGUI pass. Its tab and period buttons either show a cached
 * list or send a new request, whose answer comes back through Update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GCLeaderBoard : ScriptableObject
{
	/// <summary>
	/// One drawn row; itemPos is the row rectangle in the layout coordinates that GCGUIExt and
	/// GCInfo.Converter take.
	/// </summary>
	private struct LBItem
	{
		public string 	itemName; 
		public string 	itemScore;
		public string	link;
		public Texture2D	itemImage;
		public Rect		itemPos;
		public bool 	locked;
	}
	/// <summary>
	/// Monthly is the period shown under the "TODAY" button, backed by todayList and the
	/// LeaderMonthly call.
	/// </summary>
	private enum LeaderType
	{
		Monthly,
		Week,
		AllTime,
	}
	
	private enum State
	{
		leaderBoard,
		achievementList,
	}
	
	private const float inertiaDuration = 0.5f;
	public Rect 		panelRect = new Rect(119,390,562,640);
	public Rect 		leaderButRect = new Rect(120,390,275,58);
	public Rect 		achieveButRect = new Rect(395,390,275,58);
	/// <summary>
	/// Recomputed from panelRect on every Scroll call so that touches can be tested in screen
	/// pixels.
	/// </summary>
	public Rect			panelTemplate;
	
	private float 		scrollVelocity;
	private float 		timeTouchPhaseEnded;
	private Vector2		scrollPosition;
	
	public Rect 		startPos = new Rect(120, 230, 550, 110);
	private State		currentTab;
	/// <summary>
	/// Starts at Week, matching the LeaderWeekly request that Start sends for the leaderboard tab.
	/// </summary>
	private LeaderType	_leaderType = LeaderType.Week;
	private Rect		scrollRect;
	
	/// <summary>
	/// Set only in Update when the first data batch arrives; until then Draw draws nothing.
	/// </summary>
	private bool 		readyToDisplay;
	public Rect			logoRect = GCGUIExt.PortraitLogoRect();
	public Rect			gcPointRect = new Rect(100,155,250,50);
	
	private Texture2D	bgImage;
	private Texture2D	logo;
	private Texture2D	textFrame;
	private Texture2D	loginBG;
	private Texture2D	panel;
	private Texture2D	leaderTabActive;
	private Texture2D	achievTabActive;

    private Texture2D tabsPanel;
    public Rect tabsPanelRect = new Rect(120, 460, 555, 75);
    public Rect todayTabRect = new Rect(165, 475, 115, 45);
    public Rect weeklyTabRect = new Rect(345, 475, 115, 45);
    public Rect alltimeTabRect = new Rect(520, 475, 115, 45);
	private GUIStyle 	buttonStyle;
	private	GUIStyle 	redStyle;
	private	GUIStyle 	emptyStyle;
	private	GUIStyle 	scoreStyle;
    public Rect okRect = new Rect(278, 1040, 212, 68);
    private GUIStyle okButton;
    private GUIStyle leaderButton;
    private GUIStyle achieveButton;
	
    private GUIStyle empty;
	
	/// <summary>
	/// Last touch y in top-down screen pixels, so the next Moved event can measure its delta.
	/// </summary>
	private float		_Y;
	/// <summary>
	/// Signed per-frame scroll step that Scroll subtracts from scrollPosition.y; during inertia its
	/// sign keeps the last drag direction.
	/// </summary>
	private float 		diff;
	private float 		_speed;
	private float 		acc;
	private bool		_autoSlide;
	
	private List<LBItem>	itemList;
	private List<LBItem>	allTime;
	private List<LBItem>	weeklyList;
	private List<LBItem>	todayList;
	private List<LBItem>	currentList;
	/// <summary>
	/// Placeholder rows from SetList, read only for their positions, which size the scroll content
	/// in Draw.
	/// </summary>
	private List<LBItem>	posList;
	
    public void Start ()
    {
		bgImage		= Resources.Load("GcLogin/BG") as Texture2D;
		logo		= Resources.Load("GcLogin/GC_logo") as Texture2D;
		textFrame	= Resources.Load("GcLeader/Box_outline") as Texture2D;
		panel		= Resources.Load("GcLeader/Achievement_LB_BG") as Texture2D;
		loginBG		= Resources.Load("GcLogin/Text_BG") as Texture2D;
		leaderTabActive = Resources.Load("GcLeader/Leaderboard_on") as Texture2D;
		achievTabActive = Resources.Load("GcLeader/Achievement_on") as Texture2D;
        tabsPanel       = Resources.Load("GcLeader/Monthly_BG") as Texture2D;
		
		itemList	 = new List<LBItem>();
		allTime 	 = new List<LBItem>();
		todayList	 = new List<LBItem>();
		weeklyList 	 = new List<LBItem>();
        currentList  = new List<LBItem>();
		posList 	 = new List<LBItem>();
        
        okButton = new GUIStyle();
        okButton.normal.background = Resources.Load("GcLogin/ok_off") as Texture2D;
        okButton.active.background = Resources.Load("GcLogin/ok_on") as Texture2D;
        okButton.hover.background = Resources.Load("GcLogin/ok_on") as Texture2D;
        
        leaderButton = new GUIStyle();
        leaderButton.normal.background = Resources.Load("GcLeader/Leaderboard_off") as Texture2D;
        leaderButton.active.background = Resources.Load("GcLeader/Leaderboard_on") as Texture2D;
        leaderButton.hover.background = Resources.Load("GcLeader/Leaderboard_on") as Texture2D;
        
        achieveButton = new GUIStyle();
        achieveButton.normal.background = Resources.Load("GcLeader/Reward_off") as Texture2D;
        achieveButton.active.background = Resources.Load("GcLeader/Reward_on") as Texture2D;
        achieveButton.hover.background = Resources.Load("GcLeader/Reward_on") as Texture2D;
        
        redStyle = new GUIStyle();
        redStyle.normal.background = Resources.Load("GcLeader/Thisweek_btn") as Texture2D;
        redStyle.normal.textColor = Color.white;
        redStyle.alignment = TextAnchor.MiddleCenter;
        
        emptyStyle = new GUIStyle();
        emptyStyle.alignment = TextAnchor.MiddleCenter;
        
        empty = new GUIStyle();
        empty.normal.textColor = Color.white;
        empty.active.textColor = Color.white;
        empty.alignment = TextAnchor.MiddleCenter;
        
        buttonStyle = new GUIStyle();
        buttonStyle.normal.textColor = Color.white;
        buttonStyle.alignment = TextAnchor.MiddleLeft;
        
        scoreStyle = new GUIStyle();
        scoreStyle.normal.textColor = Color.white;
        scoreStyle.alignment = TextAnchor.MiddleRight;
        
        scrollPosition = new Vector2();
        
		diff = 0;
		_speed = 0;
		acc = 0;
        
		// At this point currentTab still holds its default, leaderBoard, so SetRect picks the
		// leaderboard scroll area; the reward branch below overrides it.
		SetRect();
		
		if(GCInfo.leaderTab == GCInfo.TabToShow.Leader)
		{
			GCManager.MakeCall(GCManager.APICall.LeaderWeekly);
			currentTab = State.leaderBoard;
		}
		else
		{
			GCManager.MakeCall(GCManager.APICall.RewardList);
			
			currentTab = State.achievementList;
			
			if(GCInfo.portraitMode)
			{
				// Same reward-tab scroll areas that SetRect uses, reapplied because SetRect ran
				// before currentTab was set.
				scrollRect = new Rect(0, 450, 900, 580);
			}
			else
			{
				scrollRect = new Rect(0, 120, 1300, 580);
			}
		}
	}
	
	void SetRect()
	{		
		if(GCInfo.portraitMode)
		{
			panelRect = new Rect(119,390,562,640);
			leaderButRect = new Rect(120,390,275,58);
	        achieveButRect = new Rect(395,390,275,58);
            startPos = new Rect(120, 120, 550, 110);
			logoRect = GCGUIExt.PortraitLogoRect();
        	gcPointRect = new Rect(100,155,250,50);
			tabsPanelRect = new Rect(120, 460, 555, 75);
            todayTabRect = new Rect(119, 475, 185, 45);
			weeklyTabRect = new Rect(305, 475, 185, 45);
			alltimeTabRect = new Rect(490, 475, 185, 45);
			okRect = new Rect(278, 1040, 212, 68);
			if(currentTab == State.leaderBoard)
			{
				scrollRect = new Rect(0, 535, 900, 480);
			}
			else
			{
				scrollRect = new Rect(0, 450, 900, 580);
			}
		}
		else
		{
			panelRect = new Rect(290,80,700,640);
			leaderButRect = new Rect(290,80,350,58);
	        achieveButRect = new Rect(640,80,350,58);
            startPos = new Rect(295, 140, 690, 110);
			logoRect = new Rect(0,0,0,0);
        	gcPointRect = new Rect(5,80,250,50);
			tabsPanelRect = new Rect(295, 160, 695, 75);
            todayTabRect = new Rect(290, 175, 232, 45);
			weeklyTabRect = new Rect(523, 175, 232, 45);
			alltimeTabRect = new Rect(756, 175, 232, 45);
			okRect = new Rect(1021, 706, 171, 72);
			if(currentTab == State.leaderBoard)
			{
				scrollRect = new Rect(0, 230, 1300, 460);
			}
			else
			{
				scrollRect = new Rect(0, 120, 1300, 580);
			}
			
			// Replaces the portrait background loaded in Start, so SetRect must run after those
			// loads.
			bgImage = Resources.Load("GcLogin/BGLS") as Texture2D;
		}
	}
	
    public void Update()
    {
		// Scrolling runs every frame, whether or not new data has arrived.
		Scroll();
		
		if(GCManager.leaderBoardReady)
		{
			// Fresh lists are allocated rather than cleared because currentList may point at one
			// of the old lists.
			allTime 	 = new List<LBItem>();
			todayList	 = new List<LBItem>();
			weeklyList 	 = new List<LBItem>();
			currentList  = new List<LBItem>();
			itemList	 = new List<LBItem>();
			
			scrollPosition.y = 0;
			
			// Each call appends 25 more rows starting from startPos, so the low indices Draw reads
			// keep the same positions.
			SetList();
			SetLeaderList(GCManager.alltimeList, allTime);
			SetLeaderList(GCManager.weeklyList, weeklyList);
			SetLeaderList(GCManager.todayList, todayList);
			SetLeaderList(GCManager.rewardList, itemList);
			
			// Rebuilding fills every period at once, so the shown list follows whichever period
			// the user last picked, even if that request was sent from Draw.
			if(_leaderType == LeaderType.Monthly)
			{
				currentList = todayList;
			}
			else if(_leaderType == LeaderType.AllTime)
			{
				currentList = allTime;
			}
			else
			{
				currentList = weeklyList;
			}
			
	    	// Clearing the flag makes the rebuild happen once per response.
	    	GCManager.leaderBoardReady = false;
			readyToDisplay = true;
			GCManager.loading = false;
		}
    }
	
	public void Draw()
	{
		if(readyToDisplay)
		{
      		GCGUIExt.DrawTexture(new Rect(0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), bgImage);
			GCGUIExt.DrawTexture(logoRect, logo);
			GCGUIExt.DrawTexture(panelRect, panel);			
			
			buttonStyle.padding.left = 5;
       		GCGUIExt.Label(gcPointRect, "GC: " + GCUserDetails.GetInstance().gcPoints, buttonStyle);
			
			if(currentTab == State.leaderBoard && currentList.Count > 0)
			{
		        // Content height is the bottom of the posList row at the last index. For example,
		        // portrait startPos.y 120 with 3 rows gives 120 + 2*115 + 110 = 460.
		        scrollPosition = GUI.BeginScrollView(GCInfo.Converter(scrollRect), scrollPosition, GCInfo.Converter(new Rect(0, 100, 760, posList[currentList.Count-1].itemPos.y + posList[currentList.Count-1].itemPos.height)));
				// Only records which tab texture to show; the textures are drawn after the tab
				// buttons further down.
				leaderTabActive = leaderButton.active.background;
				achievTabActive = achieveButton.normal.background;
				
				for(int i=0; i<currentList.Count; i++)
				{
					LBItem item = currentList[i];
					// Left padding leaves room for the 70-unit image drawn at x + 20.
					buttonStyle.padding.left = GCInfo.ConverterWidth(100);
					buttonStyle.normal.background = textFrame;
            		GCGUIExt.Button(item.itemPos, item.itemName, buttonStyle);
          			
					// The score is right-aligned inside the row shortened by 50 units, keeping it
					// off the frame's right edge.
					Rect	scoreRect = new Rect(item.itemPos.x, item.itemPos.y, item.itemPos.width - 50, item.itemPos.height);
					GCGUIExt.Label(scoreRect, item.itemScore, scoreStyle);
					
					Rect		imageRect = new Rect(item.itemPos.x + 20, item.itemPos.y + 20, 70, 70);
					if(item.itemImage != null)
					{
						GCGUIExt.DrawTextureAspect(imageRect, item.itemImage);
					}
				}
		        
		        GUI.EndScrollView();
			}
			else
			{
				// Also reached on the leaderboard tab while its current list is empty, so the
				// rewards can show there. The guard keeps the posList lookup in range and skips
				// drawing when there are no rewards.
				if(posList.Count >= GCManager.rewardList.Count
					&& posList.Count > 0
					&& GCManager.rewardList.Count > 0)
			    {
			        scrollPosition = GUI.BeginScrollView(GCInfo.Converter(scrollRect), scrollPosition, GCInfo.Converter(new Rect(0, 100, 760, posList[GCManager.rewardList.Count -1].itemPos.y + posList[GCManager.rewardList.Count -1].itemPos.height)));
					leaderTabActive = leaderButton.normal.background;
					achievTabActive = achieveButton.active.background;
						
				    for(int i=0; i< itemList.Count; i++)
				    {
				        LBItem item = itemList[i];
				        // Rows carrying the SetList placeholder name "null" are not drawn.
				        if(item.itemName != "null")
				        {
							buttonStyle.normal.background = textFrame;
							buttonStyle.padding.left = GCInfo.ConverterWidth(100);
				            if(GCGUIExt.Button(item.itemPos, item.itemName, buttonStyle))
				            {
				                // A reward row acts as a button that opens its link.
				                Application.OpenURL(item.link);
				            }
				            
							Rect	scoreRect = new Rect(item.itemPos.x, item.itemPos.y, item.itemPos.width - 50, item.itemPos.height);
							GCGUIExt.Label(scoreRect, item.itemScore, scoreStyle);
							
	            			Rect		imageRect = new Rect(item.itemPos.x + 20, item.itemPos.y + 15, 70, 70);
							if(item.itemImage != null)
							{
								GCGUIExt.DrawTextureAspect(imageRect, item.itemImage);
							}
				        }
				    }
				    
			        GUI.EndScrollView();
				}
			}
			 

			if(currentTab == State.leaderBoard)
            {
                if(GCGUIExt.ButtonSmall(todayTabRect, "TODAY", empty))
                {
                    // A request goes out only when switching to a different period whose list is
                    // empty; otherwise the cached list, even if empty, is shown at once.
                    if(_leaderType != LeaderType.Monthly && todayList.Count == 0)
                    {
                        GCManager.MakeCall(GCManager.APICall.LeaderMonthly);
                        _leaderType = LeaderType.Monthly;
                    }
                    else
                    {
                        currentList = todayList;
                        _leaderType = LeaderType.Monthly;
                    }
                }
                else if(GCGUIExt.ButtonSmall(weeklyTabRect, "WEEKLY", empty))
                {
                    if(_leaderType != LeaderType.Week && weeklyList.Count == 0)
                    {
                        GCManager.MakeCall(GCManager.APICall.LeaderWeekly);
                        _leaderType = LeaderType.Week;
                    }
                    else
                    {
                        _leaderType = LeaderType.Week;
                        currentList = weeklyList;
                    }
                }
                else if(GCGUIExt.ButtonSmall(alltimeTabRect, "ALL TIME", empty))
                {
                    if(_leaderType != LeaderType.AllTime && allTime.Count == 0)
                    {
                        GCManager.MakeCall(GCManager.APICall.LeaderAllTime);
                        _leaderType = LeaderType.AllTime;
                    }
                    else
                    {
                        _leaderType = LeaderType.AllTime;
                        currentList = allTime;
                    }
                }
                
                // Redraws the selected period button on top in redStyle as a highlight; its click
                // result is ignored.
                if(_leaderType == LeaderType.Monthly)
                {
                    GCGUIExt.ButtonSmall(todayTabRect, "TODAY", redStyle);
                }
                else if(_leaderType == LeaderType.Week)
                {
                    GCGUIExt.ButtonSmall(weeklyTabRect, "WEEKLY", redStyle);
                }
                else if(_leaderType == LeaderType.AllTime)
                {
                    GCGUIExt.ButtonSmall(alltimeTabRect, "ALL TIME", redStyle);
                }
            }
			
			// Drawn with a blank label and an empty style as an invisible hit area; the tab
			// texture drawn below covers it.
			if(GCGUIExt.Button(leaderButRect, " ", empty))
			{
				if(currentTab != State.leaderBoard)
				{					
					_leaderType = LeaderType.Week;
					
					if(weeklyList.Count == 0)
					{
						// Clearing the flag first means a stale ready flag cannot trigger a
						// rebuild before this request is answered.
						GCManager.leaderBoardReady = false;
						GCManager.MakeCall(GCManager.APICall.LeaderWeekly);
					}
					else
					{
						currentList = weeklyList;
					}
				}
				
				currentTab = State.leaderBoard;
				if(GCInfo.portraitMode)
				{
					scrollRect = new Rect(0, 535, 900, 480);
				}
				else
				{
					scrollRect = new Rect(0, 230, 1300, 460);
				}
			}
			
			if(GCGUIExt.Button(achieveButRect, " ", empty))
			{
				// The reward list is requested only when switching tabs with no cached rewards.
				if(currentTab != State.achievementList && itemList.Count == 0)
				{					
					GCManager.MakeCall(GCManager.APICall.RewardList);
				}
				
				currentTab = State.achievementList;
				if(GCInfo.portraitMode)
				{
					scrollRect = new Rect(0, 450, 900, 580);
				}
				else
				{
					scrollRect = new Rect(0, 120, 1300, 580);
				}
			}
			
			// Drawn after the hit areas so the highlighted tab images appear on top.
			GCGUIExt.DrawTexture(leaderButRect, leaderTabActive);
			GCGUIExt.DrawTexture(achieveButRect, achievTabActive);
			
            if(GCGUIExt.Button(okRect, " ", okButton))
            {
            	GCManager.ResetLeader();
            	GCManager.GoToPage(GCManager.PageName.NextScene);
				
				// Runs after the page change has been requested, leaving the lists empty for the
				// next visit.
				ClearAllList();
            }
		}
	}
	
	
	/// <summary>
	/// Copies each source item into destList, placing rows 115 units apart from startPos. With
	/// portrait startPos.y 120 the rows sit at 120, 235 and 350, and their 110-unit height leaves a
	/// 5-unit gap. Items are appended, so destList should be fresh or empty.
	/// </summary>
	void SetLeaderList(List<GCManager.GameChangerItem> refList, List<LBItem> destList)
	{
		Rect pos = startPos;
		for(int i=0; i<refList.Count; i++)
		{
			if(i < refList.Count)
			{
				LBItem item = new LBItem();
				item.itemName = refList[i].itemName;
				item.itemImage = refList[i].itemImage;
				item.itemPos = pos;
				item.itemScore = refList[i].itemScore;
				item.link = refList[i].link;
				
				pos.y += 115;
				destList.Add(item);
			}
		}
	}
	
	/// <summary>
	/// currentList usually points at one of the other lists, so clearing it again does no harm.
	/// </summary>
	void ClearAllList()
	{
		itemList.Clear();
		allTime.Clear();
		weeklyList.Clear();
		todayList.Clear();
		currentList.Clear();
		posList.Clear();
	}
	
	/// <summary>
	/// Builds 25 position rows with the same 115-unit spacing as SetLeaderList, so the positions
	/// match the real rows; the name "null" marks them as placeholders.
	/// </summary>
	void SetList()
	{
		Rect pos = startPos;
		for(int i=0; i<25; i++)
		{
			LBItem item = new LBItem();
			item.itemName = "null";
			item.itemImage = loginBG;
			item.itemPos = pos;
			item.itemScore = (i*100).ToString();
			pos.y += 115;
			
			posList.Add(item);
		}
	}
	
	/// <summary>
	/// Turns touch drags inside the panel into scroll steps and keeps sliding after release with a
	/// decaying speed.
	/// </summary>
	void Scroll()
	{
		if(_autoSlide)
		{
			if(Time.deltaTime == 0)
			{
				// A zero frame time means the game is paused; timeScale is set back to 1 so later
				// frames advance.
				Time.timeScale = 1;
			}
			
			// Step size is speed over frame time times 100, capped at 25. For example, _speed 600
			// at 0.02 s gives 600 / 2 = 300, which is cut to 25. The speed then decays by a factor
			// of 0.8 per frame.
			acc = _speed / (Time.deltaTime * 100);
			if(acc > 25)
			{
				acc = 25;
			}
			_speed *= 0.8f;
			
			if(diff < 0)
			{
				diff = -acc;
			}
			else
			{
				diff = acc;
			}

			// _speed is already below 1 here, and one more 0.8 decay keeps it below 1, so this
			// pass always ends the slide and zeroes the step.
			if(_speed < 1)
			{
				acc = _speed / (Time.deltaTime * 100);
				if(acc > 25)
				{
					acc = 25;
				}
				_speed *= 0.8f;
				
				if(diff < 0)
				{
					diff = -acc;
				}
				else
				{
					diff = acc;
				}
				
				if(_speed < 1)
				{
					_autoSlide = false;
					_speed = 0;
					diff = 0;
				}
			}
		}

		panelTemplate = GCInfo.Converter(panelRect);
		foreach (Touch touch in Input.touches)
		{
			// Touch positions start at the bottom left while GUI rectangles start at the top left,
			// so y is flipped. Ended touches count even outside the panel, so a drag that leaves
			// the panel still releases.
			if(panelTemplate.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)) || touch.phase == TouchPhase.Ended)
			{
				if (touch.phase == TouchPhase.Began)
				{
					_autoSlide 	= false;
					diff		= 0;
					_Y			= Screen.height - touch.position.y;
				}
				
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
	            {
	                // Moving the finger down gives a positive delta; subtracting it below makes
	                // the content follow the finger.
	                diff = Screen.height - touch.position.y - _Y;
	                _Y = Screen.height - touch.position.y;
	            }
	            else if (touch.phase == TouchPhase.Ended)
	            {
	                // Release speed is the last frame's delta divided by frame time. For example,
	                // 12 pixels in 0.016 s gives 750.
	                _speed = Mathf.Abs(diff) / Time.deltaTime;
	                
	                // The int cast truncates, so a speed below 1 does not start a slide.
	                if((int)_speed != 0)
	                {
	                	_autoSlide = true;
	                }
	                else
	                {
	                	diff = 0;
	                }
	            }
			}
		}	
		
		// Applied every frame: the finger delta while dragging, the decaying step while sliding,
		// zero otherwise.
		scrollPosition.y -= diff;
	}
}

/*
 * Shows a scrollable grid of other games, with the player's GC points and a continue button that
 * leads to the leaderboard. Each game is an image button that opens its link, with its name drawn
 * beneath. Start loads textures, lays out rects for the current orientation and asks GCManager for
 * the game list. Update polls until GCManager reports the list is ready, and then SetList copies
 * it once into local items with grid positions. Draw renders nothing until that copy exists.
 * Scroll runs every Update and turns touch drags into a vertical scroll offset, with a decaying
 * glide after release.
 */
using UnityEngine;
using System.Collections.Generic;

public class GCListOfGames : ScriptableObject {
	
	Texture2D bgImage, logo;
	Rect logoRect=GCGUIExt.PortraitLogoRect();
	Rect panelRect= new Rect(100,400, 568, 623);
	Texture2D panel, button;
	
	Rect startPos;
	
	Rect scrollEndRect;
	
	GUIStyle buttonStyle;
	GUIStyle scrollStyle;
	
	GUIStyle gcStyle;
	Rect scrollRect=new Rect(170,460, 475, 550);
	
	Rect gcPointRect = new Rect(100, 155, 250, 50);
	GUIStyle skipButton;
	Rect skipRect=new Rect(278,1180,212,68);

	int ObjectsPerRow = 2;

	const float inertiaDuration = 0.5f;
	private float scrollVelocity;
	float timeTouchPhaseEnded;
	
	/// <summary>
	/// One entry per game copied from GCManager.gameList; itemPos is an unscaled layout rect that
	/// Draw hands to GCGUIExt for scaling.
	/// </summary>
	struct GameItem
	{
		public string gameName;
		public Texture2D gameImage;
		public string gameLink;		
		public Rect itemPos;
		public Rect namePos;
	};

	GCJSONObjects jObject;
	List<GameItem> gameList;
	
	public void Start()
	{
		panel = Resources.Load("GcGameList/Veldelor_games_bg") as Texture2D;
		button = Resources.Load("GcGameList/Bg_lower") as Texture2D;
		startPos= new Rect(200, 470, 150, 125);
		gameList = new List<GameItem>();
		buttonStyle = new GUIStyle();
		scrollStyle = new GUIStyle();
		scrollPosition = new Vector2();
		// Resets the drag and glide state so Scroll starts from rest.
		diff=0;
		_speed=0;
		acc=0;
		SetRect();
		// The list arrives later; Update watches GCManager.listOfGamesDone to know when to build
		// it.
		GCManager.MakeCall(GCManager.APICall.ShowGameList);
	}

	public void SetRect()
	{
		// Both branches overwrite the layout rects and reload the background and logo, so calling
		// SetRect again relays out the page; SetList later reads startPos as the first grid cell.
		if(GCInfo.portraitMode){
			logoRect=GCGUIExt.PortraitLogoRect();
			panelRect= new Rect(100,400, 568, 670);
			scrollRect=new Rect(170,460, 900, 597);
			gcPointRect = new Rect(100, 155, 250, 50);
			skipRect=new Rect(278,1180,212,68);
		
			startPos= new Rect(206, 470, 150, 125);
		
			bgImage= Resources.Load("GcLogin/BG") as Texture2D;		
			logo= Resources.Load("GcLogin/GC_logo") as Texture2D;
		}
		
		else 
		{
			startPos= new Rect(250, 170, 150, 125);
			gcPointRect = new Rect(5, 55, 250, 50);
			
			logoRect=new Rect(145,100,990,60);
			panelRect=new Rect(145,100, 990, 523);
			
			scrollRect = new Rect(220, 160, 1380, 450);
			
			skipRect = new Rect(514, 706, 252, 68);
			
			bgImage = Resources.Load("GcLogin/BGL") as Texture2D;
			logo= Resources.Load("GcGameList/ON") as Texture2D;	
		}
		gcStyle = new GUIStyle();
		gcStyle.normal.textColor = Color.white;
		gcStyle.alignment = TextAnchor.MiddleLeft;
		gcStyle.padding.left = 5;
	}

	public void Update()
	{
		// _done makes this block run only on the first frame the list is ready: build the items,
		// clear the loading indicator, request the details.
		if(GCManager.listOfGamesDone && !_done)
		{
			SetList();
			GCManager.loading = false;
			GCManager.MakeCall(GCManager.APICall.RetrieveDetails);
			_done = true;
		}

		Scroll();
	}
	
	
	bool _done = false;
	
	Vector2 scrollPosition;

	public void Draw()
	{
		if(_done)
		{
			GCGUIExt.DrawTexture(new Rect(0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), bgImage);
			GCGUIExt.DrawTexture(panelRect, panel);
			GCGUIExt.DrawTexture(logoRect, logo);
			
			GCGUIExt.Label(gcPointRect, "GC: "+ GCUserDetails.GetInstance().gcPoints, gcStyle);

			// Both the view and the content rect go through GCInfo.Converter; scrollEndRect from
			// SetList sets the content height, and Scroll also moves scrollPosition.
			scrollPosition =GUI.BeginScrollView(GCInfo.Converter(scrollRect),scrollPosition,GCInfo.Converter(scrollEndRect));
			
			for(int i=0;i<gameList.Count;i++)
			{
				GameItem game = gameList[i];
	
				// buttonStyle is shared by all items, and its background is switched to the label
				// texture for each name, so an item with no image is drawn with whatever
				// background the style last had.
				if(game.gameImage!= null)
				{
					buttonStyle.normal.background= game.gameImage;
				}
					buttonStyle.normal.textColor= Color.white;
				buttonStyle.alignment= TextAnchor.UpperLeft;
			
				if(GCGUIExt.AspectButton(game.itemPos, " ", buttonStyle , button))
				{
					Application.OpenURL(game.gameLink);
				}
				
				// The name label sits directly under the on-screen button rect, 45 high and 5
				// wider than it.
				Rect buttonRect = GCGUIExt.GetAspectbuttonRect(game.itemPos);
				
				buttonStyle.normal.background = button;
				buttonStyle.font = GCGUIExt.getRightFont(GCGUIExt.FontType.Small);
				buttonStyle.wordWrap = true;
				GUI.Label(new Rect(buttonRect.x, buttonRect.y+buttonRect.height, buttonRect.width+5, 45), game.gameName, buttonStyle);
				
			}
			
			
			GUI.EndScrollView();
			if(GCGUIExt.Button(skipRect," ",skipButton))
			{
        		GCInfo.leaderTab = GCInfo.TabToShow.Leader;
				GCManager.GoToPage(GCManager.PageName.LeaderBoard_Page);
			}
			
		}
	}

		private bool _autoSlide;
		private float _speed;
		private float _Y;
		
		private float  acc;
		private float diff;



		private void Scroll(){
			
			if(_autoSlide)	
			{
				if(Time.deltaTime==0)
				{
					Time.timeScale = 1;
				}
				// Glide step: the per-frame move is speed divided by deltaTime times 100, capped
				// at 25, and speed shrinks by 0.8 each frame while diff keeps its sign. Example:
				// speed 300 at deltaTime 0.02 gives 150, capped to 25, and speed becomes 240.
				acc=(_speed)/(Time.deltaTime*100);
				if(acc>25)
				{
					acc=25;
				}
				_speed*=0.8f;
				if(diff<0)
					diff=-acc;
				else
					diff=acc;
				
				// Once speed falls below 1, a second decay step runs in the same frame; if speed
				// is still under 1, the glide ends and diff returns to zero.
				if(_speed<1)
				{
					acc=(_speed)/(Time.deltaTime*100);
					if(acc>25)
					{
						acc=25;
					}
					_speed*=0.8f;
					if(diff<0)
						diff=-acc;
					else
						diff=acc;
					if(_speed<1)
					{
						_autoSlide=false;
						_speed=0;
						diff=0;
					}
				}
				
			}
			foreach(Touch touch in Input.touches)
			{
			
			 if(touch.phase == TouchPhase.Began)
			 {
			 	_autoSlide=false;
			 	diff=0;
			 	// Y is kept top-down (Screen.height minus touch y), so a finger moving down gives
			 	// a positive diff, and the subtraction at the end lowers the scroll offset.
			 	_Y=Screen.height -touch.position.y;
			 }
	
			 else if(touch.phase==TouchPhase.Moved || touch.phase==TouchPhase.Stationary)
			 {
			 	
			 	// diff is the movement since the previous frame, so a stationary finger yields 0.
			 	diff= Screen.height -touch.position.y-_Y;
			 	_Y=Screen.height -touch.position.y;
			 }
			 
			 else if(touch.phase==TouchPhase.Ended)
			 {
					
					// Release speed is the last frame's movement per second, e.g. 6 units over
					// 0.02 s gives 300; a speed whose integer part is nonzero starts the glide,
					// otherwise movement stops.
					_speed= Mathf.Abs(diff)/Time.deltaTime;
					if((int)(_speed)!=0)
					{
						_autoSlide=true;
					}
					else
						diff=0;
					
			 	}
			}


			// Applied every frame, from either a drag or the glide.
			scrollPosition.y-=diff;
		}
		
		
		private void SetList()
		{
			
		
			// pos starts as a copy of startPos and walks the grid, with items 205 apart
			// horizontally and rows 240 apart.
			Rect pos=startPos;//margin 
			
			
			int perRow = ObjectsPerRow;
	
			// Landscape uses four columns, portrait two.
			if(!GCInfo.portraitMode){
		
				perRow = 4;
		
			}

			for(int i=0;i< GCManager.gameList.Count;i++)
			{
				
				// Portrait example: item 0 sits at startPos, item 1 is 205 to the right, and item
				// 2 goes back to startPos.x and 240 lower. In landscape, item 4 is the first on a
				// new row.
				if(i % perRow!=0)
				{
					pos.x += 205;
				}
				else
				{
					if(i!=0 && (i % 2==0))
					{
						pos.x=startPos.x;
						pos.y+= 240;
					}
				}
				
				
				
				GameItem game= new GameItem();
				game.gameName = GCManager.gameList[i].itemName;
				
				// The link opened on tap comes from the itemScore field of the source entry.
				game.gameLink = GCManager.gameList[i].itemScore;
				
				game.gameImage=GCManager.gameList[i].itemImage;
				
				game.itemPos = pos;
				gameList.Add(game);
			}
			
			if(gameList.Count > 0)
			{
				// Content height reaches the bottom of the last item. For example, three portrait
				// items end at 710 + 125 = 835. With no games, scrollEndRect keeps its default.
				scrollEndRect= new Rect(scrollRect.x,scrollRect.y-10,scrollRect.width-45,gameList[gameList.Count-1].itemPos.y+gameList[gameList.Count-1].itemPos.height);
			}
			
			// The continue button style is built only here, so Draw can use it only after _done is
			// set.
			skipButton= new GUIStyle();
			skipButton.normal.background= Resources.Load("GcGameList/Continue_on") as Texture2D;
			skipButton.active.background= Resources.Load("GcGameList/Continue_off") as Texture2D;
			
			skipButton.hover.background = Resources.Load("GcGameList/Continue_off") as Texture2D;
			
			scrollStyle.normal.background= Resources.Load("GcGameList/Scrolling_bg") as Texture2D;
			
		}
		
		
}

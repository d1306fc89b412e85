/*
 * Holds one texture and the screen rectangle it is drawn in, for 2D IMGUI drawing. The Init
 * overloads load or accept the texture and map positions and sizes from a 768x1024 reference space
 * into Screen pixels. Sizes are either stretched separately on each axis or scaled by one shared
 * factor from CalculateCommonMultiplier. The setters then change position, size, tint, alpha,
 * rotation and visibility, and DrawGUI, called during OnGUI, paints the result. Setters convert
 * their arguments from reference space unless isAccordingScreenCoords is true.
 */
using UnityEngine;

/*
The GCImage handles all the 2d Drawing needs in the game
We Initialize the Image with the name.
We then SetSizing and position of the Image 
*/
public class GCImage :ScriptableObject
{
	/// <summary>
	/// DrawGUI copies the texture it just drew into _prevTexture.
	/// </summary>
	public Texture2D _actualTexture,_prevTexture;		// actual image
	public Rect _drawArea;				// Area in Screen Coordinates where the image is to be drawn
	private Color _color;				// color of the image in case we want to color the image
	private float _angle;				// angle of the image if its to be rotated

	private Vector2 _rotationPoint;		// point of rotation of the image
	private bool _isColored;			// true if the color member is to be used
	private Rect _clipAreaRect;			// the rectangle area where the image is to be cliped.
	private bool _isClipped;			// true once SetClipArea has set the clip area
	
	//Referance Height and Width of the device
	private float ORIGINAL_WIDTH		= 768f;
	/// <summary>
	/// Reference space: any value not given in screen coordinates is scaled by Screen.width/768 on
	/// x and Screen.height/1024 on y.
	/// </summary>
	private float ORIGINAL_HEIGHT		= 1024f;
	public Rect _storeRect;
	/// <summary>
	/// When false, SetPosition does nothing, but SetDrawRect and SetSize still change the
	/// rectangle.
	/// </summary>
	public bool _isMovable=true;
	bool _isVisible=true;
	public int id;
	/// <summary>
	/// Set by SetRotationAngle and cleared by SetRotate: while it is true DrawGUI rotates about the
	/// centre, otherwise about the pivot SetRotate stored.
	/// </summary>
	private bool _rotateAroundCenter = false ;
	
	//Methods
	//Initializers

	public void Init (string path, bool isAccordingToAspectRatio = false)
	{
		
		// The sizing below reads the texture's width, so it is skipped when the path names no Texture2D.
		_actualTexture	= (Texture2D)Resources.Load(path);
		
		_angle				= 0f;
		_drawArea.x			= 0f ;
		_drawArea.y			= 0f;
		
		
		
		
		if(!_actualTexture){
			Debug.Log("Failed to load texture");
		}
		// Aspect mode scales both sides by one factor and keeps proportions; otherwise each axis
		// is scaled on its own. On a 1080x1920 screen, a 100x50 texture stretches to 140.6x93.75,
		// but in aspect mode (1080/768 = 1.40625) it becomes 140.6x70.3.
		else if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= _actualTexture.width* commonMultiplier;
			_drawArea.height	= _actualTexture.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (_actualTexture.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (_actualTexture.height/ORIGINAL_HEIGHT);
			}
	}
	
	/// <summary>
	/// Same sizing as the path overload, using a texture the caller already holds.
	/// </summary>
	public void Init (Texture2D texture, bool isAccordingToAspectRatio = false)
	{
		_actualTexture=texture;
		
		
		_angle				= 0f;
		_drawArea.x			= 0f ;
		_drawArea.y			= 0f;
		
		if(!_actualTexture){
			Debug.Log("Failed to load texture");
		}
		else if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= _actualTexture.width* commonMultiplier;
			_drawArea.height	= _actualTexture.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (_actualTexture.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (_actualTexture.height/ORIGINAL_HEIGHT);
			}
	}
	
	/// <summary>
	/// The position is always stretched per axis; only the size follows the aspect flag.
	/// </summary>
	public void Init (Rect rectangle, string path, bool isAccordingToAspectRatio = false) //Adding rect for image position and width/height
	{
		_drawArea.x			= Screen.width* (rectangle.x/ORIGINAL_WIDTH) ;
		_drawArea.y			= Screen.height* (rectangle.y/ORIGINAL_HEIGHT);
		
		if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= rectangle.width* commonMultiplier;
			_drawArea.height	= rectangle.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (rectangle.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (rectangle.height/ORIGINAL_HEIGHT);
			}
		
		_actualTexture		= (Texture2D)Resources.Load(path);
		_angle				= 0f;
		
		if(!_actualTexture){
			Debug.Log("Failed to load texture");
		}	
	}
	
	/// <summary>
	/// Takes the position from x and y and the size from the texture's own pixel size.
	/// </summary>
	public void Init (float x, float y, string path, bool isAccordingToAspectRatio = false) 
	{
		_actualTexture		= (Texture2D)Resources.Load(path);
		
		_drawArea.x			= Screen.width* (x/ORIGINAL_WIDTH) ;
		_drawArea.y			= Screen.height* (y/ORIGINAL_HEIGHT);
		

		if( _actualTexture == null){
			Debug.Log("Failed to load texture");
		}
		else if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= _actualTexture.width* commonMultiplier;
			_drawArea.height	= _actualTexture.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (_actualTexture.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (_actualTexture.height/ORIGINAL_HEIGHT);
			}
		
		_angle				= 0f;
	}
	
	public void Init (Texture2D texture, Rect rectangle, bool isAccordingToAspectRatio = false) //Adding rect for image position and width/height
	{
		
		
		_drawArea.x			= Screen.width* (rectangle.x/ORIGINAL_WIDTH) ;
		_drawArea.y			= Screen.height* (rectangle.y/ORIGINAL_HEIGHT);
		

		if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= rectangle.width* commonMultiplier;
			_drawArea.height	= rectangle.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (rectangle.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (rectangle.height/ORIGINAL_HEIGHT);
			}
		
		_actualTexture			= texture;
		
		
		
		_angle				= 0f;
		
		if( _actualTexture == null){
			Debug.Log ("Failed to load texture:");
		}	
	}

	/// <summary>
	/// name is used only in the load-failure message.
	/// </summary>
	public void Init (Texture2D texture, Rect rectangle, string name, bool isAccordingToAspectRatio = false) //Adding rect for image position and width/height
	{
		
		

		
		_drawArea.x			= Screen.width* (rectangle.x/ORIGINAL_WIDTH) ;
		_drawArea.y			= Screen.height* (rectangle.y/ORIGINAL_HEIGHT);
		


		if( isAccordingToAspectRatio )
		{
			float commonMultiplier = CalculateCommonMultiplier();
			
			_drawArea.width		= rectangle.width* commonMultiplier;
			_drawArea.height	= rectangle.height* commonMultiplier;
		}
		
		else
		{
			_drawArea.width		= Screen.width* (rectangle.width/ORIGINAL_WIDTH);
			_drawArea.height	= Screen.height* (rectangle.height/ORIGINAL_HEIGHT);
			}
		
		
		
		_actualTexture			= texture;
		
		
		
		_angle				= 0f;
		
		if( _actualTexture == null){
			Debug.Log ("Failed to load texture:" + name);
		}
	}
	
	
	public void DrawGUI ()
	{
		
		
		
		// Drawing only on Repaint keeps layout and input passes from drawing the image again. An
		// invisible image draws nothing.
		if(Event.current.type==EventType.Repaint && _isVisible)
		{
			
		
			// The matrix is saved before rotating and restored at the end, so the rotation does
			// not spill into later GUI calls.
			Matrix4x4 storeMatrix = GUI.matrix;
			
			if(_rotateAroundCenter)
			{
				
				// The pivot is recomputed on every draw from the current rectangle, so moving or
				// resizing the image keeps it turning about its centre.
				_rotationPoint.x=_drawArea.x+(_drawArea.width/2);
				_rotationPoint.y=_drawArea.y+(_drawArea.height/2);
			}
			GUIUtility.RotateAroundPivot( _angle, _rotationPoint );
			
			
			// GUI.color is reset to white after drawing, so a tint set by the caller before this
			// call is not restored.
			if( _isColored ) GUI.color=_color;

			if( _isClipped ) ClipImage(_clipAreaRect);
			else GUI.DrawTexture(_drawArea, _actualTexture);
			
			_prevTexture=_actualTexture;

			GUI.color= Color.white;	
			
			GUI.matrix = storeMatrix;
		}
	}
	
	//Properties
	
	// Rotation Area functions
	public void SetRotate(Vector2 position, float angle, bool isAccordingScreenCoords=false)
	{
	
	// Converts the pivot from reference space, then stores it with the angle; 360 is stored as 0.
	if(!isAccordingScreenCoords){
		position.x=Screen.width*(position.x/ORIGINAL_WIDTH)	;
		position.y=Screen.height*(position.y/ORIGINAL_HEIGHT);
	}
		
		
			if(angle == 360)
				angle = 0 ;
				
			_angle = angle ;
			_rotationPoint = position ;
			_rotateAroundCenter = false;
			
			

	}
	public void SetRotationAngle(float angle)
	{
		// Turns on rotation about the centre for every later draw.
		_rotateAroundCenter  = true;
		
			if(angle == 360)
				angle = 0 ;
				
			_angle = angle ;

	}
	
	/// <summary>
	/// Tests the unrotated screen rectangle, whatever the angle or visibility.
	/// </summary>
	public bool Contains(float mouseX,float mouseY){
		Vector2 point= new Vector2(mouseX,mouseY);
		if(_drawArea.Contains(point)){
			return true;
		}
		return false;
	}
	
	//Clipping
	public void SetClipArea(Rect clipArea,bool isAccordingScreenCoords=false)
	{
		// The stored rectangle is used by ClipImage, which DrawGUI calls from now on.
		_isClipped = true;
		if(!isAccordingScreenCoords){
			_clipAreaRect.x			= Screen.width*(clipArea.x/ORIGINAL_WIDTH);
			_clipAreaRect.y			= Screen.height* (clipArea.y/ORIGINAL_HEIGHT);
			_clipAreaRect.width		= Screen.width* (clipArea.width/ORIGINAL_WIDTH);
			_clipAreaRect.height	= Screen.height* (clipArea.height/ORIGINAL_HEIGHT);
		}
		else{
			_clipAreaRect=clipArea;
		}
			
	}
	
	/// <summary>
	/// Draws only the part of _drawArea inside the clip rectangle. The width and height locals hold
	/// the right and bottom edges, and texture coordinates start at the bottom left. For example,
	/// draw area (0,0,100,100) with clip (50,0,100,80) gives the screen rect (50,0,50,80) and UV
	/// (0.5,0.2,0.5,0.8), since the 20 clipped off the bottom make texYPos 20/100.
	/// </summary>
	private void ClipImage(Rect clipAreaRect)
	{
		
		// The comparisons are strict, so an image that only touches the clip edge is not drawn.
		if(_drawArea.x + _drawArea.width> clipAreaRect.x && _drawArea.y + _drawArea.height > clipAreaRect.y &&
		   _drawArea.x < clipAreaRect.x + clipAreaRect.width && _drawArea.y < clipAreaRect.y + clipAreaRect.height ) 
		{	
			
			float xPos = _drawArea.x ;
			float yPos = _drawArea.y ;
			float width = _drawArea.x + _drawArea.width ;
			float height = _drawArea.y + _drawArea.height ;
 
			if( xPos < clipAreaRect.x)
				xPos = clipAreaRect.x ;
			
			if( yPos < clipAreaRect.y)
				yPos = clipAreaRect.y ;
				
			if( width > clipAreaRect.x + clipAreaRect.width)
				width = clipAreaRect.x + clipAreaRect.width ;
				
			if( height > clipAreaRect.y + clipAreaRect.height)
				height = clipAreaRect.y + clipAreaRect.height ;
				
			float texProportionWidth = (width - xPos)/_drawArea.width;
			float texProportionHeight = (height - yPos)/_drawArea.height;
			
			float texXPos = 0.0f, texYPos = 0.0f;
			
			if(_drawArea.x < clipAreaRect.x){
				texXPos = (clipAreaRect.x - _drawArea.x)/_drawArea.width;
			}
			
			if(_drawArea.y + _drawArea.height > clipAreaRect.y + clipAreaRect.height){
				texYPos = (_drawArea.y + _drawArea.height - (clipAreaRect.y + clipAreaRect.height))/_drawArea.height;
			}
			GUI.DrawTextureWithTexCoords(new Rect(xPos, yPos, width - xPos, height - yPos), _actualTexture, new Rect(texXPos, texYPos, texProportionWidth, texProportionHeight));
			
			
		}
	}

	
	
	
	
	
	
	
	
	
	// Texture functions
	public Texture2D GetTexture()
	{
		return _actualTexture ;
	}
	
	public void SetAlpha(float alphaValue)
	{
		// The red, green and blue come from whatever GUI.color is active when this is called, not
		// when the image is drawn.
		_color					=	GUI.color;
		_color.a				=	alphaValue;
		
		_isColored				=	true;
	}
	
	public float GetAngle()
	{
		return _angle ;
	}
	
	public void SetVisible(bool isVisible){
		_isVisible=isVisible;
	}
	
	public bool IsVisible(){
		return _isVisible;
	}


	//Other Functions
	public void SetColor(float r, float g, float b, float a)
	{
		// It starts from GUI.color, but all four channels are then overwritten.
		_color = GUI.color	;
		_color.r			= r;
		_color.g			= g;
		_color.b			= b;
		_color.a			= a;
		
		_isColored			= true;
	}
	
	public void SetColor(Color colour)
	{
		_color					= GUI.color	;
		_color.r				= colour.r;
		_color.g				= colour.g;
		_color.b				= colour.b;
		_color.a				= colour.a;
		
		_isColored				= true;
	}
	
	public void RemoveColor()
	{
		// The stored colour is kept, so a later draw uses it again only after SetColor or
		// SetAlpha.
		_isColored				= false;
	}

	public void SetSize(float width, float height,bool isAccordingScreenCoords=false)
	{
		if(!isAccordingScreenCoords){
			_drawArea.width				=Screen.width*(width/ORIGINAL_WIDTH);
			_drawArea.height			=Screen.height*(height/ORIGINAL_HEIGHT);
		}
		else{
			_drawArea.width				=width;
			_drawArea.height			=height;
		}
		
	}
	
	public void SetPosition(float x, float y, bool isAccordingScreenCoords=false)
	{
		if(_isMovable){
			if(!isAccordingScreenCoords){
				_drawArea.x	= Screen.width*(x/ORIGINAL_WIDTH);
				_drawArea.y = Screen.height*(y/ORIGINAL_HEIGHT);
			}	
			else{
				_drawArea.x	=x;
				_drawArea.y =y;
			}
		}
	}
	
	public void SetDrawRect(Rect drawArea, bool isAccordingScreenCoords=false)
	{
		
		if(!isAccordingScreenCoords){
			_drawArea.x 		= Screen.width*(drawArea.x/ORIGINAL_WIDTH) ;
			_drawArea.y			= Screen.height*(drawArea.y/ORIGINAL_HEIGHT);
			_drawArea.width		= Screen.width*(drawArea.width/ORIGINAL_WIDTH) ;
			_drawArea.height	= Screen.height* (drawArea.height/ORIGINAL_HEIGHT);
		}
		else{
			_drawArea=drawArea;
		}
		
	}
	
	public Rect GetDrawRect()
	{
		return _drawArea;
	}

	public Vector2 GetPos()
	{
		return new Vector2(_drawArea.x,_drawArea.y) ;
	}
	
	private float CalculateCommonMultiplier()
	{
		// A screen wider than 3:4 scales by height so the image fits vertically, and a narrower
		// one scales by width. At exactly 3:4 both factors are equal: for 1536x2048, each is 2.
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		float globalAspectRatio = ORIGINAL_WIDTH/ORIGINAL_HEIGHT;
		float localAspectRatio = (float) screenWidth/ screenHeight;
		
		float commonMultiplier = 1.0f;	// Used to update the width and height
		
		if( localAspectRatio > globalAspectRatio )
		{
			commonMultiplier = screenHeight/ORIGINAL_HEIGHT;
			return commonMultiplier;
		}
		
		if(localAspectRatio < globalAspectRatio )
		{
			commonMultiplier = screenWidth/ORIGINAL_WIDTH;	
		return commonMultiplier;
		}
		
		commonMultiplier = screenWidth/ORIGINAL_WIDTH;
		return commonMultiplier;
		
		
	}
	
	
}

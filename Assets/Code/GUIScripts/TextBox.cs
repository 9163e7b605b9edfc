/*
 * Shows a modal box holding either a text label or an image, with an optional bobbing up/down
 * arrow and yes/no buttons, laid out in a 480×320 reference space scaled to the real screen.
 * Show(true) activates the object, plays the show sound and restarts a reveal counter that OnGUI
 * uses to widen the box each call, drawing buttons and arrow only once fully open. While shown,
 * Update converts the first new touch to GUI coordinates and UpdateInput sends it to
 * callback_onYesNo or callback_onTouched. Awake must run before SetText or Show, since it fetches
 * the label style and caches the GameObject.
 */
using UnityEngine;

[System.Serializable]
public class TextBox : MonoBehaviour
{	
	public GUISkin guiSkin;
	GUIStyle labelGUIStyle;
	
	
	public Texture arrowUpTexture;
	public Texture arrowDownTexture;
		
	//Show yes no button
	public Texture yesButtonTexture;
	public Texture noButtonTexture;
	
	//Sound
	public AudioSource audioObj;
	public AudioClip buttonSound;
	public AudioClip soundOnShow;
		
		
	/// <summary>
	/// Cached in Awake; Show toggles its active flag.
	/// </summary>
	GameObject gameObj;
	
	string textContent;	
	Texture imageContent;
	Rect drawRect;

	bool show = false;
	/// <summary>
	/// Reveal fraction from 0 to 1, reset by Show and raised by 0.05 per OnGUI call, so full width
	/// takes at least 20 calls.
	/// </summary>
	float showStartTimeCounter = 0;

	//Yes or No Button (spotlight. etc)
	bool showYesNoButton = false;
	/// <summary>
	/// Given in 480×320 units; Awake rescales both in place, so afterwards they hold screen pixels.
	/// </summary>
	Rect yesButtonRect = new Rect(116, 220, 64, 32);
	Rect noButtonRect = new Rect(300, 220, 64, 32);
	
	
	//Show Arrow(spotlight)
	int showArrow = 0;	//none=0, up=1, down=2.	
	Rect arrowRect;
	float arrowAnimCounter = 0;

	//time
	float timeOnShow = 0;
	
	//Tap이 되면 사라지는 기능이 있는 TextBox
	Rect closeRect = new Rect(0, 90, 480, 230);

	//Call Back functions
	public delegate void CallBack_OnTouched();
	public CallBack_OnTouched callback_onTouched;
	
	public delegate void CallBack_OnYesNo(bool bYesNo);
	public CallBack_OnYesNo callback_onYesNo;
	
	/// <summary>
	/// Defaults the callbacks to the virtual EventFunc methods so a subclass can override those;
	/// ToolTip replaces the delegates directly.
	/// </summary>
	public TextBox()
	{
		callback_onTouched = EventFunc_OnTouched;
		callback_onYesNo = EventFunc_OnYesNo;
	}
	
	public virtual void EventFunc_OnTouched(){}
	
	public virtual void EventFunc_OnYesNo(bool bYesNo){}

	public bool IsShow()
	{
		return this.show;
	}
	
	public float GetTimeOnShow()
	{
		return this.timeOnShow;
	}
	
	
	public void Show(bool isShow)
	{
		show = isShow;
		gameObj.active = isShow;
		
		if(show)
		{
			this.audioObj.clip = this.soundOnShow;
			this.audioObj.Play();
			
			this.timeOnShow = Time.realtimeSinceStartup;			//Event : text box show time	
		}
		else{
			// Hiding drops the content, buttons and arrow so the next Show starts empty.
			this.textContent = null;
			if(this.imageContent != null)
				imageContent = null;
			
			this.ShowYesNoButton(false);
			
			this.showArrow = 0;
		}
		
		this.showStartTimeCounter = 0;
	}
	
	public void ShowArrow(Vector2 pos)
	{

		// pos is in 480×320 units; the upper half gets an up arrow starting at pos, the lower half
		// a down arrow ending there, e.g. (240,100) gives (224,100,32,64) and (240,200) gives
		// (224,136,32,64) before scaling.
		if(pos.y < 160)
		{
			this.showArrow = 1;
			this.arrowRect = new Rect( pos.x-16, pos.y, 32, 64);
		}
		else
		{
			this.showArrow = 2;
			this.arrowRect = new Rect( pos.x-16, pos.y-64, 32, 64);			
		}
		
		arrowRect = this.AdjustRectAndSize(arrowRect);
		
		this.arrowAnimCounter = 0;
	}
	
	
	public void PlayButtonSound()
	{
		this.audioObj.clip = this.buttonSound;
		this.audioObj.Play();
	}
	
	
	public void ShowYesNoButton(bool isShow)
	{
		this.showYesNoButton = isShow;
	}	
	
	public void SetText(string text)
	{
		this.imageContent = null;
				
		this.textContent = text;
		
		GUIContent contentForCalc = new GUIContent(text);
		
		// Measured at 350 screen pixels wide; a result under 30 px means a single line, so the box
		// shrinks to the text's natural width.
		float width = 350;
		float height = this.labelGUIStyle.CalcHeight(contentForCalc, width);
		
		if(height < 30){
			float minWidth, maxWidth;
			this.labelGUIStyle.CalcMinMaxWidth(contentForCalc, out minWidth, out maxWidth);		
			width = (int)maxWidth;
		}
	
		
		// Centred on the actual screen, in screen pixels, with no reference-space scaling.
		this.drawRect = new Rect(Screen.width*0.5f-width*0.5f, Screen.height*0.5f-height*0.5f, width, height);
	}
	
	public void SetImage(Texture image)
	{
		this.textContent = null;
		
		this.imageContent = image;
		
		// Centred on the reference midpoint (240,160), then position and size are scaled together.
		this.drawRect = new Rect(240-image.width*0.5f, 160-image.height*0.5f, image.width, image.height);
		this.drawRect = AdjustRectAndSize(drawRect);
	}
	
	public virtual void Awake()
	{
		labelGUIStyle = guiSkin.GetStyle("Label");
		
		this.gameObj = this.gameObject;
		
		yesButtonRect = AdjustRectAndSize(yesButtonRect);
		noButtonRect = AdjustRectAndSize(noButtonRect);
	}
	
	public virtual void Update()
	{
		//TextBox가 시작되면 Touch Event가 전달되지 않도록 한다.
		if(!show)
			return;
		
		// Only the first finger at its Began phase counts, giving one event per tap; y is flipped
		// because touch origin is bottom-left and GUI origin top-left.
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
			Vector2 firstFingerTouchPoint = Input.touches[0].position;					
			firstFingerTouchPoint.y = Screen.height - firstFingerTouchPoint.y;
			
			this.UpdateInput(firstFingerTouchPoint);
		}
	}
	
	//just update(for one touch, y=0 point is left bottom)
	public virtual void UpdateInput(Vector2 pos)
	{
		// Taps are accepted as soon as show is true, even before the buttons are drawn; with
		// buttons, taps outside both rects do nothing, without them any tap fires
		// callback_onTouched.
		if(this.showYesNoButton) //Button if Yes or No button exists
		{
			//Yes Button
			if(yesButtonRect.Contains(pos)){
				this.PlayButtonSound();
				this.callback_onYesNo(true);
			}

			//No Button
			if(noButtonRect.Contains(pos)){
				this.PlayButtonSound();
				this.callback_onYesNo(false);
			}
		}
		else
		{
			this.PlayButtonSound();
			this.callback_onTouched();
		}
	}
	

	public virtual void OnGUI()
	{
		if(show)
		{
			this.showStartTimeCounter += 0.05f;
			if(showStartTimeCounter > 1)
				showStartTimeCounter = 1;
				
			Rect shownRect = drawRect;
			// Only width grows, so text is laid out in the narrower rect while opening.
			shownRect.width = drawRect.width * showStartTimeCounter;
			
			//GUI
			if(this.imageContent != null)
				GUI.DrawTexture(shownRect, imageContent);		
			
			if(this.textContent != null)
				GUI.Label(shownRect, textContent, labelGUIStyle);
			
			//Show Button or Arrow
			if(this.showStartTimeCounter >= 1)
			{
				if(this.showYesNoButton)
				{
					GUI.DrawTexture(this.yesButtonRect, this.yesButtonTexture);
					GUI.DrawTexture(this.noButtonRect, this.noButtonTexture);
				}
				
				if(this.showArrow != 0)
				{
					// 0.02 rad per call, moving the arrow ±10 px, one full swing about every 314
					// calls.
					arrowAnimCounter += 0.02f;
					float sinValue = Mathf.Sin(arrowAnimCounter);
					Rect shownArrowRect = this.arrowRect;
					shownArrowRect.y += sinValue*10;
					
					if(this.showArrow == 1)
						GUI.DrawTexture(shownArrowRect, this.arrowUpTexture);
					else if(this.showArrow == 2)
						GUI.DrawTexture(shownArrowRect, this.arrowDownTexture);
				}
			}
		}
	}
	
	//default coordinate is 480*320
	public virtual Rect AdjustRect(Rect rc)
	{
		// Scales position only; size stays in pixels.
		rc.x = rc.x / 480 * Screen.width;
		rc.y = rc.y / 320 * Screen.height;
		
		return rc;
	}
	
	public virtual Rect AdjustRectAndSize(Rect rc)
	{
		// Scales position and size, e.g. on 960×640 the yes button (116,220,64,32) becomes
		// (232,440,128,64).
		rc.x = rc.x / 480 * Screen.width;
		rc.y = rc.y / 320 * Screen.height;
		rc.width = rc.width / 480 * Screen.width;
		rc.height = rc.height / 320 * Screen.height;		
		
		return rc;
	}
}

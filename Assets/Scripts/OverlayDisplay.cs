/*
 * Draws menu screens with immediate-mode GUI, choosing one by curState: 0 title and best record, 1
 * cycling banners, 2 six save slots, 3 rating image, 4 support image. The Start methods switch the
 * state, activating the object where needed, and every enable resets to the main menu. Layout
 * rects are written for a 480x320 screen and scaled to the real screen once in Awake, so later
 * resolution changes are not followed.
 */
using UnityEngine;

[System.Serializable]
public class OverlayDisplay : MonoBehaviour 
{
//variables configurated from Inspector
public GUISkin guiSkin;
public Rect drawRect;
public Texture titleTexture;
public Texture saveSlotTexture;
public Texture ratingUITexture;
public Texture supportUITexture;

//protected item
protected Texture[] bannerTextures;
protected Texture bannerTextTexture;

protected Rect titleRect = new Rect(20,-5,440,146);
/// <summary>
/// Normalized source rect for the title texture: its full width and its top third.
/// </summary>
protected Rect titleSrcRect = new Rect(0,0.67f,1.0f,0.33f);
	
protected Rect bannerRect = new Rect(0,0,480,320);
protected Rect bannerTextRect = new Rect(0,0,391,175);
	
protected Rect selectSlotTextRect = new Rect(100,10,280,60);
protected Rect saveSlot1stRect = new Rect(8,70,148,96);
	
protected Rect ratingUIRect = new Rect(112,24,256,256);

protected string bestRecordText;

protected GUIStyle labelGUIStyle;
protected GUIStyle slotInfoGUIStyle;
protected GUIStyle selectSlotGUIStyle;
	
protected int curState;

protected float bannerStartTime;
protected string[] saveSlotInfoText;

public OverlayDisplay()
{
	bannerTextures = new Texture[5];
	saveSlotInfoText = new string[6];
}

public virtual void Awake()
{
	labelGUIStyle = guiSkin.GetStyle("Label");
	slotInfoGUIStyle = guiSkin.GetStyle("textarea");
	selectSlotGUIStyle = guiSkin.GetStyle("textfield");
	useGUILayout = false;
	
	// drawRect only moves, keeping the width and height set in the Inspector. The other rects also
	// scale, e.g. on 960x640 titleRect becomes (40,-10,880,292).
	drawRect = AdjustRect(drawRect);
	titleRect = AdjustRectAndSize(titleRect);
	bannerRect = AdjustRectAndSize(bannerRect);
	bannerTextRect = AdjustRectAndSize(bannerTextRect);
	selectSlotTextRect = AdjustRectAndSize(selectSlotTextRect);
	saveSlot1stRect = AdjustRectAndSize(saveSlot1stRect);
	ratingUIRect = AdjustRectAndSize(ratingUIRect);
}
	
public virtual Rect AdjustRect(Rect rc)
{
	rc.x = rc.x/480*Screen.width;
	rc.y = rc.y/320*Screen.height;
	
	return rc;
}
	
public virtual Rect AdjustRectAndSize(Rect rc)
{
	rc.x = rc.x/480*Screen.width;
	rc.y = rc.y/320*Screen.height;
	rc.width = rc.width/480*Screen.width;
	rc.height = rc.height/320*Screen.height;
	
	return rc;
}

public virtual void OnEnable()
{
	StartMainMenu();
}
	
public virtual void OnGUI()
{
	if(curState == 0)
	{
		if(!GameManager.instance.isLiteVersion)
			GUI.Label(drawRect,bestRecordText,labelGUIStyle);
		Graphics.DrawTexture(titleRect, titleTexture, titleSrcRect, 0,0,0,0);
	}
	else if(curState == 1)
	{
		// Each banner shows for 3 seconds and the five loop. After 10 s, 10/3 = 3 shows banner 3;
		// after 16 s, 5 % 5 shows banner 0.
		int currentBanner = (int)(Time.time - bannerStartTime);
		currentBanner = (currentBanner/3) % bannerTextures.Length;
		Graphics.DrawTexture(bannerRect, bannerTextures[currentBanner],new Rect(0,0,1,1),0,0,0,0,new Color(0.25f,0.25f,0.25f));
		GUI.DrawTexture(bannerTextRect,bannerTextTexture);
	}
	else if(curState == 2)
	{
		GUI.Label(selectSlotTextRect,"Select slot",selectSlotGUIStyle);

		Rect rect = saveSlot1stRect;
		// Three slots per row. After slot 2, x returns near the left edge and y drops one row;
		// every other step moves a third of the screen to the right.
		for(int i=0;i<6;i++)
		{
			Graphics.DrawTexture(rect,saveSlotTexture);
			GUI.Label(rect,saveSlotInfoText[i],slotInfoGUIStyle);
			if(i==2)
			{
				rect.x = 0.017f*Screen.width;
				rect.y += 0.325f*Screen.height;
			}
			else		
				rect.x += 0.333f*Screen.width;
		}
	}
	else if(curState == 3)
		GUI.DrawTexture(ratingUIRect,ratingUITexture);
	else if(curState == 4)
		GUI.DrawTexture(ratingUIRect,supportUITexture);		
}
	
public virtual void Update()
{	
	//check a banner end
	if(curState == 1)
	{
		// && binds before ||, so either the first touch ending or a left mouse release ends the
		// banner.
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended
		|| Input.GetMouseButtonUp(0))
		{
			// Textures are released before returning to the menu, and state 0 is set directly.
			UnLoadBanners();
			GameManager.instance.BackToMainMenu();
			curState = 0;
		}
	}
}
	
public virtual void StartBanner()
{
	this.gameObject.active = true;
	curState = 1;
	bannerStartTime = Time.time;
	LoadBanners();
}
	
public virtual void LoadBanners()
{
	for(int i=0;i<5;i++)
	{
		Object tex = Resources.Load("Banner" + "/" + "Banner" + i);
		if(tex == null)
			Debug.Log("null!!");
		bannerTextures[i] = (Texture)tex;
	}
	
	if(Constants.instance.isKoreaVersion)
		bannerTextTexture = (Texture)Resources.Load("Banner" + "/" + "BannerTextKor");
	else
		bannerTextTexture = (Texture)Resources.Load("Banner" + "/" + "BannerText");
}
	
public virtual void UnLoadBanners()
{
	for(int i=0;i<5;i++)
	{
		bannerTextures[i] = null;
	}
	bannerTextTexture = null;
}

public virtual void StartSaveSlotSelection()
{
	curState = 2;
	this.gameObject.active = true;
	// Slot info strings are read once on entry, not refreshed each frame.
	for(int i=0;i<6;i++)
		saveSlotInfoText[i] = SaveData.GetSaveSlotInfo(i);
}
	
public virtual void StartMainMenu()
{
	curState = 0;
	SaveData.LoadBestRecord();
	bestRecordText = "-Best Record-\nStage : " + SaveData.bestStage 
	+ "\nKills : " + SaveData.bestKills + "\nDifficulty : ";
	// Any difficulty other than easy or normal is labeled Hard.
	if(SaveData.bestDifficulty == DifficultyLevel.EASY)
		bestRecordText += "Easy";
	else if(SaveData.bestDifficulty == DifficultyLevel.NORMAL)
		bestRecordText += "Normal";
	else
		bestRecordText += "Hard";
}
	
public virtual void StartRatingUI()
{
	curState = 3;
}

public virtual void StartSupportUI()
{
	curState = 4;
}
}

/*
 * Presents four on/off toggles for music, sound, life count and blood, plus a back button. Init
 * reads the saved states from PlayerPrefs, with music, sound and blood defaulting on and life
 * count defaulting off. RefreshButtonOnOff then repaints every toggle from those flags. A release
 * flips one flag, reports it to the game through MyUIManager's SendMsg methods and repaints; this
 * class reads the keys but never writes them.
 */
using UnityEngine;

public class OptionGUI : GUIScene
{
	protected _Sprite	_background;
	protected _Sprite	_bgmButton;
	protected _Sprite	_soundButton;
	
	protected _Sprite	_lifeCountButton;
	protected _Sprite _bloodButton;
	
	protected _Sprite	_backButton;
	
	protected Rect	bgmOnButtonSrcRect = new Rect(167,867,167,56);
	protected Rect	bgmOffButtonSrcRect = new Rect(167,923,167,56);
	protected Rect	soundOnButtonSrcRect = new Rect(0,925,167,58);
	protected Rect	soundOffButtonSrcRect = new Rect(0,867,167,58);
	
	protected	Rect	lifeCountOnButtonSrcRect = new Rect(512, 987, 180, 36);
	protected	Rect	lifeCountOffButtonSrcRect = new Rect(512, 1024, 180, 36);
	protected Rect bloodOnButtonSrcRect = new Rect(702, 987, 162, 36);
	protected Rect bloodOffButtonSrcRect = new Rect(702, 1023, 162, 36);
	
	protected	Rect	backButtonSrcRect = new Rect(0,1024,150,91);
	protected	Rect	backButtonDownSrcRect = new Rect(150,1024,150,91);
	
	protected	Rect	bgmButtonRect = new Rect(160,20,167,60);
	protected	Rect	soundButtonRect = new Rect(152,80,167,60);
	
	protected	Rect	lifeCountButtonRect = new Rect(152, 150, 180, 36);
	protected Rect bloodButtonRect = new Rect(159, 210, 162, 36);
	
	protected	Rect	backButtonRect = new Rect(175,260,125,72);
	
	protected	bool	_bgmOn = true;
	protected	bool	_soundOn = true;
	protected bool _bloodOn = true;
	protected bool	_lifeCountOn = false;
	
	
	
	public override void Init()
	{
		_background = AddElement(backgroundSrc, backgroundRect, 10.0f);
		// The toggles are made with the single-state AddButton and start on the on image;
		// RefreshButtonOnOff swaps them right after the prefs are read.
		_bgmButton = AddButton(bgmOnButtonSrcRect, bgmButtonRect, 9.0f);
		_soundButton = AddButton(soundOnButtonSrcRect, soundButtonRect, 9.0f);
		_lifeCountButton = AddButton(lifeCountOnButtonSrcRect, lifeCountButtonRect, 9.0f);
		_bloodButton = AddButton(bloodOnButtonSrcRect, bloodButtonRect, 9.0f);
		_backButton = AddButton(backButtonSrcRect, backButtonDownSrcRect, backButtonRect, 9.0f);

		// A stored 1 means on; any other stored value reads as off.
		_bgmOn = (PlayerPrefs.GetInt("BGM_ON", 1) == 1);
		_soundOn = (PlayerPrefs.GetInt("Sound_ON", 1) == 1);
		_lifeCountOn = (PlayerPrefs.GetInt("LifeCount_ON", 0) == 1);
		_bloodOn = (PlayerPrefs.GetInt("Blood_ON", 1) == 1);
		// Runs after the buttons exist, since it looks up each one through GetSpriteButton.
		RefreshButtonOnOff();
		
		Show(false);
	}
	
	protected	void	RefreshButtonOnOff()
	{
		_SpriteButton spr = _spriteUI.GetSpriteButton(_bgmButton);
		if(_bgmOn == true)
		{
			// Only the lower-left UV moves, which works because each on/off pair shares its size.
			// For example, bgm on and off are both 167x56 at x 167, with y 867 versus 923.
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) bgmOnButtonSrcRect.x, (int) bgmOnButtonSrcRect.y);
		}
		else
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) bgmOffButtonSrcRect.x, (int) bgmOffButtonSrcRect.y);
		}
		
		spr = _spriteUI.GetSpriteButton(_soundButton);
		if(_soundOn == true)
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) soundOnButtonSrcRect.x, (int) soundOnButtonSrcRect.y);
		}
		else
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) soundOffButtonSrcRect.x, (int) soundOffButtonSrcRect.y);
		}
		
		spr = _spriteUI.GetSpriteButton(_lifeCountButton);
		if(_lifeCountOn == true)
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) lifeCountOnButtonSrcRect.x, (int) lifeCountOnButtonSrcRect.y);
		}
		else
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) lifeCountOffButtonSrcRect.x, (int) lifeCountOffButtonSrcRect.y);
		}

		spr = _spriteUI.GetSpriteButton(_bloodButton);
		if(_bloodOn == true)
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) bloodOnButtonSrcRect.x, (int) bloodOnButtonSrcRect.y);
		}
		else
		{
			spr.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int) bloodOffButtonSrcRect.x, (int) bloodOffButtonSrcRect.y);
		}
		
		// Also mutes or unmutes the click sound in MyUIManager, so the sound flag takes effect on
		// every scene.
		_myUIManager.IsPlayButtonSound = _soundOn;
	}
	
	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		// The click plays before the toggle, so switching sound off still clicks once, and
		// switching it back on is silent for that tap.
		_myUIManager.PlayButtonSound();
		
		if(sprite == _bgmButton)
		{
			_bgmOn = !_bgmOn;
			_myUIManager.SendMsg_TurnBGM(_bgmOn);
			
			RefreshButtonOnOff();
		}
		else if(sprite == _soundButton)
		{
			_soundOn = !_soundOn;
			_myUIManager.SendMsg_TurnSound(_soundOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _lifeCountButton)
		{
			_lifeCountOn = !_lifeCountOn;
			_myUIManager.SendMsg_TurnLifeCount(_lifeCountOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _bloodButton)
		{
			_bloodOn = !_bloodOn;
			_myUIManager.SendMsg_TurnBlood(_bloodOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _backButton)
		{
			// Always returns to the main menu, unlike the difficulty screen's back button.
			_myUIManager.ChangeToMainMenuGUI();
		}
	}
}

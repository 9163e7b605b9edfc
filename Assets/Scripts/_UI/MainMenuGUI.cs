/*
 * Builds the title menu and routes its button releases to MyUIManager's scene changes. Which
 * buttons exist depends on the manager's _isLiteVersion flag, read once in Init, so either
 * _continueButton or _fullversionButton stays null. _bSaveExist, pushed in through SetSaveExist,
 * decides whether the continue button is visible. The Show override reapplies it after the base
 * class unhides every sprite.
 */
using UnityEngine;

public class MainMenuGUI : GUIScene
{
	protected _Sprite	_background;
	protected _Sprite	_newGameButton;
	protected _Sprite	_continueButton;
	
	protected _Sprite	_fullversionButton;
	
	protected _Sprite	_optionButton;
	protected _Sprite	_tutorialButton;
	
	protected Rect	newGameButtonSrcRect = new Rect(0,582,174,72);
	protected Rect	newGameButtonDownSrcRect = new Rect(174,582,174,72);
	protected Rect	continueButtonSrcRect = new Rect(0,654,174,72);
	protected Rect	continueButtonDownSrcRect = new Rect(174,654,174,72);
	protected	Rect	fullversionButtonSrcRect = new Rect(750, 920, 273, 70);
	protected Rect	optionButtonSrcRect = new Rect(0,726,174,72);
	protected Rect	optionButtonDownSrcRect = new Rect(174,726,174,72);
	protected Rect	tutorialButtonSrcRect = new Rect(0,784,174,68);
	protected Rect	tutorialButtonDownSrcRect = new Rect(174,784,174,68);
	protected	Rect	ratingButtonSrcRect = new Rect(909, 989, 112, 32);
	protected	Rect	ratingButtonDownSrcRect = new Rect(907, 991, 116, 36);
	protected	Rect	supportButtonSrcRect = new Rect(909, 1021, 112, 32);
	protected	Rect	supportButtonDownSrcRect = new Rect(907, 1023, 116, 36);
	
	protected Rect	newGameButtonRect = new Rect(157,90,165,68);
	protected Rect	continueButtonRect = new Rect(157,155,165,68);
	protected	Rect	fullversionButtonRect = new Rect(130, 162, 220, 57);
	protected Rect	optionButtonRect = new Rect(157,220,165,68);
	protected Rect	tutorialButtonRect = new Rect(157,275,165,68);
	protected	Rect	ratingButtonRect = new Rect(0, 288, 112, 32);
	protected	Rect	supportButtonRect = new Rect(0, 255, 112, 32);
	
	protected bool	_bSaveExist = true;
	
	public override void Init()
	{
		// backgroundRect comes from GUIScene.Init, widened to the screen aspect. On 960x640 the
		// width is 321*1.5+1 = 482.5 and x is -(482.5-480)/2 = -1.25, which centres it on the
		// 480-wide layout.
		_background = AddElement(backgroundSrc, backgroundRect, 10.0f);
		_newGameButton = AddButton(newGameButtonSrcRect, newGameButtonDownSrcRect, newGameButtonRect, 9.0f);
		if(_myUIManager._isLiteVersion == false)
		{
			_continueButton = AddButton(continueButtonSrcRect, continueButtonDownSrcRect, continueButtonRect, 9.0f);
		}
		else
		{
			_fullversionButton = AddButton(fullversionButtonSrcRect, fullversionButtonRect, 9.0f);
		}
		_optionButton = AddButton(optionButtonSrcRect, optionButtonDownSrcRect, optionButtonRect, 9.0f);
		
		Show(false);
	}
	
	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		// A release that lands on no sprite stops here, before the click sound.
		if(sprite == null)
		{
			return;
		}
		
		_myUIManager.PlayButtonSound();
		
		if(sprite == _newGameButton)
		{
			_myUIManager.ChangeToSaveSlotGUI(true);
		}
		else if(sprite == _continueButton)
		{
			_myUIManager.ChangeToSaveSlotGUI(false);
		}
		else if(sprite == _optionButton)
		{
			_myUIManager.ChangeToOptionGUI();
		}
		else if(sprite == _tutorialButton)
		{
		}
		else if(sprite == _fullversionButton && _myUIManager._isLiteVersion)
		{
			// On iPhone either Korea flag value opens a store page; on Android only the Korea flag
			// does, and otherwise the tap just plays the sound.
			if(_myUIManager._osType == MyUIManager.OSType.IPHONE)
			{
				if(_myUIManager._isKoreaVersion == true)
				{
					Application.OpenURL("http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=IOS_KR_APP_ID&mt=8");
				}
				else
				{
					Application.OpenURL("http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=IOS_APP_ID&mt=8");
				}
			}
			else if(_myUIManager._osType == MyUIManager.OSType.ANDROID)
			{
				if(_myUIManager._isKoreaVersion == true)
				{
					Application.OpenURL("http://m.tstore.co.kr/userpoc/mp.jsp?pid=TSTORE_PRODUCT_ID");
				}
			}
		}
	}
	
	public override void Show(bool bShow)
	{
		base.Show(bShow);
		
		// Re-hides the continue button after base.Show unhid all sprites; the null check covers
		// the lite build, where no continue button exists.
		if(bShow && _bSaveExist == false && _continueButton != null)
		{
			_spriteUI.SetHidden(_continueButton, true);
		}
	}
	
	public void	SetSaveExist(bool bExist)
	{
		_bSaveExist = bExist;
		
		// The sprite is changed only while this scene is on screen; otherwise the next Show(true)
		// applies the stored flag.
		if(_myUIManager.CurrentGUIScene == this && _continueButton != null)
		{
			_spriteUI.SetHidden(_continueButton, !_bSaveExist);
		}
	}
}

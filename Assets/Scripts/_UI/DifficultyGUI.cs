/*
 * Shows the difficulty choice that follows a new-game save-slot pick. Init builds a background and
 * four two-state buttons through the GUIScene helpers, then hides them; MyUIManager shows the
 * scene when it becomes current. A release on a difficulty button hands a new game to
 * MyUIManager.StartGame, which tears this scene down, and the back button returns to the save-slot
 * screen.
 */
using UnityEngine;

public class DifficultyGUI : GUIScene
{
	protected _Sprite	_background;
	
	protected _Sprite	_easyButton;
	protected _Sprite	_normalButton;
	protected _Sprite	_hardButton;
	
	protected _Sprite	_backButton;
	
	protected Rect	easyButtonSrcRect = new Rect(360,590,132,71);
	protected Rect	easyButtonDownSrcRect = new Rect(360,826,132,71);
	protected Rect	normalButtonSrcRect = new Rect(360,661,132,71);
	protected Rect	normalButtonDownSrcRect = new Rect(360,897,132,71);
	protected Rect	hardButtonSrcRect = new Rect(360,732,132,71);
	protected Rect	hardButtonDownSrcRect = new Rect(360,968,132,71);
	protected Rect	backButtonSrcRect = new Rect(0,1024,150,91);
	protected Rect	backButtonDownSrcRect = new Rect(150,1024,150,91);
	
	protected Rect	easyButtonRect = new Rect(174,40,132,71);
	protected Rect	normalButtonRect = new Rect(174,110,132,71);
	protected Rect	hardButtonRect = new Rect(174,180,132,71);
	protected Rect	backButtonRect = new Rect(190,260,100,57);
	
	public override void Init()
	{
		_background = AddElement(backgroundSrc, backgroundRect, 10.0f);
		_easyButton = AddButton(easyButtonSrcRect, easyButtonDownSrcRect, easyButtonRect, 9.0f);
		_normalButton = AddButton(normalButtonSrcRect, normalButtonDownSrcRect, normalButtonRect, 9.0f);
		_hardButton = AddButton(hardButtonSrcRect, hardButtonDownSrcRect, hardButtonRect, 9.0f);
		_backButton = AddButton(backButtonSrcRect, backButtonDownSrcRect, backButtonRect, 9.0f);
		
		Show(false);
	}
	
	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		// The click sound plays for every release forwarded here, including one on no button,
		// since it runs before the sprite checks.
		_myUIManager.PlayButtonSound();
		
		if(sprite == _easyButton)
		{
			_myUIManager.StartGame(true, DifficultyLevel.EASY);
		}
		else if(sprite == _normalButton)
		{
			_myUIManager.StartGame(true, DifficultyLevel.NORMAL);
		}
		else if(sprite == _hardButton)
		{
			_myUIManager.StartGame(true, 2);
		}
		else if(sprite == _backButton)
		{
			// Passes true so the save-slot screen reopens in new-game mode.
			_myUIManager.ChangeToSaveSlotGUI(true);
		}
	}
}

/*
 * Three menu screens that share one pattern: Init builds a background and buttons with the base
 * scene's helpers and then hides the screen, and OnMouseUp reacts to the released sprite.
 * SaveSlotGUI lays out six save slots and either moves on to difficulty choice for a new game or
 * starts the game from a slot whose saved flag is set. RatingGUI and SupportGUI each add a back
 * button that returns to the main menu.
 */
using UnityEngine;


public class SaveSlotGUI : GUIScene
{
	protected	_Sprite			_background;
	protected	_Sprite			_backButton;
	
	/// <summary>
	/// A 2 by 2 pixel source stretched over the whole slot rect.
	/// </summary>
	protected Rect slotSrcRect						= new Rect( 0f, 300f, 2f, 2f );
	protected Rect backButtonSrcRect				= new Rect( 0f, 1024f, 150f, 91f );
	protected Rect backButtonDownSrcRect			= new Rect( 150f, 1024f, 150f, 91f );
	
	protected Rect slotButtonRect					= new Rect( 0f, 70f, 160f, 96f );
	protected Rect backButtonRect					= new Rect( 190f, 270f, 100f, 57f );
	
	protected	_Sprite[]				_slotButton		= new _Sprite[6];
	
	
	public override	void	Init()
	{
		_background		=	AddElement( backgroundSrc, backgroundRect, 10f );
		
		// Copies the rect so the loop can move it without changing slotButtonRect; slots 0 to 2
		// sit 160 apart in one row, and slots 3 to 5 sit in a second row 104 lower.
		Rect	eachSlotRect	=	new Rect( slotButtonRect );
		for( int i = 0; i < 6; i++ )
		{
			_slotButton[i]	=	     AddButton( slotSrcRect, eachSlotRect, 9f );
			if( i == 2 )
			{
				eachSlotRect.x	=	slotButtonRect.x;	eachSlotRect.y	+=	104f;
			}
			else
			{
				eachSlotRect.x	+=	160f;
			}
			
		}
		
		_backButton	=	AddButton( backButtonSrcRect, backButtonDownSrcRect, backButtonRect, 9f );
		
		Show( false );
	}
	
	public override	void	OnMouseUp( _Sprite sprite, Vector2 pos )
	{
		if( sprite == _backButton )
		{
			this._myUIManager.ChangeToMainMenuGUI();
		}
		else
		{
			for( int i = 0; i < 6; i++ )	// find pressed slot button
			{
				if( sprite == _slotButton[i] )
				{
					// The slot is recorded before either branch, so the difficulty screen or the
					// game start can read it.
					this._myUIManager.SelectedSaveSlot	=	i;
					
					if( this._myUIManager.IsNewGame )
					{
						this._myUIManager.ChangeToDifficultyGUI();
					}
					else
					{
						// PlayerPrefs key "Saved" plus the slot number must hold 1; any other
						// value, or no key, leaves the player on this screen.
						if( PlayerPrefs.GetInt( "Saved"+i, 0 ) == 1 )	// if the save data exists
							this._myUIManager.StartGame( false, 0 );
					}
					break;
				}
			}
		}
	}
	
}



public class RatingGUI : GUIScene
{
	protected	_Sprite			_background;
	protected	_Sprite			_backButton;
	
	protected Rect backButtonSrcRect			= new Rect( 0f, 1024f, 150f, 91f );
	protected Rect backButtonDownSrcRect		= new Rect( 150f, 1024f, 150f, 91f );
	
	protected Rect backButtonRect				= new Rect( 190f, 270f, 100f, 57f );
	
	
	/// <summary>
	/// Only a background and a back button are built, and releasing the back button returns to the
	/// main menu.
	/// </summary>
	public override	void	Init()
	{
		_background		=	AddElement( backgroundSrc, backgroundRect, 10f );
		
		_backButton		=	AddButton( backButtonSrcRect, backButtonDownSrcRect, backButtonRect, 9f );
		
		Show( false );
	}
	
	public override	void	OnMouseUp( _Sprite sprite, Vector2 pos )
	{
		if( sprite == _backButton )
		{
			this._myUIManager.ChangeToMainMenuGUI();
		}
	}	
}

// New Menu
public class SupportGUI : GUIScene
{
	protected	_Sprite			_background;
	protected	_Sprite			_backButton;
	protected	_Sprite			_supportButton;
	
	protected Rect backButtonSrcRect			= new Rect( 0f, 1024f, 150f, 91f );
	protected Rect backButtonDownSrcRect		= new Rect( 150f, 1024f, 150f, 91f );
	protected Rect supportButtonSrcRect			= new Rect( 0f, 300f, 2f, 2f );
	
	protected Rect backButtonRect				= new Rect( 190f, 270f, 100f, 57f );
	protected Rect supportButtonRect				= new Rect( 176f, 200f, 128f, 48f );

	public override	void	Init()
	{
		_background		=	AddElement( backgroundSrc, backgroundRect, 10f );
		_supportButton	=	AddButton( supportButtonSrcRect, supportButtonRect, 9f );
		_backButton		=	AddButton( backButtonSrcRect, backButtonDownSrcRect, backButtonRect, 9f );
		
		
		Show( false );
	}
	
	public override	void	OnMouseUp( _Sprite sprite, Vector2 pos )
	{
		if( sprite == _backButton )
		{
			this._myUIManager.ChangeToMainMenuGUI();
		}
		else if( sprite == _supportButton)
		{
		}
	}
	
}

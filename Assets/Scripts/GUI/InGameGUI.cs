/*
 * Draws and drives the in-game overlay: hearts for hit points, four attack slots with weapon icons
 * and cooldown shading, movement and inventory buttons, a key icon, and two short floating text
 * effects. Init creates every sprite through the UI manager once and then hides the scene, so it
 * must run before any other method. Game code pushes state in through SetMaxHP, SetHP,
 * SetWeaponIcon, RestartCooltime and the Show*Effect calls. Update animates the cooldowns and
 * effects each frame. Input is routed into the embedded Inventory only while it is open, and
 * drag-and-drop choices are reported back through SendMessage.
 */
using UnityEngine;

public class InGameGUI : GUIScene
{
	public static	float	heartSize	=	24f;
	public static	int		weaponIconSize	=	64;
	/// <summary>
	/// Inventory buttons carry userData of this value plus their index (100 to 108), which lets
	/// OnMouseDown tell them apart and recover the inventory index.
	/// </summary>
	public static	int		invenButtonID_Start	=	100;
	
	/// <summary>
	/// Four effect texts stored as 128 by 32 strips stacked 32 pixels apart in the atlas;
	/// ShowItemEffectText picks one by index 0 to 3.
	/// </summary>
	protected	Rect[]			itemEffectSrcRects	= new Rect[]{	new Rect( 896f, 352f, 128f, 32f ),
																new Rect( 896f, 384f, 128f, 32f ),
																new Rect( 896f, 416f, 128f, 32f ),
																new Rect( 896f, 448f, 128f, 32f ), };
	/// <summary>
	/// Filled in Init with UV versions of itemEffectSrcRects, so showing an effect only copies
	/// values.
	/// </summary>
	protected	Rect[]			itemEffectUVRects	= new Rect[4];
	protected	Rect			itemEffectRect		= new Rect( 0, 0, 0, 0 );
	protected	Vector2			itemEffectSize		= new Vector2( 100, 25 );
	
	protected	Rect			criticalEffectSrcRect	= new Rect( 832f, 512f, 192f, 64f );
	protected	Rect			criticalEffectRect		= new Rect( 0f, 0f, 150f, 50f );
	
	protected	Rect			invenButtonSrcRect	= new Rect( 0f, 512f, 425f, 182f );
	protected	Rect			invenButtonRect		= new Rect( 0f, 0f, 210f, 90f );
	
	protected	Rect			rightButtonSrcRect	= new Rect( 284, 110, 110f, 110f );
	protected	Rect			rightButtonDownSrcRect	= new Rect( 394, 110, 110f, 110f );
	protected	Rect			rightButtonRect		= new Rect( 90f, 260f, 60f, 60f );
	
	/// <summary>
	/// Covers the same pixel span as rightButtonSrcRect, x 284 to 394, but is written with a
	/// negative width.
	/// </summary>
	protected	Rect			leftButtonSrcRect	= new Rect( 394, 110, -110f, 110f );
	protected	Rect			leftButtonDownSrcRect	= new Rect( 494, 110, -110f, 110f );
	protected	Rect			leftButtonRect		= new Rect( 10f, 260f, 60f, 60f );
	
	protected	Rect			keyIconSrcRect		= new Rect( 322, 256, 62f, 116f );
	protected	Rect			keyIconRect			= new Rect( 250, 0, 30f, 58f );
	
	protected	Rect			attackButtonSrcRect	= new Rect( 0f, 142f, 142f, 142f );
	protected	Rect			attackButtonDownSrcRect	= new Rect( 0f, 284f, 142f, 142f );
	protected	Rect[]			attackButtonsRect	= new Rect[]{	new Rect( 415f, 260f, 60f, 60f ),
																new Rect( 345f, 260f, 60f, 60f ),
																new Rect( 275f, 260f, 60f, 60f ),
																new Rect( 205f, 260f, 60f, 60f ), };
	
	protected	Rect			defaultWeaponIcon	= new Rect( 512f, 64f, 64f, 64f );
	
	protected	Rect			heartGraySrcRect	= new Rect( 432, 345, 56f, 56f );
	protected	Rect			heartRedSrcRect		= new Rect( 432, 416, 56f, 56f );
	
	
	
	
	private		_Sprite			_itemEffect;
	private		_Sprite			_criticalEffect;
	private		_Sprite			_invenButton;
	private		_Sprite			_leftButton;
	private		_Sprite			_rightButton;
	private		_Sprite			_keyIcon;
	
	/// <summary>
	/// Ten heart sprites, each standing for 10 HP; SetMaxHP decides how many are visible.
	/// </summary>
	private		_Sprite[]		_hearts	= new _Sprite[10];
	
	private		_Sprite			_partialHeart;
	
	/// <summary>
	/// A start time of 0 means the effect is inactive; Update resets it to 0 when the effect ends.
	/// </summary>
	private		float			_itemEffectStartTime;
	private		float			_criticalEffectStartTime;
	private		float			_criticalEffectPosX;
	
	/// <summary>
	/// Number of hearts SetMaxHP left visible; SetHP only recolours hearts below this count.
	/// </summary>
	private		int				_visibleHeartCount;
	
	private		AttackButtonInfo[]		_attackButtons	= new AttackButtonInfo[4];
	
	private		Transform		_playerCharTM;
	private		Transform		_cameraTM;
	
	private		Inventory				_inventory	= new Inventory();
	public		Inventory		inventory		{ get { return _inventory; } }
	
	
	public	void	ShowKeyIcon( bool bShow )
	{
		_spriteUI.SetHidden( _keyIcon, !bShow );
	}
	

	public	override	void	Init()
	{
		// Tablet layout replaces the rects before any sprite is created, so the element positions
		// below pick up these values.
		if( this._myUIManager._deviceType == MyUIManager.DeviceType.GALAXY_TAB )
		{
			// set position of each UI element for tablet
			leftButtonRect			= new Rect( -30f, 270f, 50f, 50f );
			rightButtonRect		= new Rect( 30f, 270f, 50f, 50f );
			
			attackButtonsRect	= new Rect[]{	new Rect( 460f, 270f, 50f, 50f ),
												new Rect( 405f, 270f, 50f, 50f ),
												new Rect( 350f, 270f, 50f, 50f ),
												new Rect( 295f, 270f, 50f, 50f ), };
			invenButtonRect		= new Rect( -30f, 0f, 210f, 90f );
		}
		
		// Created hidden; ShowItemEffectText reveals it and Update animates it.
		_itemEffect		=	_myUIManager.AddElement( itemEffectSrcRects[0], criticalEffectRect, 10f );
		_spriteUI.SetHidden( _itemEffect, true );
		
		// precalculate uv coords and dimensions
		int i;
		// Pixel-to-UV conversion is done once here so ShowItemEffectText can swap text by copying
		// a UV rect.
		for( i = 0; i < 4; i++ )
		{
			Rect	srcRect			= itemEffectSrcRects[i];
			Vector2	effectUV		= _spriteUI.PixelCoordToUVCoord( (int)srcRect.x, (int)srcRect.y );
			Vector2	effectUVSize	= _spriteUI.PixelSpaceToUVSpace( (int)srcRect.width, (int)srcRect.height );
			Rect	uvRect			= new Rect( effectUV.x, effectUV.y, effectUVSize.x, effectUVSize.y );
			
			this.itemEffectUVRects[i]	=	uvRect;
		}
		
		_criticalEffect	=	_myUIManager.AddElement( criticalEffectSrcRect, this.itemEffectRect, 10f );
		_spriteUI.SetHidden( _criticalEffect, true );
		
		_invenButton	=	_myUIManager.AddButton( invenButtonSrcRect, invenButtonRect, 10f );
		
		_leftButton		=	_myUIManager.AddButton( leftButtonSrcRect, leftButtonDownSrcRect, leftButtonRect, 10f );
		_rightButton	=	_myUIManager.AddButton( rightButtonSrcRect, rightButtonDownSrcRect, rightButtonRect, 10f );
		
		_keyIcon		=	_myUIManager.AddElement( keyIconSrcRect, keyIconRect, 10f );
		this._spriteUI.SetHidden( this._keyIcon, true );
		
		// Each slot stacks three sprites on the same rect: the button, the weapon icon, and a
		// black copy of the icon that stays hidden until a cooldown runs.
		for( i = 0; i < 4; i++ )
		{
			AttackButtonInfo	info		= new AttackButtonInfo();
			_attackButtons[i]		= info;
			
			info.baseButton			= _myUIManager.AddButton( attackButtonSrcRect, attackButtonDownSrcRect, attackButtonsRect[i], 10f );
			info.weaponIcon			= _myUIManager.AddElement( defaultWeaponIcon, attackButtonsRect[i], 10f );
			info.weaponIcon_Black	= _myUIManager.AddElement( defaultWeaponIcon, attackButtonsRect[i], 10f );
			info.weaponIcon_Black.SetColor( Color.black );
			_spriteUI.SetHidden( info.weaponIcon_Black, true );
		}
		
		// Hearts 0 to 4 sit in a row at y 20 and 5 to 9 in a row at y 0, each 24 wide from x 80;
		// after the loop heartRect is at x 200, y 0, which only serves as the partial heart's
		// starting rect.
		Rect	heartRect		= new Rect( 80f, 20f, heartSize, heartSize );
		for( i = 0; i < 10; i++ )
		{
			_hearts[i]		= _myUIManager.AddElement( heartRedSrcRect, heartRect, 10f );
			heartRect.x		+= heartSize;
			
			if( i == 4 )
			{
				heartRect.x	= 80f;
				heartRect.y	= 0f;
			}
		}
		
		_partialHeart	=	_myUIManager.AddElement( heartRedSrcRect, heartRect, 10f );
		_spriteUI.SetHidden( _partialHeart, true );
		
		_inventory.Init( _myUIManager, _spriteUI, 5f );
		
		
		
		// Everything starts hidden; the game calls Show(true) when play begins.
		this.Show( false );
	}

	public override void Show( bool bShow )
	{
		bool	bHide	=	!bShow;
		
		this._spriteUI.SetHidden( this._invenButton, bHide );
		this._spriteUI.SetHidden( this._leftButton, bHide );
		this._spriteUI.SetHidden( this._rightButton, bHide );
		this._spriteUI.SetHidden( this._keyIcon, bHide );
		
		for( int i = 0; i < 4; i++ )
		{
			this._spriteUI.SetHidden( this._attackButtons[i].baseButton, bHide );
			this._spriteUI.SetHidden( this._attackButtons[i].weaponIcon, bHide );
			// The black cooldown icon is only ever forced hidden here; UpdateCooltime reveals it
			// when a cooldown is running.
			if( bHide )
				this._spriteUI.SetHidden( this._attackButtons[i].weaponIcon_Black, true );
		}
		
		for( int i = 0; i < 10; i++ )
		{
			this._spriteUI.SetHidden( this._hearts[i], bHide );
		}
		this._spriteUI.SetHidden( this._partialHeart, bHide );
		
		if( bHide )	// close GUI
		{
			this._spriteUI.SetHidden( this._itemEffect, true );
			this._spriteUI.SetHidden( this._criticalEffect, true );
			// Closing the overlay also cancels any running effect sprites and closes the
			// inventory.
			this._inventory.Show( false );
		}
	}

	public	void	SetMaxHP( float maxHP )
	{
		// One heart per 10 HP, truncated: maxHP 75 gives 7 visible hearts and 3 hidden; heartCount
		// above 10 would run past the ten-element _hearts array.
		int		heartCount		=	(int)( maxHP * 0.1f );
		for( int i = 0; i < heartCount; i++ )
		{
			_spriteUI.SetHidden( _hearts[i], false );
		}
		
		for( int i = heartCount; i < 10; i++ )
		{
			_spriteUI.SetHidden( _hearts[i], true );
		}
		
		this._visibleHeartCount	=	heartCount;
	}
	
	public	void	SetHP( float HP )
	{
		// Example HP 35: heartCount 3.5, so hearts 0 to 2 are red, hearts 3 up to
		// _visibleHeartCount are gray, and the remaining 0.5 draws a half-width red heart over
		// heart 3.
		float	heartCount		=	HP * 0.1f;
		
		int		fullHeartCount	=	(int)heartCount;
		for( int i = 0; i < fullHeartCount; i++ )	//  set red heart uv to fully displayed hearts
		{
			_hearts[i].lowerLeftUV	=	_spriteUI.PixelCoordToUVCoord( (int)heartRedSrcRect.x, (int)heartRedSrcRect.y );
		}
		
		for( int i = fullHeartCount; i < this._visibleHeartCount; i++ ) // set gray heart uv to others
		{
			_hearts[i].lowerLeftUV	=	_spriteUI.PixelCoordToUVCoord( (int)heartGraySrcRect.x, (int)heartGraySrcRect.y );
		}
		
		// The fractional part of heartCount decides whether the partial heart is shown; a whole
		// number of hearts hides it.
		float	remainHP		=	heartCount - fullHeartCount;
		if( remainHP != 0 )
		{
			_spriteUI.SetHidden( this._partialHeart, false );
			
			// set partial heart dimensions
			float	newWidth		=	InGameGUI.heartSize * remainHP;
			// Width scales with the fraction (0.5 gives 12 of 24) and the centre moves left by
			// half the lost width (6), so the partial heart lines up with the left edge of the
			// gray heart beneath it; at full HP of 100 this branch does not run, so index 10 is
			// never read.
			Vector3	orgCenterPos		=	this._hearts[fullHeartCount].client.transform.position;	// position is a cloned variable.
			Vector3	newCenterPos		=	new Vector3( orgCenterPos.x - (InGameGUI.heartSize-newWidth) * 0.5f,
														orgCenterPos.y,
														orgCenterPos.z );
			
			_partialHeart.client.transform.position	=	newCenterPos;
			
			_partialHeart.SetSizeXY( newWidth, InGameGUI.heartSize );
			// The UV width is cut by the same fraction (56 pixels times 0.5 is 28) so the red
			// image is clipped rather than squashed.
			_partialHeart.uvDimensions	=	_spriteUI.PixelSpaceToUVSpace( (int)(heartRedSrcRect.width*remainHP), (int)heartRedSrcRect.height );
			_partialHeart.Transform();
		}
		else
		{
			_spriteUI.SetHidden( this._partialHeart, true );
		}
		
		// if you not update positions, the size, uv will remain, but position not changed.
		this._spriteUI.UpdatePositions();
	}
	
	public	void	HideWeaponIcon( int attackButtonIndex, bool bHide )
	{
		AttackButtonInfo	slot	=	this._attackButtons[attackButtonIndex];
		this._spriteUI.SetHidden( slot.baseButton, bHide );
		this._spriteUI.SetHidden( slot.weaponIcon, bHide );
		if( bHide )
			this._spriteUI.SetHidden( slot.weaponIcon_Black, true );
	}
	
	public	void	SetWeaponIcon( int slotIndex, int iconIndexX, int iconIndexY )
	{
		if( iconIndexX < 0 )
		{
			this.HideWeaponIcon( slotIndex, true );
		}
		else
		{
			AttackButtonInfo	slot	=	this._attackButtons[slotIndex];
			// A slot hidden by an earlier negative icon index is shown again before its icon is
			// set.
			if( slot.baseButton.hidden )	// if slot hidden( slot may has no attack )
				this.HideWeaponIcon( slotIndex, false );	// show slot
			
			// Weapon icons form a 64-pixel grid starting at atlas x 512, y 64: iconIndexX 2,
			// iconIndexY 1 gives pixel (640, 128).
			Vector2	uvCoord	= this._spriteUI.PixelCoordToUVCoord( 512 + InGameGUI.weaponIconSize*iconIndexX, InGameGUI.weaponIconSize + InGameGUI.weaponIconSize*iconIndexY );
			
			slot.weaponIcon.lowerLeftUV			=	uvCoord;
			// The black copy gets the same UV so the cooldown shading shows the same weapon.
			slot.weaponIcon_Black.lowerLeftUV	=	uvCoord;
		}
	}
	
	public	void	RestartCooltime( int slotIndex, float cooltime )
	{
		AttackButtonInfo	slot	=	this._attackButtons[slotIndex];
		
		slot.cooltime		=	cooltime;
		// A counter of 0 below cooltime makes UpdateCooltime start shading on the next frame; a
		// cooltime of 0 makes counter equal cooltime, so no shading runs.
		slot.cooltimeCounter	=	0f;
		
	}
	
	public	void	ShowItemEffectText( int index )	// index 0 ~ 3.
	{
		// init scale 0
		this._spriteUI.SetHidden( this._itemEffect, false );
		
		// set uv, dimensions
		var		rect	= this.itemEffectUVRects[index];
		// Index must be 0 to 3 to stay inside itemEffectUVRects.
		this._itemEffect.lowerLeftUV	= new Vector2( rect.x, rect.y );
		this._itemEffect.uvDimensions	= new Vector2( rect.width, rect.height );
		
		// Both transforms are cached here because Update reads them every frame while the effect
		// runs.
		this._playerCharTM		= this._myUIManager.PlayerCharObj.transform;
		this._cameraTM			= Camera.main.transform;	// UI Camera
		
		var		tm				=	this._itemEffect.client.transform;
		tm.position				=	new Vector3( 0f, 0f, tm.position.z );
		
		// Size 0 so nothing shows until Update sets the first scaled size.
		this._itemEffect.SetSizeXY( 0, 0 );
		this._itemEffect.Transform();
		
		// start ticks for item effect
		this._itemEffectStartTime	= Time.time;
	}
	
	public	void	ShowCriticalEffect( float posX )
	{
		// init scale 0
		this._spriteUI.SetHidden( this._criticalEffect, false );
		this._criticalEffect.SetSizeXY( 0, 0 );
		this._criticalEffect.Transform();
		
		// Only the camera is cached; the critical effect is placed at the fixed world x passed in,
		// not at the player.
		this._cameraTM			= Camera.main.transform;	// UI Camera
		
		// start ticks for critical effect
		this._criticalEffectStartTime	= Time.time;
		
		// World x of the hit, turned into screen x each frame relative to the camera.
		this._criticalEffectPosX		= posX;
	}
	
	public	override	void	Update()
	{
		int		i;
		
		// Cooldowns are advanced every frame for all four slots; UpdateCooltime returns early for
		// hidden slots.
		for( i = 0; i < 4; i++ )
		{
			AttackButtonInfo	slot	=	this._attackButtons[i];
			slot.UpdateCooltime( this._spriteUI, this.attackButtonSrcRect, this.attackButtonsRect[i], InGameGUI.weaponIconSize );
		}
		
		
		// item effect
		if( this._itemEffectStartTime != 0f )
		{
			// Each effect lasts 2 seconds; progress goes from 0 to 1 over that time.
			float	progress	= (Time.time-this._itemEffectStartTime) / 2f;
			if( progress >= 1.0f )
			{
				this._spriteUI.SetHidden( this._itemEffect, true );
				this._itemEffectStartTime	= 0f;
			}
			else
			{
				float	scale	= 1f;
				// Full size until 90 percent, then shrinks linearly to 0: progress 0.95 gives
				// scale 0.5.
				if( progress >= 0.9f )
				{
					scale	= (1f-progress) * 10f;
				}
				
				// Horizontal offset of the player from the camera, scaled by Screen.width over 7.5
				// world units; the text rises by up to 50 as progress grows.
				float	positionX	= Screen.width * ( this._playerCharTM.position.x - this._cameraTM.position.x ) / 7.5f;
				Transform	tm	= this._itemEffect.client.transform;
				tm.position			= new Vector3( positionX, progress * 50f, tm.position.z );
				this._itemEffect.SetSizeXY( this.itemEffectSize.x * scale, this.itemEffectSize.y * scale );
				this._itemEffect.Transform();
			}
		}
		
		// critical effect
		if( this._criticalEffectStartTime != 0f )
		{
			float	progress	= (Time.time-this._criticalEffectStartTime) / 2f;
			if( progress >= 1.0f )
			{
				this._spriteUI.SetHidden( this._criticalEffect, true );
				this._criticalEffectStartTime	= 0f;
			}
			else
			{
				float	scale	= 1f;
				// Pop-in over the first 0.04 of progress (0.08 s): scale reaches 1 at 0.02, then
				// drops to 0.2 by 0.04 (0.03 gives 0.6), after which it returns to 1 until the
				// final fade from 0.9.
				if( progress <= 0.02f )
				{
					scale	= progress * 50f;
				}
				else if ( progress <= 0.04f )
				{
					scale	= 1f - ( progress - 0.02f ) / 0.025f;
				}
				else if( progress >= 0.9f )
				{
					scale	= (1f-progress) * 10f;
				}
				
				// Same world-to-screen mapping as the item effect but anchored to the stored hit x
				// and a fixed height of 50.
				float	positionX	= Screen.width * ( this._criticalEffectPosX - this._cameraTM.position.x ) / 7.5f;
				Transform	tm	= this._criticalEffect.client.transform;
				tm.position			= new Vector3( positionX, 50f, tm.position.z );
				this._criticalEffect.SetSizeXY( this.criticalEffectRect.width * scale,
												this.criticalEffectRect.height * scale );
				this._criticalEffect.Transform();
			}
		}
	}
	
	
	public	override	void	OnInputDown( Vector2 pos )
	{
		
	}
	
	public	override	void	OnInputUp( Vector2 pos )
	{
		// Touch release and movement are handed to the inventory only while it is open, ending or
		// updating a drag.
		if( this._inventory.IsShow() )
		{
			this._inventory.OnInputUp();
		}
	}
	
	public override void OnInputMoved( Vector2 pos )
	{
		if( this._inventory.IsShow() )
		{
			this._inventory.OnInputMove( pos );
		}
	}
	
	public	override	void	OnMouseDown( _Sprite sprite, Vector2 pos )
	{
		bool	bInv	= this._inventory.IsShow();
		if( sprite == this._invenButton )
		{
			_gameObj.SendMessage( "OnInvenButtonDown" );
			this._myUIManager.PlayButtonSound();
		}
		else if( bInv )
		{
			// Only inventory buttons have userData at or above invenButtonID_Start, so this both
			// filters them and yields the index 0 to 8.
			if( sprite.userData >= invenButtonID_Start )// if down on the inven, it is up when inven hide
			{
				// calculate abs pos
				Vector3	spriteCenter	= sprite.client.transform.position;
				// Converts the touch from the sprite-relative pos to a position in sprite space:
				// pos is measured from the sprite's corner with y running opposite to transform y,
				// hence the half-size offsets and the subtracted pos.y.
				Vector2	absPos			= new Vector2( spriteCenter.x+pos.x-sprite.width*0.5f,
														spriteCenter.y-pos.y+sprite.height*0.5f );
				
				this._inventory.OnInputDown( sprite.userData - invenButtonID_Start, absPos );
			}
			
			this._inventory.OnMouseDown( sprite, pos );
		}
	}
	
	public	override	void	OnMouseUp( _Sprite sprite, Vector2 pos )
	{
		if( this._inventory.IsShow() )
		{
			for( int i = 0; i < 4; i++ )
			{
				// Releasing over an attack slot while an inventory weapon is selected asks the
				// game object to put that weapon into slot i, sent as Vector2(slot, inventory
				// index).
				if( sprite == this._attackButtons[i].baseButton )
				{
					// get selected weapon index
					int		invButtonIndex	= this._inventory.GetSelectedWeaponIndex();
					if( invButtonIndex >= 0 )
						this._gameObj.SendMessage( "SetWeaponOfSlot", new Vector2( i, invButtonIndex ) );
				}
				
			}
		}
	}
	
	public	override	void	OnMouseMoved( _Sprite sprite, Vector2 pos )
	{
		
	}

}

/// <summary>
/// Per-slot state for an attack button; cooldownCounter equal to cooltime means idle, which is why
/// both start at 1.
/// </summary>
public class AttackButtonInfo
{
	public		_Sprite		baseButton;
	public		_Sprite		weaponIcon;
	public		_Sprite		weaponIcon_Black;		// for rechecking cool time
	
	public		float			cooltimeCounter	= 1.0f;
	public		float			cooltime		= 1.0f;
	
	/// <summary>
	/// Per frame: advance the counter, reveal and tint on the first frame, finish by hiding the
	/// black copy and restoring white, and in between shrink the black copy to show the remaining
	/// time.
	/// </summary>
	public		void	UpdateCooltime( _SpriteUI sprUI, Rect uvRect, Rect drawRect, int iconSize )
	{
		if( baseButton.hidden )
			return;
		
		// Exact equality works because the counter is clamped to cooltime when it finishes, which
		// stops further updates.
		if( this.cooltimeCounter != this.cooltime )
		{
			this.cooltimeCounter	+=	Time.deltaTime;
			
			if( this.cooltimeCounter >= this.cooltime )
			{
				this.cooltimeCounter		= this.cooltime;
				
				sprUI.SetHidden( this.weaponIcon_Black, true );
				this.weaponIcon.SetColor( Color.white );
			}
			else if( this.weaponIcon_Black.hidden )	// first Update of this cool time
			{
				sprUI.SetHidden( this.weaponIcon_Black, false );
				
				this.weaponIcon_Black.lowerLeftUV	= this.weaponIcon.lowerLeftUV;
				this.weaponIcon.SetColor( new Color( 0.8f, 0.8f, 0.8f, 1f ) );
			}
			
			// Example cooltime 2 and counter 0.5: progress 0.25, blackness 0.75, so the black copy
			// shows 48 of the 64 UV pixels and is 45 of 60 units tall.
			float	progress	=	this.cooltimeCounter / this.cooltime;
			float	blackness	=	1f - progress;
			this.weaponIcon_Black.uvDimensions	= sprUI.PixelSpaceToUVSpace( iconSize, (int)(iconSize*blackness) );
			
			// update pos and setsize
			float	height		=	drawRect.height * blackness;
			this.weaponIcon_Black.SetSizeXY( drawRect.width, height );
			Vector3	blackPos	=	this.baseButton.client.transform.position;
			// The centre moves down by half the removed height (7.5 in the example), keeping the
			// black copy's lower-y edge on the button's edge while it shrinks toward it.
			blackPos.y			=	blackPos.y - (drawRect.height-height)*0.5f;
			this.weaponIcon_Black.client.transform.position	=	blackPos;
			this.weaponIcon_Black.Transform();
		}
	}

}

public class InventoryButton
{
	public		_Sprite		baseButton;
	public		_Sprite		weaponIcon;
	public		int			iconIndexX;
	public		int			iconIndexY;
}

/// <summary>
/// Nine weapon buttons plus a menu button and a drag icon, shown together as an overlay; tracks one
/// selected button and a drag that follows touch input.
/// </summary>
public class Inventory
{
	protected	_SpriteUI						_spriteUI;
	protected	MyUIManager						_myUIMgr;
	
	
	protected	Rect							baseButtonSrcRect		= new Rect( 142f, 142f, 142f, 142f );
	protected	Rect							baseButtonDownSrcRect	= new Rect( 142f, 284f, 142f, 142f );
	
	protected	Rect							menuButtonSrcRect		= new Rect( 512f, 928f, 80f, 32f );
	protected	Rect							menuButtonDownSrcRect	= new Rect( 512f, 928f, 82f, 34f );
	
	protected	Rect							menuButtonRect			= new Rect( 30f, 180, 80f, 32f );
	
	protected	Rect							defaultWeaponIcon		= new Rect( 512f, 64f, 64f, 64f );
	
	
	protected	_Sprite							_dragIcon;
	protected	_Sprite							_menuButton;
	
	protected	bool							_bShow				= false;
	protected			int						buttonSize			= 80;
	protected			InventoryButton[]		_invenButtons		= new InventoryButton[9];
	
	/// <summary>
	/// Index of the selected inventory button, or -1 for none; it stays set after a drag ends and
	/// is cleared only when the inventory closes.
	/// </summary>
	protected			int						selectedIndex		= -1;
	
	/// <summary>
	/// True when the last touch event was a release; a second touch-down before a release is
	/// ignored for selection.
	/// </summary>
	protected			bool					_bPrevUpInput		= true;	// for multi touch.
	
	public	void	Init( MyUIManager myUIMgr, _SpriteUI spriteUI, float depth )
	{
		this._spriteUI		= spriteUI;
		
		this._myUIMgr		= myUIMgr;
		
		// create each inv buttons, but hide
		float		startX		= 40f;
		// Buttons 0 to 4 form a row from x 40; buttons 5 to 8 form a second row 80 lower, starting
		// one button further right at x 120.
		Rect	rect		= new Rect( startX, 80f, this.buttonSize, this.buttonSize );
		for( int i = 0; i < 9; i++ )
		{
			InventoryButton			sprSet;
			sprSet					= new InventoryButton();
			this._invenButtons[i]	= sprSet;
			
			sprSet.baseButton		= myUIMgr.AddButton( this.baseButtonSrcRect, rect, depth );
			// Tags each button so InGameGUI.OnMouseDown can recover the index by subtracting
			// invenButtonID_Start.
			sprSet.baseButton.userData		= InGameGUI.invenButtonID_Start + i;
			
			sprSet.weaponIcon		= myUIMgr.AddElement( this.defaultWeaponIcon, rect, depth );
			
			// -1 marks a slot with no weapon; Show keeps its icon hidden until SetWeaponIcon
			// assigns one.
			sprSet.iconIndexX		= sprSet.iconIndexY	= -1;	// visible setting set the uv coords of image
			
			rect.x += this.buttonSize;
			if( i == 4 )
			{
				rect.x	=	startX + this.buttonSize;
				rect.y	+=	this.buttonSize;
			}
		}
		
		// The drag icon starts at the rect left after the loop (x 440, y 160); StartDrag moves it
		// before showing it.
		this._dragIcon		= myUIMgr.AddElement( this.defaultWeaponIcon, rect, depth );
		this._spriteUI.SetHidden( this._dragIcon, true );
		
		this._menuButton	= myUIMgr.AddButton( this.menuButtonSrcRect, this.menuButtonDownSrcRect, this.menuButtonRect, depth );
		this._spriteUI.SetHidden( this._menuButton, true );
		
		// init
		this.Show( false );
	}
	
	public	bool	IsShow()			{	return this._bShow;	}
	
	public	void	Show( bool bShow )
	{
		this._bShow				= bShow;
		
		if( !this._bShow )
		{
			// Closing restores the selected button to normal size and clears the selection and any
			// drag.
			this.SetWeaponIconScale( this.selectedIndex, 1f );
			this.selectedIndex		= -1;
			this._spriteUI.SetHidden( this._dragIcon, true );
		}
			
		this._spriteUI.SetHidden( this._menuButton, !bShow );
		
		for( int i = 0; i < 9; i++ )
		{
			InventoryButton			sprSet;
			sprSet					= this._invenButtons[i];
			
			// sync gui and inv
			this._spriteUI.SetHidden( sprSet.baseButton, !bShow );
			
			// Slots without a weapon keep their icon hidden even when the inventory opens.
			if( sprSet.iconIndexX < 0 )		// if the weapon icon for weapon[i] is not set yet.
			{
				this._spriteUI.SetHidden( sprSet.weaponIcon, true );
			}
			else	// sync visible with outer UI visible
			{
				this._spriteUI.SetHidden( sprSet.weaponIcon, !bShow );
			}
		}
	}
	
	public	void	SetWeaponIcon( int weaponIndex, int iconIndexX, int iconIndexY )
	{
		InventoryButton			imgs;
		imgs					= this._invenButtons[weaponIndex];
		
		imgs.iconIndexX			= iconIndexX;	// used on set gui visible
		imgs.iconIndexY			= iconIndexY;
		
		// calc UV of weapon.
		Vector2	uvCoord	= this._spriteUI.PixelCoordToUVCoord( 512+InGameGUI.weaponIconSize*iconIndexX, InGameGUI.weaponIconSize*(1+iconIndexY) );
		// Same 64-pixel grid as InGameGUI.SetWeaponIcon: pixel x 512 + 64 × iconIndexX, y 64 × (1
		// + iconIndexY).
		imgs.weaponIcon.lowerLeftUV	=	uvCoord;
	}
	
	public	int		GetSelectedWeaponIndex() { return this.selectedIndex;	}
	
	public	InventoryButton		GetSelectedInventoryButton()
	{
		// Returns null for -1 or any index outside the nine buttons.
		if( selectedIndex >= 0 && selectedIndex < 9 )
		{
			return this._invenButtons[selectedIndex];
		}
		return null;
	}
	
	public	void	OnMouseDown( _Sprite sprite, Vector2 pos )
	{
		if( sprite == this._menuButton )
		{
			this._myUIMgr.SendMsg_GotoMenu();
		}
	}
	
	public	void	OnInputDown( int weaponIndex, Vector2 absPos )
	{
		// multi touch : prev input is down or up?
		if( this._bPrevUpInput )
		{
			// Shrinks the old selection back to 1 and enlarges the new one to 1.2, so only one
			// button is ever enlarged.
			this.SetWeaponIconScale( this.selectedIndex, 1f );
			this.selectedIndex		=	weaponIndex;
			this.SetWeaponIconScale( this.selectedIndex, 1.2f );
			
			this.StartDrag( absPos );
		}
		// Set even when the touch was ignored, so only a release re-enables selection.
		this._bPrevUpInput	=	false;
	}
	
	public	void	OnInputMove( Vector2 absPos )
	{
		// Shifts the incoming position by 240 and 160 before moving the drag icon.
		this.UpdateDragPos( new Vector2( absPos.x-240f, absPos.y-160f ) );
	}
	
	public	void	OnInputUp()
	{
		this._bPrevUpInput	=	true;
		this.EndDrag();
	}
	
	
	
	protected	void	SetWeaponIconScale( int weaponIndex, float scale )
	{
		// Indexes outside 0 to 8, including -1, are ignored, so callers can pass the current
		// selection without checking it.
		if( weaponIndex >= 0 && weaponIndex < 9 )
		{
			InventoryButton		set		= this._invenButtons[weaponIndex];
			
			set.baseButton.SetSizeXY( buttonSize*scale, buttonSize*scale );
			set.baseButton.Transform();
			
			// Empty slots have a hidden icon, which is left at its old size.
			if( !set.weaponIcon.hidden )
			{
				set.weaponIcon.SetSizeXY( buttonSize*scale, buttonSize*scale );
				set.weaponIcon.Transform();
			}
		}
	}
	
	protected	void	StartDrag( Vector2 pos )
	{
		// selectedIndex must be valid here; OnInputDown sets it from the touched button first.
		InventoryButton		set					= this._invenButtons[this.selectedIndex];
		
		// Only a slot holding a weapon starts a visible drag; the drag icon takes that weapon's
		// UV.
		if( !set.weaponIcon.hidden )	// drag icon
		{
			_spriteUI.SetHidden( this._dragIcon, false );
			this._dragIcon.lowerLeftUV			= set.weaponIcon.lowerLeftUV;
			
			Transform		tm					= this._dragIcon.client.transform;
			tm.position							= new Vector3( pos.x, pos.y, tm.position.z );
			this._dragIcon.Transform();
		}
	}
	
	protected	void	UpdateDragPos( Vector2 pos )
	{
		// Moves the drag icon only while a drag is showing it.
		if( !this._dragIcon.hidden )
		{
			Transform		tm					= this._dragIcon.client.transform;
			tm.position							= new Vector3( pos.x, pos.y, tm.position.z );
			this._dragIcon.Transform();
		}
	}
	
	protected	void	EndDrag()
	{
		_spriteUI.SetHidden( this._dragIcon, true  );
	}
}


/// <summary>
/// Contract pairing setters for animated position, rotation, scale and colour with getters that
/// return base values of the same four properties.
/// </summary>
public interface	AnimTarget
{
	void		SetAnimPos( Vector3 pos );
	void		SetAnimRot( Vector3 rot );
	void		SetAnimScale( Vector3 scale );
	void		SetAnimColor( Color col );
		
	Vector3		GetBasePos();
	Vector3		GetBaseRot();
	Vector3		GetBaseScale();
	Color		GetBaseColor();
}

/*
 * Holds every menu scene plus the in-game HUD scene, keeps one of them as current, and forwards
 * input and the per-frame Update to it. Start initialises all scenes, each of which hides its own
 * sprites, then shows the main menu. ChangeGUI swaps which scene is visible and toggles the
 * overlay object. StartGame destroys and nulls every menu scene, so the ChangeTo methods and
 * MsgBackToMainMenu rebuild one lazily when it is needed again. The Msg methods push game state
 * into the HUD scene, while StartGame and the SendMsg methods reply through SendMessage on the
 * cached GameObject.
 */
using UnityEngine;

public class MyUIManager : MonoBehaviour, _UIManager
{
	public enum DeviceType
	{
		SMART_PHONE,
		GALAXY_TAB,
	};
	public enum OSType
	{
		IPHONE,
		ANDROID,
	};
	public bool	_isLiteVersion = false;
	public bool	_isKoreaVersion = false;
	
	public DeviceType	_deviceType = DeviceType.SMART_PHONE;
	public OSType	_osType = OSType.IPHONE;
	public _SpriteUI _spriteUI;
	
	public AudioSource	_audioObj;
	public AudioClip	_buttonSound;
	
	public GameObject	_overlayDisplayObj;
	
	////////////////////////////////
	protected GUIScene	_curGUIScene;
	
	protected GameObject	_gameObj;
	
	/// <summary>
	/// _bActive gates only the input forwarders; Update keeps running the current scene while it is
	/// false.
	/// </summary>
	protected bool	_bActive = true;
	
	/// <summary>
	/// The in-game scene is never destroyed or nulled here, so the Msg methods that call it need no
	/// null check, unlike the menu scenes below.
	/// </summary>
	protected InGameGUI _ingameGUI = new InGameGUI();
	protected MainMenuGUI _mainMenuGUI = new MainMenuGUI();
	protected OptionGUI _optionGUI = new OptionGUI();
	protected DifficultyGUI _difficultyGUI = new DifficultyGUI();
	protected SaveSlotGUI	_saveSlotGUI = new SaveSlotGUI();
	protected RatingGUI		_ratingGUI = new RatingGUI();
	protected SupportGUI	_supportGUI = new SupportGUI();
	
	protected bool	_isNewGame;
	protected int	_selectedSaveSlot;
	
	protected bool	_playButtonSound = true;
	
	protected GameObject	_playerCharObj;
	
	public GUIScene CurrentGUIScene {
		get { return _curGUIScene; }
	}
	
	public GameObject PlayerCharObj {
		get { return _playerCharObj; }
	}
	
	public bool IsPlayButtonSound {
		set { _playButtonSound = value; }
	}
	
	public bool IsNewGame {
		get { return _isNewGame; }
		set { _isNewGame = value; }
	}
	
	public int	SelectedSaveSlot {
		get { return _selectedSaveSlot; }
		set { _selectedSaveSlot = value; }
	}
	
	public void	Awake()
	{
		enabled = true;
		
		// Cached so StartGame and the SendMsg methods can SendMessage to every script on this same
		// object.
		_gameObj = gameObject;
	}
	
	public void	Activate(bool b)
	{
		_bActive = b;
	}
	
	// Use this for initialization
	void Start()
	{
		_spriteUI.uiManager = this;
		
		// Each scene's Init builds and hides its sprites; only the main menu is shown afterwards.
		_mainMenuGUI.Init(this, _gameObj, _spriteUI);
		
		_optionGUI.Init(this, _gameObj, _spriteUI);
		
		_difficultyGUI.Init(this, _gameObj, _spriteUI);
		
		_ingameGUI.Init(this, _gameObj, _spriteUI);
		
		_saveSlotGUI.Init(this, _gameObj, _spriteUI);
		
		_ratingGUI.Init(this, _gameObj, _spriteUI);

		_supportGUI.Init(this, _gameObj, _spriteUI);
		
		_curGUIScene = _mainMenuGUI;
		
		_curGUIScene.Show(true);
	}

	public void StartGame(bool bNewGame, int difficulty)
	{
		_curGUIScene.Show(false);
		
		_curGUIScene = _ingameGUI;
		_curGUIScene.Show(true);
		
		// Nulling each menu scene after Destroy is what lets the ChangeTo methods and
		// MsgBackToMainMenu rebuild it later.
		if(_mainMenuGUI != null)
		{
			_mainMenuGUI.Destroy();
			_mainMenuGUI = null;
		}
		
		if(_optionGUI != null)
		{
			_optionGUI.Destroy();
			_optionGUI = null;
		}
		
		if(_difficultyGUI != null)
		{
			_difficultyGUI.Destroy();
			_difficultyGUI = null;
		}
		
		if(_saveSlotGUI != null)
		{
			_saveSlotGUI.Destroy();
			_saveSlotGUI = null;
		}
		
		if(_ratingGUI != null)
		{
			_ratingGUI.Destroy();
			_ratingGUI = null;
		}
		
		if(_supportGUI != null)
		{
			_supportGUI.Destroy();
			_supportGUI = null;
		}
		
		// The save slot goes out before the start or continue message; SendMessage runs its
		// receivers immediately, so they see the slot already set.
		_gameObj.SendMessage("MsgSetSaveSlot", _selectedSaveSlot);
		if(bNewGame)
			_gameObj.SendMessage("MsgStartNewGame", difficulty);
		else
			_gameObj.SendMessage("MsgContinueGame");
		
		_overlayDisplayObj.active = false;
	}
	
	public void	MsgBackToMainMenu()
	{
		// StartGame left this null, so returning from play rebuilds the main menu with fresh
		// sprites.
		if(_mainMenuGUI == null)
		{
			_mainMenuGUI = new MainMenuGUI();
			_mainMenuGUI.Init(this, _gameObj, _spriteUI);
		}
		
		ChangeGUI(_mainMenuGUI);
	}
	
	public void	ChangeGUI(GUIScene destScene)
	{
		// Leaving the main menu, save-slot, rating or support scene turns the overlay off.
		// Entering the main menu or save-slot scene turns it on again and sends StartMainMenu.
		// Rating and support switch it back on themselves after this returns.
		if(_curGUIScene == _mainMenuGUI || _curGUIScene == _saveSlotGUI
			|| _curGUIScene == _ratingGUI
			|| _curGUIScene == _supportGUI)
			_overlayDisplayObj.active = false;
		
		_curGUIScene.Show(false);
		
		_curGUIScene = destScene;
		
		_curGUIScene.Show(true);
		
		if(_curGUIScene == _mainMenuGUI || _curGUIScene == _saveSlotGUI)
		{
			_overlayDisplayObj.active = true;
			_overlayDisplayObj.SendMessage("StartMainMenu");
		}
	}
	
	public void ChangeToOptionGUI()
	{
		if(_optionGUI == null)
		{
			_optionGUI = new OptionGUI();
			_optionGUI.Init(this, _gameObj, _spriteUI);
		}
		
		ChangeGUI(_optionGUI);
	}
	
	public void ChangeToMainMenuGUI()
	{
		// Unlike MsgBackToMainMenu this does not rebuild the scene, so it relies on _mainMenuGUI
		// still existing, as it does before StartGame.
		ChangeGUI(_mainMenuGUI);
	}
	
	public void ChangeToDifficultyGUI()
	{
		if(_difficultyGUI == null)
		{
			_difficultyGUI = new DifficultyGUI();
			_difficultyGUI.Init(this, _gameObj, _spriteUI);
		}
		
		ChangeGUI(_difficultyGUI);
	}
	
	public void ChangeToSaveSlotGUI(bool newGame)
	{
		if(_saveSlotGUI == null)
		{
			_saveSlotGUI = new SaveSlotGUI();
			_saveSlotGUI.Init(this, _gameObj, _spriteUI);
		}
		
		_isNewGame = newGame;
		
		ChangeGUI(_saveSlotGUI);
		
		// ChangeGUI has already activated the overlay and sent StartMainMenu, so this message
		// arrives second.
		_overlayDisplayObj.SendMessage("StartSaveSlotSelection");
	}
	
	public void ChangeToRatingGUI()
	{
		if(_ratingGUI == null)
		{
			_ratingGUI = new RatingGUI();
			_ratingGUI.Init(this, _gameObj, _spriteUI);
		}
		
		ChangeGUI(_ratingGUI);
		
		// ChangeGUI switched the overlay off when leaving the main menu or save-slot scene, so it
		// is reactivated here before StartRatingUI is sent.
		_overlayDisplayObj.active = true;
		
		_overlayDisplayObj.SendMessage("StartRatingUI");
	}
	
	public void ChangeToSupportGUI()
	{
		if(_supportGUI == null)
		{
			_supportGUI = new SupportGUI();
			_supportGUI.Init(this, _gameObj, _spriteUI);
		}
		
		ChangeGUI(_supportGUI);
		
		_overlayDisplayObj.active = true;
		
		_overlayDisplayObj.SendMessage("StartSupportUI");
	}
	
////////////
	// 스크린 터치가 일어난 경우, UIManager클래스의 인스턴스에게 전달되는 메시지를 캐치하는 함수.
	public void OnInputDown(Vector2 pos)  
	{
		// Input reaches the current scene only while Activate(true) is in effect; the initial
		// state is active.
		if(_bActive)
			_curGUIScene.OnInputDown(pos);
	}

	public void OnInputUp(Vector2 pos)  
	{
		if(_bActive)
			_curGUIScene.OnInputUp(pos);
	}

	// 스크린에서 터치가 움직인 경우 처리
	public void OnInputMoved(Vector2 pos)  
	{
		if(_bActive)
			_curGUIScene.OnInputMoved(pos);
	}

	// 마우스의 버튼이 늘러진 상태에서 한 오브젝트의 영역에 들어온 것을 알려준다.
	public void OnMouseDown(_Sprite sprite, Vector2 pos)
	{
		if(_bActive)
			_curGUIScene.OnMouseDown(sprite, pos);
	}

	// 마우스 버튼이 늘려진 상태에서 한 오브젝트의 영역에 들어온 것을 알려준다.
	public void OnMouseUp(_Sprite sprite, Vector2 pos) 
	{
		if(_bActive)
			_curGUIScene.OnMouseUp(sprite, pos);
	}

	// 한 오브젝트의 영역에서 마우스가 놓이면 이 메시지가 전달됨.
	public void OnMouseMoved(_Sprite sprite, Vector2 pos)
	{
		if(_bActive)
			_curGUIScene.OnMouseMoved(sprite, pos);
	}

	// 한 오브젝각 가지고 있는 영역을 마우스가 떠나는 경우 호출됨.
	public void OnMouseExit(_Sprite sprite) { }
	
	// Update is called once per frame
	public void Update()
	{
		_curGUIScene.Update();
	}
	
////////////
	/// Touch events replacement for iOS and Android(should be retrieved from InputController)
	/// When user touches down, should bring OnTouchDown message for every touches down concurrently
	public virtual void OnTouchDown(_Sprite sprite, Vector2 pos, int touch)
	{
		// Touch index 0 is ignored. Touch 0 does nothing, while touch 1 or higher is forwarded as
		// the mouse event with the index dropped.
		if(touch > 0)
			OnMouseDown(sprite, pos);
	}
	
	public virtual void OnTouchUp(_Sprite sprite, Vector2 pos, int touch)
	{
		if(touch > 0)
			OnMouseUp(sprite, pos);
	}
	
	public virtual void OnTouchMoved(_Sprite sprite, Vector2 pos, int touch)
	{
		if(touch > 0)
			OnMouseMoved(sprite, pos);
	}
	
	public virtual void OnTouchExit(_Sprite sprite, int touch)
	{
		if(touch > 0)
			OnMouseExit(sprite);
	}

////////////
	public	void	SendMsg_TurnBGM(bool bON)
	{
		_gameObj.SendMessage("MsgTurnBGM", bON);
	}
	
	public	void	SendMsg_TurnSound(bool bON)
	{
		_gameObj.SendMessage("MsgTurnSound", bON);
	}
	
	public	void	SendMsg_TurnLifeCount(bool bON)
	{
		_gameObj.SendMessage("MsgTurnLifeCount", bON);
	}
	
	public	void	SendMsg_TurnBlood(bool bON)
	{
		_gameObj.SendMessage("MsgTurnBlood", bON);
	}
	
	public	void	SendMsg_GotoMenu()
	{
		_gameObj.SendMessage("MsgGotoMenu");
	}
////////////
	
	public	void	MsgSetMaxHP(float maxHP)
	{
		_ingameGUI.SetMaxHP(maxHP);
	}
	
	public	void	MsgSetHP(float HP)
	{
		_ingameGUI.SetHP(HP);
	}
	
	public	void	MsgRefreshAtkIcons(int[] iconIndexArray)
	{
		// Expects at least 8 ints, read as 4 (attackType, iconIndex) pairs. Index i reads elements
		// 2i and 2i+1, so i = 3 uses [6] and [7]; a shorter array throws IndexOutOfRangeException.
		for(int i = 0;i < 4;i++)
		{
			int attackType = iconIndexArray[i*2];
			int iconIndex = iconIndexArray[i*2+1];
			
			_ingameGUI.SetWeaponIcon(i, attackType, iconIndex);
		}
	}
	
	public	void	MsgPlayerAttack(float[] info)
	{
		// The first element is truncated to int, so {2.9, 1.5} calls RestartCooltime(2, 1.5).
		_ingameGUI.RestartCooltime((int)info[0], info[1]);
	}
	
	public	void	MsgShowInven(bool isShow)
	{
		_ingameGUI.inventory.Show(isShow);
	}
	
	public	void	MsgSetInvenIcons(int[] info)
	{
		// Same pair layout as MsgRefreshAtkIcons but for 9 entries, so the array needs at least 18
		// ints.
		for(int i = 0;i < 9;i++)
		{
			_ingameGUI.inventory.SetWeaponIcon(i, info[i*2], info[i*2+1]);
		}
	}
	
	public	void	MsgShowKeyIcon(bool bShow)
	{
		_ingameGUI.ShowKeyIcon(bShow);
	}
	
	public	void	MsgSaveExist(bool bExist)
	{
		// The main menu is null after StartGame, so the flag is dropped rather than stored while
		// playing.
		if(_mainMenuGUI != null)
			_mainMenuGUI.SetSaveExist(bExist);
	}
	
	public	void	MsgSetPlayerCharObj(GameObject obj)
	{
		_playerCharObj = obj;
	}
	
	public	void	MsgShowItemEffect(int itemEffectIndex)
	{
		if(_curGUIScene == _ingameGUI)
			_ingameGUI.ShowItemEffectText(itemEffectIndex);
	}
	
	public	void	MsgShowCriticalEffect(float posX)
	{
		if(_curGUIScene == _ingameGUI)
			_ingameGUI.ShowCriticalEffect(posX);
	}

////////////
	public _Sprite AddButton(Rect srcRect, Rect destRect, float depth)
	{
		_Sprite sprBtn;
		
		// The Rect floats are cast to int for the atlas source, so fractional pixels are
		// truncated; this overload gives the button only its standard image.
		sprBtn = _spriteUI.AddButton(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth,
			(int) srcRect.x, (int) srcRect.y, (int) srcRect.width, (int) srcRect.height,			// Standard state
			this);

		return sprBtn;
	}
	
	public _Sprite AddButton(Rect srcRect, Rect srcRect_Down, Rect destRect, float depth)
	{
		_Sprite sprBtn;

		sprBtn = _spriteUI.AddButton(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth,
			(int) srcRect.x, (int) srcRect.y, (int) srcRect.width, (int) srcRect.height,			// Standard state
			this);
		// After the standard-state button is created, the down rect's pixel origin and size are
		// converted to UV and stored as the mouse-over image.
		_SpriteButton spr = _spriteUI.GetSpriteButton(sprBtn);
		spr.mouseOverUV = _spriteUI.PixelCoordToUVCoord((int) srcRect_Down.x, (int) srcRect_Down.y);
		spr.mouseOverUVDimensions = _spriteUI.PixelSpaceToUVSpace((int) srcRect_Down.width, (int) srcRect_Down.height);

		return sprBtn;
	}
	
	public _Sprite AddElement(Rect srcRect, Rect destRect, float depth)
	{
		_Sprite sprBtn;

		sprBtn = _spriteUI.AddElement(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth,
			(int) srcRect.x, (int) srcRect.y, (int) srcRect.width, (int) srcRect.height);			// Standard state

		return sprBtn;
	}
	
////////////
	public	void	PlayButtonSound()
	{
		if(_playButtonSound)
		{
			// The clip is assigned on each call before Play; OptionGUI's sound toggle controls
			// _playButtonSound through IsPlayButtonSound.
			_audioObj.clip = _buttonSound;
			_audioObj.Play();
		}
	}
	
}

/*
 * Reads player input each frame and relays player state to the overlay GUI. Touch positions are
 * mapped into a 480x320 scene space and hit-tested against fixed rectangles for moving and for
 * four attack slots. Touches that begin while shopping are raycast into the 3D scene instead.
 * Escape opens an exit prompt on the shared TextBox, which pauses the game and blocks touch input
 * until it is answered. HP, weapon slot, inventory and effect updates go by SendMessage to scripts
 * on the same GameObject, reusing the intArray and floatArray buffers. Option toggles write
 * through to Option and are saved at once.
 */
using UnityEngine;
using System;
using System.Diagnostics;

[System.Serializable]
public class InputManager : MonoBehaviour 
{
//variables configurated from Inspector
public AudioSource audioObj;
public AudioClip criticalHitSound;
public TextBox textBox;

//protected item
protected bool inputActive = true;
/// <summary>
/// Button areas in 480x320 scene units with a top-left origin, compared against converted touch
/// positions.
/// </summary>
protected Rect pauseButtonRect = new Rect(240,0,160,80);
protected Rect cheatButtonRect = new Rect(400,0,80,80);
protected Rect leftButtonRect = new Rect(0,220,80,100);
protected Rect rightButtonRect = new Rect(80,220,100,100);
protected Rect attackButton1Rect = new Rect(410,220,70,100);
/// <summary>
/// Horizontal step between attack slot rects; it is negative, so slots 1–3 sit to the left of slot
/// 0.
/// </summary>
protected float attackButtonDist = -70;
protected Rect keyItemImageRect = new Rect(250,0,30,58);
	
protected int selectedSaveSlot;
protected bool showInventory;
	
protected GameObject gameObj; //the game object which has this script

protected float xFactor;
protected float yFactor;
	
/// <summary>
/// Reused message buffers: intArray holds (x, y) icon index pairs, up to 9 weapons in 18 entries;
/// floatArray carries a slot index and a cooldown.
/// </summary>
protected int[] intArray;
protected float[] floatArray;

public InputManager()
{
	intArray = new int[20];
 	floatArray = new float[10];
}

//public method
public virtual void ActivateInput(bool bActive)
{
	inputActive = bActive;
}
	
public virtual bool IsShowInventory()
{
	return showInventory;
}

	
	
////////////////////////////////
//messages of MonoBehaviour
////////////////////////////////

public virtual void Awake()
{
	gameObj = this.gameObject;
	Input.multiTouchEnabled = true;
	iPhoneSettings.screenCanDarken = false;
	xFactor = 480.0f / Screen.width;
	yFactor = 320.0f / Screen.height;
}
	
public virtual void Start()
{
	// One device type gets smaller controls. Its left button starts at x -40, which converted
	// touches reach on screens wider than 3:2.
	if(Constants.instance.deviceType == DeviceType.GALAXY_TAB)
	{
		leftButtonRect = new Rect(-40,250,70,70);
		rightButtonRect = new Rect(30,250,70,70);
		attackButton1Rect = new Rect(460,270,50,50);
		attackButtonDist = -55;
	}
}
	
public virtual void Update() 
{
	if(inputActive)
		UpdateTouchInput();
	UpdateSpecialKeyInput();
}
	
public virtual void UpdateSpecialKeyInput()
{
	if(Input.GetKeyDown(KeyCode.Escape))
	{
		ShowExitMenu();
	}
}
	
public virtual void ShowExitMenu()
{
	// Returns if any text box is already shown, so Escape does nothing during a guide page or an
	// open exit prompt.
	if(textBox.IsShow())
		return;
		
	if(GameManager.instance.GetCurState() == 7)
		textBox.SetText("\n\n     Do you want to exit?\n\n\n");
	else
		textBox.SetText("\n\n     Do you want to exit to main menu?\n\n\n");
	textBox.Show(true);
	textBox.ShowYesNoButton(true);
	// The answer goes to OnYesNoSelected, which undoes the pause, the input lock and the hidden
	// overlay.
	textBox.callback_onYesNo = OnYesNoSelected;
	GameManager.instance.Pause(true);
	ActivateInput(false);
	gameObj.SendMessage("Activate",false); //hide overlay UI
}
	
public virtual void UpdateMouseInput()
{	
	bool anyPressed = false;
	
	//below code for PC?
	Vector2 pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
	// pos keeps raw pixels with a bottom-left origin for raycasting, while orgPos becomes scene
	// coordinates. orgPos is therefore passed as HandleDownInput's scene position and pos as its
	// pixel position.
	Vector2 orgPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
	
	//converting mouse position(pixel) to screen position(480x320)
	float orgScreenToScene = 320.0f / Screen.height;
	orgPos.x = (orgPos.x - Screen.width*0.5f) * orgScreenToScene + 240.0f;
	orgPos.y = orgPos.y / Screen.height * 320.0f;
		
	if(Input.GetMouseButtonDown(0))
		HandleDownInput(orgPos,pos);
	else if(Input.GetMouseButtonUp(0))
		HandleUpInput(orgPos);
	else if(Input.GetMouseButton(0))
	{
		if(HandlePressingInput(orgPos))
			anyPressed = true;
	}
	else if(HandleKeyInput())
		anyPressed = true;
		
	//If nothing was pressed, send message to character go to stop state.
	if(!anyPressed)
		PlayerChar.instance.StopMove();
}
	
public virtual void UpdateTouchInput()
{
	bool anyPressed = false;
	// Scales by height only and centers horizontally. On a 960x640 screen the factor is 0.5: a
	// touch at x 0 maps to 0 and the center x 480 maps to 240. Wider screens yield x below 0 or
	// above 480.
	float screenToScene = 320.0f / Screen.height;
	foreach (Touch touch in Input.touches) 
	{ 
		Vector2 pos = touch.position;
		Vector2 orgPos = touch.position;
		
		//converting touch position(pixel) to screen position(480x320)
		pos.y = Screen.height - pos.y;
		pos.x = (pos.x - Screen.width*0.5f) * screenToScene + 240.0f;
		pos.y = pos.y / Screen.height * 320.0f;
		
		// A touch's first and last frames go only to the down and up handlers, so they never count
		// as pressing.
		if (touch.phase == TouchPhase.Began) 
		{ 
			HandleDownInput(pos,orgPos); 
		}
		else if (touch.phase == TouchPhase.Ended) 
		{
			HandleUpInput(pos);
		}
		else
		{
			if (touch.phase != TouchPhase.Canceled)
			{			
				if(HandlePressingInput(pos))
					anyPressed = true;
			}
		}
	}
	
	//If nothing was pressed, send message to character go to stop state.
	if(!anyPressed)
		PlayerChar.instance.StopMove();
}
	
public virtual void HandleDownInput(Vector2 pos, Vector2 orgPos)
{
	// Only while the shop is active and the inventory is closed: the raw pixel position is raycast
	// from the main camera, and the first collider hit gets OnTouchBegan if it has a receiver.
	if(!showInventory && Shop.instance.isCurrentShopping())
	{
		Ray touchRay = Camera.main.ScreenPointToRay(new Vector3(orgPos.x,orgPos.y,0));
		RaycastHit rayHit;
		if (Physics.Raycast(touchRay, out rayHit))
			rayHit.collider.gameObject.SendMessage("OnTouchBegan",SendMessageOptions.DontRequireReceiver);
	}
}

public virtual void OnYesNoSelected(bool bYesNo)
{
	textBox.Show(false);
	// The inventory keeps the game paused, so the game is unpaused only while the inventory is
	// closed.
	if(!IsShowInventory())
		GameManager.instance.Pause(false);
	gameObj.SendMessage("Activate",true); //show overlay UI
	ActivateInput(true);
	if(bYesNo)
	{
		if(GameManager.instance.GetCurState() == 7) //if this is the main menu scene,we exit content.
			Process.GetCurrentProcess().Kill();
		else
		{
			// Yes outside the menu: close the inventory and the shop before returning to the main
			// menu.
			showInventory = false;
			Shop.instance.EndShop();
			GameManager.instance.BackToMainMenu();
		}
	}
}

public virtual void HandleUpInput(Vector2 pos)
{

}
	
public virtual bool HandlePressingInput(Vector2 pos)
{
	bool anyPressed = false;
		
	PlayerChar player = PlayerChar.instance;

	if(!showInventory)
	{
		// Both movement rects are tested independently, and attack hits don't set anyPressed.
		if(leftButtonRect.Contains(pos))
		{
			anyPressed = true;
			player.Move(-1);
		}
		if(rightButtonRect.Contains(pos))
		{
			anyPressed = true;
			player.Move(1);
		}
		Rect attackBtnRect = attackButton1Rect;
		// Four attack rects, each shifted by attackButtonDist. With the defaults, slot 0 starts at
		// x 410, slot 1 at 340, slot 2 at 270 and slot 3 at 200.
		for(int i=0;i<4;i++)
		{
			if(attackBtnRect.Contains(pos))
				player.Attack(i);
			attackBtnRect.x += attackButtonDist;
		}
	}
	return anyPressed;
}

public virtual bool HandleKeyInput()
{
	bool anyPressed = false;
		
	PlayerChar player = PlayerChar.instance;
	// Same mapping as touch: arrow keys move and number keys 1–4 attack with slots 0–3. Nothing
	// happens while the inventory is shown.
	if(showInventory)
		return false;

	if(Input.GetKey(KeyCode.LeftArrow))
	{
		anyPressed = true;
		player.Move(-1);
	}
	if(Input.GetKey(KeyCode.RightArrow))
	{
		anyPressed = true;
		player.Move(1);
	}
	if(Input.GetKey(KeyCode.Alpha1))
	{
		player.Attack(0);
	}
	if(Input.GetKey(KeyCode.Alpha2))
	{
		player.Attack(1);
	}
	if(Input.GetKey(KeyCode.Alpha3))
	{
		player.Attack(2);
	}
	if(Input.GetKey(KeyCode.Alpha4))
	{
		player.Attack(3);
	}

	return anyPressed;
}

public virtual void OnAttackWeaponChanged()
{
	// Fills pairs (x at 2i, y at 2i+1) for slots 0–3, with -1,-1 marking an empty slot.
	for(int i=0;i<4;i++)
	{
		Weapon wpn = PlayerChar.instance.GetWeaponClassObjBySlot(i);
		if(wpn == null)
		{
			intArray[i*2] = -1;
			intArray[i*2+1] = -1;
		}
		else
		{
			Vector2 iconIndex = wpn.iconIndex;
			intArray[i*2] = (int)iconIndex.x;
			intArray[i*2+1] = (int)iconIndex.y;
		}
	}
	gameObj.SendMessage("MsgRefreshAtkIcons",intArray);
}
	
public virtual void OnMaxHPChanged()
{
	gameObj.SendMessage("MsgSetMaxHP",PlayerChar.instance.maxHP);
	gameObj.SendMessage("MsgSetHP",PlayerChar.instance.GetHP());
}
	
public virtual void OnHPChanged()
{
	gameObj.SendMessage("MsgSetHP",PlayerChar.instance.GetHP());
}

public virtual void OnPlayerAttack(int slotIndex, float cooltime)
{
	floatArray[0] = slotIndex;
	floatArray[1] = cooltime;
	gameObj.SendMessage("MsgPlayerAttack",floatArray);
}
	
public virtual void OnInvenButtonDown()
{
	if(!inputActive)
		return;
		
	// Ignored while input is locked. Opening fills icon pairs for all 9 weapons before showing the
	// inventory. The pause state follows the new inventory state, and the event handler is told in
	// both cases.
	showInventory = !showInventory;
	if(showInventory)
	{
		for(int i=0;i<9;i++)
		{
			Weapon wpn = PlayerChar.instance.GetWeaponClassObj(i);
			if(wpn)
			{
				Vector2 iconIndex = wpn.iconIndex;
				intArray[i*2] = (int)iconIndex.x;
				intArray[i*2+1] = (int)iconIndex.y;
			}
			else
			{
				intArray[i*2] = -1;
				intArray[i*2+1] = -1;
			}
		}
		
		gameObj.SendMessage("MsgSetInvenIcons",intArray);
	}
	
	GameManager.instance.Pause(showInventory);
	
	gameObj.SendMessage("MsgShowInven",showInventory);

	GameManager.instance.GetGameEventHandler().OnInventory(showInventory);
}

/// <summary>
/// The casts truncate the vector components to ints, then all attack icons are sent again.
/// </summary>
public virtual void SetWeaponOfSlot(Vector2 info)
{
	//value1 : slot index,value2 :weapon index
	PlayerChar.instance.SetWeaponSlot((int)info.x,(int)info.y);
	OnAttackWeaponChanged();
}
	
public virtual void RefreshKeyIcon()
{
	gameObj.SendMessage("MsgShowKeyIcon",PlayerChar.instance.GetKeyCount() > 0);
}

/// <summary>
/// Must be set before MsgStartNewGame or MsgContinueGame, which both read it; it stays 0 until set.
/// </summary>
public virtual void MsgSetSaveSlot(int slotNum)
{
	selectedSaveSlot = slotNum;
}
	
public virtual void MsgStartNewGame(int difficulty)
{
	GameManager.instance.StartNewGame(difficulty,selectedSaveSlot);	
}

public virtual void MsgContinueGame()
{
	GameManager.instance.ContinueSavedGame(selectedSaveSlot);
}

public virtual void BackToMainMenu()
{
	gameObj.SendMessage("MsgBackToMainMenu");
}

public virtual void SetBasicObj()
{
}
	
public virtual void ShowItemEffectText(int itemEffectIndex)
{
	gameObj.SendMessage("MsgSetPlayerCharObj",PlayerChar.instance.GetGameObj());
	gameObj.SendMessage("MsgShowItemEffect",itemEffectIndex);
}

public virtual void ShowCriticalEffect(float posX)
{
	gameObj.SendMessage("MsgShowCriticalEffect",posX);
		
	// Plays only when sound is on. The single AudioSource is reused, so this replaces whatever
	// clip it was playing.
	if(Option.soundON)
	{
		audioObj.clip = criticalHitSound;
		audioObj.Play();
	}
}

public virtual void MsgTurnBGM(bool bON)
{
	// Each toggle saves all four options, not just this one.
	Option.bgmON = bON;
	Option.Save();
	if(bON)
		GameManager.instance.bgmManager.PlayNext();
	else
		GameManager.instance.bgmManager.Stop();
}

public virtual void MsgTurnSound(bool bON)
{
	Option.soundON = bON;
	Option.Save();
}

public virtual void MsgTurnLifeCount(bool bON)
{
	Option.lifeCountON = bON;
	Option.Save();
}

public virtual void MsgTurnBlood(bool bON)
{
	Option.bloodON = bON;
	Option.Save();
}

public virtual void MsgGotoMenu()
{
	ShowExitMenu();
}
}

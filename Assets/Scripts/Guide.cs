/*
 * Runs the first-stage tutorial as a game event handler. Stage start, shop start, item pickups and
 * the first inventory toggle each show guide pages. Each page is picked by index into a 16-entry
 * text table or, when the Korea flag is set, from an image resource with the same number. Opening
 * a page pauses the game and disables input, and OnTextBoxTouched steps through the queued
 * contents and restores both once none remain. Answering no to the welcome question, or starting
 * any stage other than 1, installs the empty event handler instead.
 */
using UnityEngine;

[System.Serializable]
public class Guide : ToolTip 
{
//protected item
protected bool[] itemGuideExplained;
protected bool inventoryExplained;
/// <summary>
/// Set when the welcome yes/no question is first shown, whether from the stage or the shop, so it
/// is asked at most once.
/// </summary>
protected bool showGuideAsked;

/// <summary>
/// Page texts by index: 0 is the welcome question, 1–5 the stage controls, 6–11 item pickups, 12–14
/// the shop and 15 the inventory.
/// </summary>
protected string[] textList;
	
public Guide(TextBox textBox)
{
	itemGuideExplained = new bool[6];
	textList = new string[16];
	// Init runs before InitTexts, which is virtual, so an override fills the 16-slot table that
	// already exists.
	Init(textBox);
	InitTexts();
	
	for(int i=0;i<6;i++)
	{
		itemGuideExplained[i] = false;
	}
}

public virtual void InitTexts()
{
	textList[0] = "Welcome!\nDo you need the guide?";
	textList[1] = "Touch this button to move your character";
	textList[2] = "Touch this button to use weapons and attack enemys";
	textList[3] = "This is the HP of your character.";
	textList[4] = "This is the money you have.\nYou can buy weapons and equipment\n using this money.";
	textList[5] = "In order to get a key\u0008 and clear the stage,\n kill the monsters until one is dropped.";	
	textList[6] = "This is the armor power up.\nGet this item and your armor will increase for 10 seconds.\nThe armor power up effect reduces the damage you receive.";
	textList[7] = "This is the healing potion.\nGet this item and your health with be restored.";
	textList[8] = "This is the attack power up.\nGet this item and your attack power will increase for 10 seconds.";
	textList[9] = "This is the speed power up.\nGet this item and your moving speed will increase for 10 seconds.";
	textList[10] = "This is a key.\nUse this key to open the door on the right side of the screen.\nThen you clear the stage.";
	textList[11] = "This is money.\nHigher stage monsters drop larger amounts of money.";
	textList[12] = "This is the item shop.\nYou can buy weapons and equipment using money.\nTo purchase, just tap the icon in the middle of screen.";
	textList[13] = "Melee weapons have a short range and short reuse time.\nThrowing weapons have a longer range and longer reuse time.";
	textList[14] = "After you buy a weapon, you can check out your weapon in the inventory.";
	textList[15] = "This is the weapon inventory.\nTo use a weapon,\n drag it to the attack button below.";	
}
	
public virtual void StartTextBox(int number)
{
	// With the Korea flag an image resource replaces the text, e.g. number 3 loads the path
	// Guide/Guide3. Both branches end in an override below that pauses the game.
	if(Constants.instance.isKoreaVersion)
		StartImage("Guide" + "/" + "Guide"+number);
	else
		StartTextBox(textList[number]);
}
	
public virtual void AddContent(int number)
{
	if(Constants.instance.isKoreaVersion)
		AddImageContent("Guide" + "/" + "Guide"+number);
	else
		AddContent(textList[number]);
}
	
public virtual void AddContent(int number, Vector2 arrowPos)
{
	if(Constants.instance.isKoreaVersion)
		AddImageContent("Guide" + "/" + "Guide"+number,arrowPos);
	else
		AddContent(textList[number],arrowPos);
}
	
public virtual void AddContent(int number, bool showYesNo)
{
	if(Constants.instance.isKoreaVersion)
		AddImageContent("Guide" + "/" + "Guide"+number,showYesNo);
	else
		AddContent(textList[number],showYesNo);
}
	
/// <summary>
/// Every guide page pauses the game and disables touch input; OnTextBoxTouched or the yes/no
/// handler undoes both.
/// </summary>
public override void StartTextBox(string text)
{
	base.StartTextBox(text);
	GameManager.instance.Pause(true);
	GameManager.instance.inputManager.ActivateInput(false);
}
	
public override void StartImage(string filename)
{
	base.StartImage(filename);
	GameManager.instance.Pause(true);
	GameManager.instance.inputManager.ActivateInput(false);
}
	
public override void OnStageStarted()
{
	if(GameManager.instance.GetCurStage() != 1) //Guide shows only at the first stage
		GameManager.instance.SetEmptyGameEventHandler();
	else
	{
		if(!showGuideAsked)
		{
			// Opening sequence: the welcome question with yes/no buttons, then pages 1–5 added as
			// further content, four of them with an arrow position.
			StartTextBox(0);
			textBox.ShowYesNoButton(true);
			showGuideAsked = true;
			AddContent(1,new Vector2(100,260));
			AddContent(2,new Vector2(400,260));
			AddContent(3,new Vector2(140,60));
			AddContent(4,new Vector2(440,60));
			AddContent(5);
		}
	}
}
	
public override void OnGotItem(Item item)
{
	int itemType = item.GetItemType();
	// Types outside 0–5 are ignored. The page index is the type plus 6, e.g. type 4 shows page 10,
	// and the flag limits each type to its first pickup.
	if(itemType >= 0 && itemType < 6 && !itemGuideExplained[itemType])
	{
		if(itemType == 0) //ARMOR_UP
			StartTextBox(6);
		else if(itemType == 1) //HEAL_POTION
			StartTextBox(7);
		else if(itemType == 2) //POWER_UP
			StartTextBox(8);
		else if(itemType == 3) //SPEED_UP
			StartTextBox(9);
		else if(itemType == 4) //KEY
			StartTextBox(10);
		else if(itemType == 5) //COIN
			StartTextBox(11);
		itemGuideExplained[itemType] = true;
	}
}
	
public override void OnShopStarted()
{
	if(GameManager.instance.GetCurStage() != 1) //Guide shows only at the first stage
		GameManager.instance.SetEmptyGameEventHandler();
	else
	{
		// If the welcome question hasn't been asked yet it comes first and page 12 follows it;
		// otherwise page 12 opens directly. Pages 13 and 14 are added in both cases.
		if(!showGuideAsked)
		{
			StartTextBox(0);
			textBox.ShowYesNoButton(true);
			showGuideAsked = true;
			AddContent(12);
		}
		else
			StartTextBox(12);
			
		AddContent(13);
		AddContent(14,new Vector2(40,80));
	}
}
	
public override void OnTextBoxTouched()
{
	// A yes answer also passes through here, so it is ignored within the same half second.
	if(Time.realtimeSinceStartup - textBox.GetTimeOnShow() < 0.5f) //just opened - prevent firing immediately
		return;
		
	textBox.Show(false);
		
	// Each touch runs the next queued entry. With none left, the game is unpaused unless the
	// inventory screen is open, and input is re-enabled.
	if(contentsArray.length > 0)
	{
		ExecuteContent((ToolTipContent)contentsArray.Shift());
	}
	else
	{
		if(!GameManager.instance.inputManager.IsShowInventory())
			GameManager.instance.Pause(false);
		GameManager.instance.inputManager.ActivateInput(true);	
	}
}

public override void OnTextBoxYesNoButtonSelected(bool YesNo)
{
	if(YesNo) //start guide
	{
		OnTextBoxTouched();
	}
	else //not to need a guide - set guide event handler to empty
	{
		// No: close the box, drop the guide handler and restore play at once.
		textBox.Show(false);
		GameManager.instance.SetEmptyGameEventHandler();
		GameManager.instance.Pause(false);
		GameManager.instance.inputManager.ActivateInput(true);	
	}
}
	
public override void OnInventory(bool isShow)
{
	// Runs on the first inventory toggle whether it opens or closes, since isShow is not checked.
	if(!inventoryExplained)
	{
		StartTextBox(15);
		inventoryExplained = true;
	}
}
}

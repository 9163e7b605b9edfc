/*
 * Shows shop tooltips: a description for each product type and the purchase prompts, displayed
 * through the base ToolTip's text box, or as images chosen by index in the Korea version. While a
 * text box is open the game is paused and input is off. Touching the box moves to the next queued
 * content, and a yes on the buy prompt buys the product touched last.
 */
using System;
using UnityEngine;

[Serializable]
public class GameToolTip : ToolTip
{
	/// <summary>
	/// The product last touched within types 0 to 10; a yes answer buys it.
	/// </summary>
	protected ProductIcon selectedProductIcon;
	protected string[] textList;
	
	public GameToolTip(TextBox textBox) : base () {
		// Indices 0 to 10 describe product types and match GetProductType; 11 to 13 are shop
		// messages, with 12 being the buy prompt.
		this.textList = new string[14];
		
		this.InitTexts();
		this.Init(textBox);
	}
	
	public virtual void InitTexts() {
		
		this.textList[0] = "Sword is a good balanced melee weapon.\n" +
							"Damage : Medium\n" +
							"Range : Medium\n" +
							"Attack Speed : Medium";  
		this.textList[1] = "Axe has high critical hit chance.\n" +
							"Damage : Medium\n" +
							"Range : Short\n" +
							"Attack Speed : Medium";
		this.textList[2] = "Mace knocks the enemy back the farthest.\n" +
							"Damage : Medium\n" +
							"Range : Short\n" +
							"Attack Speed : Medium";
		this.textList[3] = "Katana is the fastest of all melee weapons.\n" +
							"Damage : Weak\n" +
							"Range : Short\n" +
							"Attack Speed : Fast";
		this.textList[4] = "Dragon Slayer is the most powerful but cannot be used with a shield.\n" +
							"Damage : Strongest\n" +
							"Range : Long\n" +
							"Attack Speed : Medium";
		this.textList[5] = "Javelin can pass through a shield.\n" +
							"Damage : Strong\n" +
							"Range : Longest\n" +
							"Attack Speed : Fastest";
		this.textList[6] = "Hand ax is a throwing weapon that deals heavy damage.\n" +
							"Damage : Stronger\n" +
							"Range : Longest\n" +
							"Attack Speed : Fastest\n" +
							"Higher level hand axes can freeze enemies";
		this.textList[7] = "Dagger is a basic throwing weapon\n" +
							"Damage : Weak\n" +
							"Range : Longest\n" +
							"Attack Speed : Fastest\n" +
							"Higher level daggers also deal fire damage.\n" +
							"Fire will continue to damage over time."; 
		this.textList[8] = "Bomb can damage monsters with shields.\n" +
							"Damage : Stronger\n" +
							"Range : Longest\n" +
							"Attack Speed : Fastest\n" +
							"Higher level of bomb has meteor magic.\n" +
							"Meteor is more powerful than a bomb"; 
		this.textList[9] = "Shield can block throwing attacks.\n" +
							"But cannot block melee attacks.\n" +
							"Higher level shields increases the maximum HP.";
		this.textList[10] = "Suit of armor reduces the damage you receive.";
		
		this.textList[11] = "You can only buy level 1 weapons";
		this.textList[12] = "Do you want to buy it?";
		this.textList[13] = "You can only buy sword, mace and hand ax in the lite version";
	}

	/// <summary>
	/// In the Korea version the number picks an image resource instead of a text, e.g. 12 loads
	/// "ShopText/ShopText12".
	/// </summary>
	public virtual void StartTextBox(int number) {
		if(Constants.instance.isKoreaVersion)
			this.StartImage("ShopText/ShopText" + number);
		else
			this.StartTextBox(this.textList[number]);
	}
	
	public virtual void AddContent(int number) {
		if(Constants.instance.isKoreaVersion)
			this.AddImageContent("ShopText/ShopText" + number);
		else
			this.AddContent(this.textList[number]);
	}
	
	public virtual void AddContent(int number, bool showYesNo) {
		if(Constants.instance.isKoreaVersion)
			this.AddImageContent("ShopText/ShopText" + number, showYesNo);
		else
			this.AddContent(this.textList[number], showYesNo);
	}

	/// <summary>
	/// Opening a text box pauses the game and turns input off until a touch or a yes/no answer
	/// closes it.
	/// </summary>
	public override void StartTextBox(String text) {
		base.StartTextBox(text);
		GameManager.instance.Pause(true);
		GameManager.instance.inputManager.ActivateInput(false);
	}
	
	public override void OnTextBoxTouched() {
		// Real time is used because Time.time is frozen while paused; touches within half a second
		// of the box appearing are ignored.
		if(Time.realtimeSinceStartup - this.textBox.GetTimeOnShow() >= 0.5f) {
			this.textBox.Show(false);
			if(this.contentsArray.length > 0) {
				this.ExecuteContent((ToolTipContent)this.contentsArray.Shift());
			} else {
				// The game stays paused while the inventory is open.
				if(!GameManager.instance.inputManager.IsShowInventory())
					GameManager.instance.Pause(false);
				GameManager.instance.inputManager.ActivateInput(true);
			}
		}
	}
	
	public override void OnTextBoxYesNoButtonSelected(bool YesNo) {
		this.textBox.Show(false);
		
		if(YesNo && this.selectedProductIcon != null)
			this.selectedProductIcon.Buy();
		
		if(!GameManager.instance.inputManager.IsShowInventory())
			GameManager.instance.Pause(false);
		GameManager.instance.inputManager.ActivateInput(true);
	}
	
	/// <summary>
	/// Product types outside 0 to 10 are bought at once with no prompt. For types 0 to 10 with a
	/// prefab, the description is shown and the buy prompt is queued after it; the product is
	/// remembered for the yes answer.
	/// </summary>
	public override void OnProductTouched(ProductIcon productIcon) {
		if(this.textBox.IsShow())
			return;
		int productType = productIcon.GetProductType();
		if(productType < 0 || productType > 10)
			productIcon.Buy();
		else {
			if(productIcon.GetProductPrefab() != null) {
				if(productType >= 0 && productType <= 10)
					this.StartTextBox(productType);
				this.AddContent(12, true);
			}
			this.selectedProductIcon = productIcon;
		}
	}
}

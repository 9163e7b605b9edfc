/*
 * Shop item whose armor value and texture a worn player suit applies.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ArmorSuit : ShopItem {

	public int armor = 10;
	public Texture suitTexture;
	
}

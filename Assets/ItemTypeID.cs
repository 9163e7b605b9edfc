//product types of the shop: 0-8 weapons, 9 shield, 10 armor suit
public class ItemTypeID
{
	/// <summary>
	/// PlayerChar.GetProductLevelOfType checks these ids before the weapon indices.
	/// </summary>
	public const int SHIELD = 9;
	public const int ARMOR_SUIT = 10;
}

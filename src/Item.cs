using System.Xml.Serialization;

/// <summary>
/// One entry of the player's bag (or of a vending machine list). A save file keeps id and count;
/// itemRow is looked up again from the DB by id.
/// </summary>
[System.Serializable]
public class Item
{
	/// <summary>
	/// Matched against ItemDataRow._type with Contains: "Note_1".."Note_5", "Coin", "Life",
	/// "Stamina", "Cure".
	/// </summary>
	public enum E_ItemType
	{
		Note,
		Coin,
		Life,
		Stamina,
		Cure,
	}

	public enum E_ItemTextType
	{
		TITLE,
		DES_1,
		DES_2,
	}

	public string id;
	public int count;
	[XmlIgnore]
	public GoogleFu.ItemDataRow itemRow;
	// Vending machine price, set from its row; not part of a save.
	[XmlIgnore]
	public int price;

	/// <summary>
	/// Applies the item's effect on the player: Life adds _addvalue life, Stamina adds _addvalue
	/// stamina, Cure ends bleeding and blight. Other types have no effect.
	/// </summary>
	public void Use()
	{
		string type = itemRow._type;

		if (type.Contains(E_ItemType.Life.ToString()))
		{
			StatusManager.Instance.AddPlayerLife(itemRow._addvalue);
		}
		else if (type.Contains(E_ItemType.Stamina.ToString()))
		{
			StatusManager.Instance.AddPlayerStamina(itemRow._addvalue);
		}
		else if (type.Contains(E_ItemType.Cure.ToString()))
		{
			StatusManager.Instance.SetPlayerRemoveDebuff(Debuff.E_Debuff.Bleeding);
			StatusManager.Instance.SetPlayerRemoveDebuff(Debuff.E_Debuff.Blighted);
		}

		Utility.Log("Use Item : " + id + " (" + type + ")");
	}
}

using UnityEngine;

/// <summary>
/// Equips a random weapon to the specified inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database is used, and the random list index is used as the item ID.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Max quality for the randomly generated item
		int maxQuality = 12;

		// Generate a random item. In your UI you can have a drop-down showing
		// the item list, where the index corresponds to a random item index.
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		InvGameItem item = new InvGameItem(index, baseItem);
		// Quality is 0 to 11, because the upper bound is left out.
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}

// Stand-in for NGUI 2.x's inventory example InvBaseItem: an item template of a database (slot, level range, stats, icon).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulder,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	/// <summary>
	/// Item ID within its database.
	/// </summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public List<InvStat> stats = new List<InvStat>();
	/// <summary>
	/// Object shown when the item is equipped (kept as data here).
	/// </summary>
	public GameObject attachment;
	public Color color = Color.white;
	public UIAtlas iconAtlas;
	public string iconName = "";
}

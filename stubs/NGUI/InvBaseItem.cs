// Stand-in for NGUI 2.x's inventory example InvBaseItem: an item template of a database (slot, level range).
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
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
}

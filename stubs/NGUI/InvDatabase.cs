// Stand-in for NGUI 2.x's inventory example InvDatabase: a list of base items; the enabled databases are found by ID.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> s_listDatabases = new List<InvDatabase>();

	/// <summary>
	/// Combined with an item's id16 into a 32-bit ID: (databaseID << 16) | id16.
	/// </summary>
	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>
	/// The enabled databases, in the order they were enabled.
	/// </summary>
	public static InvDatabase[] list
	{
		get
		{
			s_listDatabases.RemoveAll(poDb => poDb == null);
			return s_listDatabases.ToArray();
		}
	}

	void OnEnable()
	{
		s_listDatabases.Add(this);
	}

	void OnDisable()
	{
		s_listDatabases.Remove(this);
	}

	InvBaseItem poGetItem(int nId16)
	{
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].id16 == nId16)
			{
				return items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The item with this 32-bit ID (database in the high 16 bits, item id16 in the low ones), or null.
	/// </summary>
	public static InvBaseItem FindByID(int nId32)
	{
		InvDatabase[] apoList = list;
		int nDatabaseID = nId32 >> 16;
		for (int i = 0; i < apoList.Length; ++i)
		{
			if (apoList[i].databaseID == nDatabaseID)
			{
				return apoList[i].poGetItem(nId32 & 0xFFFF);
			}
		}
		return null;
	}
}

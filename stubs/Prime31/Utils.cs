// Stand-in for Prime31.Utils.logObject: prints an object, lists and dictionaries item by item.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			StringBuilder poText = new StringBuilder();
			IDictionary poDict = obj as IDictionary;
			IEnumerable poList = obj as IEnumerable;
			if (obj == null)
			{
				poText.Append("null");
			}
			else if (poDict != null)
			{
				poText.Append(poDict.Count).Append(" entries");
				foreach (DictionaryEntry oEntry in poDict)
				{
					poText.Append("\n\t").Append(oEntry.Key).Append(": ").Append(oEntry.Value);
				}
			}
			else if (poList != null && !(obj is string))
			{
				StringBuilder poItems = new StringBuilder();
				int nCount = 0;
				foreach (object poItem in poList)
				{
					poItems.Append("\n\t").Append(poItem);
					++nCount;
				}
				poText.Append(nCount).Append(" items").Append(poItems.ToString());
			}
			else
			{
				poText.Append(obj);
			}
			Debug.Log(poText.ToString());
		}
	}
}

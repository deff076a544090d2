// Stand-in for Unity 4's UnityEngine.SystemInfo: a device id made once and kept in the data folder, and a model name.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string szFile = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (!File.Exists(szFile))
				{
					File.WriteAllText(szFile, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(szFile).Trim();
			}
		}

		public static string deviceModel { get { return "Stand-in Android Device"; } }
	}
}

using System.IO;
using TelreDor;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The save file format of src/TelreDor: a keyed, hashed file written and read back.
	/// </summary>
	public class SaveFileTests
	{
		private class SaveState
		{
			public int m_nCoins;
			public float m_fBest;
			public string m_szName;
			public int[] m_anCounts;
		}

		private static readonly byte[] s_aKey = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };

		private static string szWrite(SaveState poState)
		{
			string szPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			MarshallFile poFile = new MarshallFile(szPath, MarshallFile.StreamType.STREAM_OUT, s_aKey);
			Assert.True(poFile.Marshall(poState, false, null));
			poFile.Finish();
			return szPath;
		}

		[Fact]
		public void ASaveReadsBackWithItsKey()
		{
			string szPath = szWrite(new SaveState { m_nCoins = 1234, m_fBest = 56.5f, m_szName = "Vlad", m_anCounts = new int[] { 3, 0, 7 } });
			MarshallFile poFile = new MarshallFile(szPath, MarshallFile.StreamType.STREAM_IN, s_aKey);
			SaveState poRead = new SaveState();
			Assert.True(poFile.Valid);
			Assert.True(poFile.Unmarshall(poRead, false, null));
			poFile.Finish();
			Assert.Equal(1234, poRead.m_nCoins);
			Assert.Equal(56.5f, poRead.m_fBest);
			Assert.Equal("Vlad", poRead.m_szName);
			Assert.Equal(new int[] { 3, 0, 7 }, poRead.m_anCounts);
		}

		[Fact]
		public void AChangedByteIsRefused()
		{
			string szPath = szWrite(new SaveState { m_nCoins = 99, m_szName = "x", m_anCounts = new int[0] });
			byte[] aBytes = File.ReadAllBytes(szPath);
			aBytes[aBytes.Length / 2] ^= 0x5A;
			File.WriteAllBytes(szPath, aBytes);
			Assert.False(new MarshallFile(szPath, MarshallFile.StreamType.STREAM_IN, s_aKey).Valid);
		}
	}
}

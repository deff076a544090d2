// Stand-in for Unity 4's UnityEngine.Vector4: a 4D float vector (NGUI clip ranges).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float fX, float fY, float fZ, float fW)
		{
			x = fX;
			y = fY;
			z = fZ;
			w = fW;
		}

		public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}

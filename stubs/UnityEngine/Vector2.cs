// Stand-in for Unity 4's UnityEngine.Vector2: a 2D float vector with Unity's operators and conversions.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float fX, float fY)
		{
			x = fX;
			y = fY;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public static Vector2 operator -(Vector2 vecA, Vector2 vecB) { return new Vector2(vecA.x - vecB.x, vecA.y - vecB.y); }
		public static Vector2 operator /(Vector2 vecA, float fD) { return new Vector2(vecA.x / fD, vecA.y / fD); }

		public static implicit operator Vector3(Vector2 vecV) { return new Vector3(vecV.x, vecV.y, 0f); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}

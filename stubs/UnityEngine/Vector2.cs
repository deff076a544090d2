// Stand-in for Unity 4's UnityEngine.Vector2: a 2D float vector with Unity's operators and conversions.
using System;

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

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				float fMag = magnitude;
				return fMag > 1e-5f ? this / fMag : zero;
			}
		}

		public void Set(float fX, float fY)
		{
			x = fX;
			y = fY;
		}

		public static Vector2 operator +(Vector2 vecA, Vector2 vecB) { return new Vector2(vecA.x + vecB.x, vecA.y + vecB.y); }
		public static Vector2 operator -(Vector2 vecA, Vector2 vecB) { return new Vector2(vecA.x - vecB.x, vecA.y - vecB.y); }
		public static Vector2 operator -(Vector2 vecA) { return new Vector2(-vecA.x, -vecA.y); }
		public static Vector2 operator *(Vector2 vecA, float fD) { return new Vector2(vecA.x * fD, vecA.y * fD); }
		public static Vector2 operator *(float fD, Vector2 vecA) { return new Vector2(vecA.x * fD, vecA.y * fD); }
		public static Vector2 operator /(Vector2 vecA, float fD) { return new Vector2(vecA.x / fD, vecA.y / fD); }
		public static bool operator ==(Vector2 vecA, Vector2 vecB) { return (vecA - vecB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 vecA, Vector2 vecB) { return !(vecA == vecB); }

		public static implicit operator Vector2(Vector3 vecV) { return new Vector2(vecV.x, vecV.y); }
		public static implicit operator Vector3(Vector2 vecV) { return new Vector3(vecV.x, vecV.y, 0f); }

		public override bool Equals(object poOther)
		{
			if (!(poOther is Vector2))
			{
				return false;
			}
			Vector2 vecOther = (Vector2)poOther;
			return x.Equals(vecOther.x) && y.Equals(vecOther.y);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}

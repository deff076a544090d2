// Stand-in for Unity 4's UnityEngine.Vector4: a 4D float vector (NGUI clip ranges, colors).
using System;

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

		public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }

		public static Vector4 operator +(Vector4 vecA, Vector4 vecB) { return new Vector4(vecA.x + vecB.x, vecA.y + vecB.y, vecA.z + vecB.z, vecA.w + vecB.w); }
		public static Vector4 operator -(Vector4 vecA, Vector4 vecB) { return new Vector4(vecA.x - vecB.x, vecA.y - vecB.y, vecA.z - vecB.z, vecA.w - vecB.w); }
		public static Vector4 operator *(Vector4 vecA, float fD) { return new Vector4(vecA.x * fD, vecA.y * fD, vecA.z * fD, vecA.w * fD); }
		public static Vector4 operator /(Vector4 vecA, float fD) { return new Vector4(vecA.x / fD, vecA.y / fD, vecA.z / fD, vecA.w / fD); }
		public static bool operator ==(Vector4 vecA, Vector4 vecB) { return (vecA - vecB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector4 vecA, Vector4 vecB) { return !(vecA == vecB); }

		public static implicit operator Vector4(Vector3 vecV) { return new Vector4(vecV.x, vecV.y, vecV.z, 0f); }
		public static implicit operator Vector3(Vector4 vecV) { return new Vector3(vecV.x, vecV.y, vecV.z); }

		public override bool Equals(object poOther)
		{
			return poOther is Vector4 && this == (Vector4)poOther;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}

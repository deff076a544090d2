// Stand-in for Unity 4's UnityEngine.Vector3: a 3D float vector with Unity's operators and helpers.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float fX, float fY, float fZ)
		{
			x = fX;
			y = fY;
			z = fZ;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float this[int nIndex]
		{
			get
			{
				switch (nIndex)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
				}
				throw new IndexOutOfRangeException("Invalid Vector3 index!");
			}
			set
			{
				switch (nIndex)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float fMag = magnitude;
				return fMag > 1e-5f ? this / fMag : zero;
			}
		}

		public void Set(float fX, float fY, float fZ)
		{
			x = fX;
			y = fY;
			z = fZ;
		}

		public static float Dot(Vector3 vecA, Vector3 vecB)
		{
			return vecA.x * vecB.x + vecA.y * vecB.y + vecA.z * vecB.z;
		}

		public static Vector3 Cross(Vector3 vecA, Vector3 vecB)
		{
			return new Vector3(vecA.y * vecB.z - vecA.z * vecB.y, vecA.z * vecB.x - vecA.x * vecB.z, vecA.x * vecB.y - vecA.y * vecB.x);
		}

		public static float Distance(Vector3 vecA, Vector3 vecB)
		{
			return (vecA - vecB).magnitude;
		}

		public static Vector3 Lerp(Vector3 vecA, Vector3 vecB, float fT)
		{
			fT = Mathf.Clamp01(fT);
			return new Vector3(vecA.x + (vecB.x - vecA.x) * fT, vecA.y + (vecB.y - vecA.y) * fT, vecA.z + (vecB.z - vecA.z) * fT);
		}

		public static Vector3 MoveTowards(Vector3 vecCurrent, Vector3 vecTarget, float fMaxDelta)
		{
			Vector3 vecDelta = vecTarget - vecCurrent;
			float fMag = vecDelta.magnitude;
			if (fMag <= fMaxDelta || fMag == 0f)
			{
				return vecTarget;
			}
			return vecCurrent + vecDelta / fMag * fMaxDelta;
		}

		public static Vector3 Scale(Vector3 vecA, Vector3 vecB)
		{
			return new Vector3(vecA.x * vecB.x, vecA.y * vecB.y, vecA.z * vecB.z);
		}

		public static Vector3 Min(Vector3 vecA, Vector3 vecB)
		{
			return new Vector3(Math.Min(vecA.x, vecB.x), Math.Min(vecA.y, vecB.y), Math.Min(vecA.z, vecB.z));
		}

		public static Vector3 Max(Vector3 vecA, Vector3 vecB)
		{
			return new Vector3(Math.Max(vecA.x, vecB.x), Math.Max(vecA.y, vecB.y), Math.Max(vecA.z, vecB.z));
		}

		public static Vector3 operator +(Vector3 vecA, Vector3 vecB) { return new Vector3(vecA.x + vecB.x, vecA.y + vecB.y, vecA.z + vecB.z); }
		public static Vector3 operator -(Vector3 vecA, Vector3 vecB) { return new Vector3(vecA.x - vecB.x, vecA.y - vecB.y, vecA.z - vecB.z); }
		public static Vector3 operator -(Vector3 vecA) { return new Vector3(-vecA.x, -vecA.y, -vecA.z); }
		public static Vector3 operator *(Vector3 vecA, float fD) { return new Vector3(vecA.x * fD, vecA.y * fD, vecA.z * fD); }
		public static Vector3 operator *(float fD, Vector3 vecA) { return new Vector3(vecA.x * fD, vecA.y * fD, vecA.z * fD); }
		public static Vector3 operator /(Vector3 vecA, float fD) { return new Vector3(vecA.x / fD, vecA.y / fD, vecA.z / fD); }

		// Unity compares vectors approximately.
		public static bool operator ==(Vector3 vecA, Vector3 vecB) { return (vecA - vecB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 vecA, Vector3 vecB) { return !(vecA == vecB); }

		public override bool Equals(object poOther)
		{
			if (!(poOther is Vector3))
			{
				return false;
			}
			Vector3 vecOther = (Vector3)poOther;
			return x.Equals(vecOther.x) && y.Equals(vecOther.y) && z.Equals(vecOther.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}

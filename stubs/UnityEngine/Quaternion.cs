// Stand-in for Unity 4's UnityEngine.Quaternion: rotations with Unity's Euler convention (Z, then X, then Y; degrees).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float fX, float fY, float fZ, float fW)
		{
			x = fX;
			y = fY;
			z = fZ;
			w = fW;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float fAngle, Vector3 vecAxis)
		{
			vecAxis = vecAxis.normalized;
			double dHalf = fAngle * Mathf.Deg2Rad * 0.5;
			float fSin = (float)Math.Sin(dHalf);
			return new Quaternion(vecAxis.x * fSin, vecAxis.y * fSin, vecAxis.z * fSin, (float)Math.Cos(dHalf));
		}

		public static Quaternion Euler(float fX, float fY, float fZ)
		{
			return AngleAxis(fY, Vector3.up) * AngleAxis(fX, Vector3.right) * AngleAxis(fZ, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 vecEuler)
		{
			return Euler(vecEuler.x, vecEuler.y, vecEuler.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float fSinX = 2f * (w * x - y * z);
				float fX;
				float fY;
				float fZ;
				if (Math.Abs(fSinX) < 0.99999f)
				{
					fX = (float)Math.Asin(fSinX);
					fY = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					fZ = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					fX = (float)(Math.PI * 0.5 * Math.Sign(fSinX));
					fY = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					fZ = 0f;
				}
				return new Vector3(fNormalizeAngle(fX * Mathf.Rad2Deg), fNormalizeAngle(fY * Mathf.Rad2Deg), fNormalizeAngle(fZ * Mathf.Rad2Deg));
			}
		}

		private static float fNormalizeAngle(float fAngle)
		{
			fAngle %= 360f;
			if (fAngle < 0f)
			{
				fAngle += 360f;
			}
			return fAngle >= 360f ? 0f : fAngle;
		}

		public static float Dot(Quaternion qA, Quaternion qB)
		{
			return qA.x * qB.x + qA.y * qB.y + qA.z * qB.z + qA.w * qB.w;
		}

		public static Quaternion Inverse(Quaternion qRot)
		{
			float fNorm = Dot(qRot, qRot);
			if (fNorm <= 0f)
			{
				return identity;
			}
			return new Quaternion(-qRot.x / fNorm, -qRot.y / fNorm, -qRot.z / fNorm, qRot.w / fNorm);
		}

		private static Quaternion qNormalize(Quaternion qRot)
		{
			float fMag = (float)Math.Sqrt(Dot(qRot, qRot));
			if (fMag < 1e-12f)
			{
				return identity;
			}
			return new Quaternion(qRot.x / fMag, qRot.y / fMag, qRot.z / fMag, qRot.w / fMag);
		}

		public static Quaternion FromToRotation(Vector3 vecFrom, Vector3 vecTo)
		{
			vecFrom = vecFrom.normalized;
			vecTo = vecTo.normalized;
			float fDot = Vector3.Dot(vecFrom, vecTo);
			if (fDot > 0.999999f)
			{
				return identity;
			}
			if (fDot < -0.999999f)
			{
				// Opposite: half turn about any axis perpendicular to vecFrom.
				Vector3 vecAxis = Vector3.Cross(Vector3.right, vecFrom);
				if (vecAxis.sqrMagnitude < 1e-6f)
				{
					vecAxis = Vector3.Cross(Vector3.up, vecFrom);
				}
				return AngleAxis(180f, vecAxis);
			}
			Vector3 vecCross = Vector3.Cross(vecFrom, vecTo);
			return qNormalize(new Quaternion(vecCross.x, vecCross.y, vecCross.z, 1f + fDot));
		}

		public static Quaternion Slerp(Quaternion qA, Quaternion qB, float fT)
		{
			fT = Mathf.Clamp01(fT);
			float fDot = Dot(qA, qB);
			if (fDot < 0f)
			{
				qB = new Quaternion(-qB.x, -qB.y, -qB.z, -qB.w);
				fDot = -fDot;
			}
			if (fDot > 0.9995f)
			{
				return Lerp(qA, qB, fT);
			}
			double dTheta = Math.Acos(fDot);
			double dSin = Math.Sin(dTheta);
			float fWa = (float)(Math.Sin((1.0 - fT) * dTheta) / dSin);
			float fWb = (float)(Math.Sin(fT * dTheta) / dSin);
			return new Quaternion(qA.x * fWa + qB.x * fWb, qA.y * fWa + qB.y * fWb, qA.z * fWa + qB.z * fWb, qA.w * fWa + qB.w * fWb);
		}

		public static Quaternion Lerp(Quaternion qA, Quaternion qB, float fT)
		{
			fT = Mathf.Clamp01(fT);
			if (Dot(qA, qB) < 0f)
			{
				qB = new Quaternion(-qB.x, -qB.y, -qB.z, -qB.w);
			}
			return qNormalize(new Quaternion(qA.x + (qB.x - qA.x) * fT, qA.y + (qB.y - qA.y) * fT, qA.z + (qB.z - qA.z) * fT, qA.w + (qB.w - qA.w) * fT));
		}

		public static Quaternion operator *(Quaternion qA, Quaternion qB)
		{
			return new Quaternion(
				qA.w * qB.x + qA.x * qB.w + qA.y * qB.z - qA.z * qB.y,
				qA.w * qB.y + qA.y * qB.w + qA.z * qB.x - qA.x * qB.z,
				qA.w * qB.z + qA.z * qB.w + qA.x * qB.y - qA.y * qB.x,
				qA.w * qB.w - qA.x * qB.x - qA.y * qB.y - qA.z * qB.z);
		}

		public static Vector3 operator *(Quaternion qRot, Vector3 vecPoint)
		{
			// v' = v + 2w(q x v) + 2 q x (q x v)
			Vector3 vecQ = new Vector3(qRot.x, qRot.y, qRot.z);
			Vector3 vecT = Vector3.Cross(vecQ, vecPoint) * 2f;
			return vecPoint + vecT * qRot.w + Vector3.Cross(vecQ, vecT);
		}

		public static bool operator ==(Quaternion qA, Quaternion qB) { return Dot(qA, qB) > 0.999999f; }
		public static bool operator !=(Quaternion qA, Quaternion qB) { return !(qA == qB); }

		public override bool Equals(object poOther)
		{
			if (!(poOther is Quaternion))
			{
				return false;
			}
			Quaternion qOther = (Quaternion)poOther;
			return x.Equals(qOther.x) && y.Equals(qOther.y) && z.Equals(qOther.z) && w.Equals(qOther.w);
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

// Stand-in for Unity 4's UnityEngine.Color: an RGBA color with float channels (0..1).
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float fR, float fG, float fB, float fA)
		{
			r = fR;
			g = fG;
			b = fB;
			a = fA;
		}

		public Color(float fR, float fG, float fB)
		{
			r = fR;
			g = fG;
			b = fB;
			a = 1f;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color clrA, Color clrB, float fT)
		{
			fT = Mathf.Clamp01(fT);
			return new Color(clrA.r + (clrB.r - clrA.r) * fT, clrA.g + (clrB.g - clrA.g) * fT, clrA.b + (clrB.b - clrA.b) * fT, clrA.a + (clrB.a - clrA.a) * fT);
		}

		public static Color operator +(Color clrA, Color clrB) { return new Color(clrA.r + clrB.r, clrA.g + clrB.g, clrA.b + clrB.b, clrA.a + clrB.a); }
		public static Color operator -(Color clrA, Color clrB) { return new Color(clrA.r - clrB.r, clrA.g - clrB.g, clrA.b - clrB.b, clrA.a - clrB.a); }
		public static Color operator *(Color clrA, Color clrB) { return new Color(clrA.r * clrB.r, clrA.g * clrB.g, clrA.b * clrB.b, clrA.a * clrB.a); }
		public static Color operator *(Color clrA, float fD) { return new Color(clrA.r * fD, clrA.g * fD, clrA.b * fD, clrA.a * fD); }
		public static Color operator *(float fD, Color clrA) { return clrA * fD; }
		public static Color operator /(Color clrA, float fD) { return new Color(clrA.r / fD, clrA.g / fD, clrA.b / fD, clrA.a / fD); }
		public static bool operator ==(Color clrA, Color clrB) { return (Vector4)clrA == (Vector4)clrB; }
		public static bool operator !=(Color clrA, Color clrB) { return !(clrA == clrB); }

		public static implicit operator Vector4(Color clrC) { return new Vector4(clrC.r, clrC.g, clrC.b, clrC.a); }
		public static implicit operator Color(Vector4 vecV) { return new Color(vecV.x, vecV.y, vecV.z, vecV.w); }

		public override bool Equals(object poOther)
		{
			return poOther is Color && this == (Color)poOther;
		}

		public override int GetHashCode()
		{
			return ((Vector4)this).GetHashCode();
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}

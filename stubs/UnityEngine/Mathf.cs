// Stand-in for Unity 4's UnityEngine.Mathf: float math helpers with Unity's rounding and clamping rules.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Min(float fA, float fB) { return fA < fB ? fA : fB; }
		public static int Min(int nA, int nB) { return nA < nB ? nA : nB; }
		public static float Max(float fA, float fB) { return fA > fB ? fA : fB; }
		public static int Max(int nA, int nB) { return nA > nB ? nA : nB; }

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float f, float fMin, float fMax) { return f < fMin ? fMin : (f > fMax ? fMax : f); }
		public static int Clamp(int n, int nMin, int nMax) { return n < nMin ? nMin : (n > nMax ? nMax : n); }
		public static float Clamp01(float f) { return Clamp(f, 0f, 1f); }

		public static float Lerp(float fA, float fB, float fT) { return fA + (fB - fA) * Clamp01(fT); }

		public static float Repeat(float fT, float fLength) { return fT - Floor(fT / fLength) * fLength; }

		public static bool Approximately(float fA, float fB)
		{
			return Abs(fB - fA) < Max(1E-06f * Max(Abs(fA), Abs(fB)), 1.121039E-44f);
		}

		public static float SmoothDamp(float fCurrent, float fTarget, ref float fCurrentVelocity, float fSmoothTime)
		{
			return SmoothDamp(fCurrent, fTarget, ref fCurrentVelocity, fSmoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp(float fCurrent, float fTarget, ref float fCurrentVelocity, float fSmoothTime, float fMaxSpeed, float fDeltaTime)
		{
			// Critically damped spring (Game Programming Gems 4, 1.10), as Unity does.
			fSmoothTime = Max(0.0001f, fSmoothTime);
			float fOmega = 2f / fSmoothTime;
			float fX = fOmega * fDeltaTime;
			float fExp = 1f / (1f + fX + 0.48f * fX * fX + 0.235f * fX * fX * fX);
			float fChange = fCurrent - fTarget;
			float fOriginalTarget = fTarget;
			float fMaxChange = fMaxSpeed * fSmoothTime;
			fChange = Clamp(fChange, -fMaxChange, fMaxChange);
			fTarget = fCurrent - fChange;
			float fTemp = (fCurrentVelocity + fOmega * fChange) * fDeltaTime;
			fCurrentVelocity = (fCurrentVelocity - fOmega * fTemp) * fExp;
			float fResult = fTarget + (fChange + fTemp) * fExp;
			if (fOriginalTarget - fCurrent > 0f == fResult > fOriginalTarget)
			{
				fResult = fOriginalTarget;
				fCurrentVelocity = (fResult - fOriginalTarget) / fDeltaTime;
			}
			return fResult;
		}
	}
}

// Stand-in for Unity 4's UnityEngine.Rect: an axis-aligned 2D rectangle (x, y, width, height).
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float fX, float fY, float fWidth, float fHeight)
		{
			x = fX;
			y = fY;
			width = fWidth;
			height = fHeight;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}

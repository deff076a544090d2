// Stand-in for Unity 4's UnityEngine.Bounds: an axis-aligned box given by center and extents.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_vecCenter;
		private Vector3 m_vecExtents;

		public Bounds(Vector3 vecCenter, Vector3 vecSize)
		{
			m_vecCenter = vecCenter;
			m_vecExtents = vecSize * 0.5f;
		}

		public Vector3 center { get { return m_vecCenter; } set { m_vecCenter = value; } }
		public Vector3 extents { get { return m_vecExtents; } set { m_vecExtents = value; } }
		public Vector3 size { get { return m_vecExtents * 2f; } set { m_vecExtents = value * 0.5f; } }
		public Vector3 min { get { return m_vecCenter - m_vecExtents; } }
		public Vector3 max { get { return m_vecCenter + m_vecExtents; } }

		public bool Intersects(Bounds poOther)
		{
			Vector3 vecMin = min;
			Vector3 vecMax = max;
			Vector3 vecOtherMin = poOther.min;
			Vector3 vecOtherMax = poOther.max;
			return vecMin.x <= vecOtherMax.x && vecMax.x >= vecOtherMin.x && vecMin.y <= vecOtherMax.y && vecMax.y >= vecOtherMin.y && vecMin.z <= vecOtherMax.z && vecMax.z >= vecOtherMin.z;
		}

		public override string ToString()
		{
			return string.Format("Center: {0}, Extents: {1}", m_vecCenter, m_vecExtents);
		}
	}
}

// Stand-in for Unity 4's UnityEngine.Ray: an origin and a normalized direction.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_vecOrigin;
		private Vector3 m_vecDirection;

		public Ray(Vector3 vecOrigin, Vector3 vecDirection)
		{
			m_vecOrigin = vecOrigin;
			m_vecDirection = vecDirection.normalized;
		}

		public Vector3 origin { get { return m_vecOrigin; } set { m_vecOrigin = value; } }
		public Vector3 direction { get { return m_vecDirection; } set { m_vecDirection = value.normalized; } }

		public override string ToString()
		{
			return string.Format("Origin: {0}, Dir: {1}", m_vecOrigin, m_vecDirection);
		}
	}
}

using UnityEngine;

/// <summary>
/// Spudzy, Clovis's companion. A super Clovis's Spudzy is linked to its Clovis and to the other Spudzy of the pair
/// (m_Clovis, m_OtherSpudzy), so that BatsRecycleNewObjects can recycle them together.
/// </summary>
public class Spudzy : MonoBehaviour
{
	public Clovis m_Clovis;
	public Spudzy m_OtherSpudzy;

	public bool bIsSuperClovisSpudzy()
	{
		return m_Clovis;
	}

	public Clovis poGetClovis()
	{
		return m_Clovis;
	}

	public Spudzy poGetOtherSpudzy()
	{
		return m_OtherSpudzy;
	}

	public Transform poGetTransform()
	{
		return transform;
	}
}

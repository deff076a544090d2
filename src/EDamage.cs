/// <summary>
/// The kind of a hit (SDamageInfo.m_eType). The first value is the plain hit, which a hit that sets no type carries.
/// </summary>
public enum EDamage
{
	Normal,
	Trip
}

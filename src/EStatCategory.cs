/// <summary>
/// The category of a Stat (Stat.m_Category), the stem of its "StatCategory" localisation key.
/// </summary>
public enum EStatCategory
{
	Running,
	Store,
	Obstacles,
	Creatures,
	Missions
}

/// <summary>
/// The tracked statistics. The value indexes PersistentData.m_StatsBest/m_StatsTotal (60 slots), and the name is the
/// Flurry event name and the stem of the "Stat" localisation key. No code depends on the order.
/// </summary>
public enum EStat
{
	DistanceTravelled,
	FrancsSpent,
	LeGourdeATroisSmashed,
	LeWurstKilled,
	MissionCompleted,
	PurchasedCharm,
	PurchasedCurse,
	Score,
	TreeCut
}

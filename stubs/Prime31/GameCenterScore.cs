// Stand-in for Prime31's iOS GameCenterScore: one Game Center leaderboard entry (plain data).
using System;

public class GameCenterScore
{
	public string category;
	public long value;
	public DateTime date;
	public string formattedValue;
	public string playerId;
	public int rank;
}

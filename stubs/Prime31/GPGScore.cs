// Stand-in for Prime31's GPGScore: one Play Game Services leaderboard entry (plain data).
public class GPGScore
{
	public long value;
	public string formattedScore;
	public string displayName;
	public string playerId;
	public int rank;
}

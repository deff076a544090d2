// Stand-in for Prime31's Amazon GameCircle plugin: GameCircle.setPopUpLocation and the leaderboard data types (plain data).
using System.Collections.Generic;

public enum GameCirclePopupLocation
{
	BottomRight
}

public class GameCircle
{
	// There are no pop-ups here, so the location is not kept.
	public static void setPopUpLocation(GameCirclePopupLocation location)
	{
	}
}

public class GameCircleLeaderboard
{
	public string id;
	public List<GameCircleScore> scores = new List<GameCircleScore>();
}

public class GameCircleScore
{
	public long scoreValue;
	public string scoreString;
	public string playerAlias;
	public int rank;
}

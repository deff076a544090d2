// Stand-in for Prime31's GPGPlayerInfo: the signed-in Play Game Services player (empty while nobody is signed in).
public class GPGPlayerInfo
{
	public string playerId;
}

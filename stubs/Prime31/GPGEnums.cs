// Stand-in for Prime31's Play Game Services enums GPGToastPlacement and GPGLeaderboardTimeScope (the values src/ names).
public enum GPGToastPlacement
{
	TOP
}

public enum GPGLeaderboardTimeScope
{
	AllTime
}

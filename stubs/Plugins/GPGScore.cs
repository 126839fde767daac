// Stand-in for the Prime31 Google Play Game Services plug-in: GPGScore, one row of a loaded leaderboard.
public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public string avatarUrl;
	public long value;
}

/*
 * The ids of one leaderboard on each game service, read from Keys (GameServices/Leaderboards) by
 * PluginInterface.GameServices.LoadLeaderboards.
 */

public class AVLeaderboardID
{
	public string Name;
	public string AndroidID;
	public string iOSID;
	public string AmazonID;
}

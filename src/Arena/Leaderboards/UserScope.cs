using System;

namespace Arena.Leaderboards
{
	/// <summary>
	/// Values stay below 10: LeaderboardsController adds them to the type times 10.
	/// </summary>
	public enum UserScope
	{
		Global,
		Friends
	}
}

// //////////////////////////////////////////////////////////////////////////////
// ////               Constants used by GooglePlayGames
// //////////////////////////////////////////////////////////////////////////////
public enum GPGLeaderboardTimeScope  {
    /// <summary>
    /// Values skip zero, so default(GPGLeaderboardTimeScope), which is 0, matches no named member.
    /// </summary>
    Unknown = -1,
    Today = 1,
    ThisWeek = 2,
    AllTime = 3,
}

public enum GPGToastPlacement  {
    Top = 0,
    Bottom = 1,
    Center = 2,
}

public enum TTSQueueMode
{
	/// <summary>
	/// Flush is 0, so an uninitialized TTSQueueMode reads as Flush.
	/// </summary>
	Flush = 0,
	Add = 1
}

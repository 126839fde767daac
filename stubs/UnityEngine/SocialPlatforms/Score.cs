// Stand-in for the Unity engine (UnityEngine.SocialPlatforms.Impl): Score, one score on a leaderboard.
using System;
using System.Globalization;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Score : IScore
	{
		public Score()
		{
			leaderboardID = string.Empty;
			userID = string.Empty;
		}

		public Score(string leaderboardID, long value, string userID, DateTime date, int rank)
		{
			this.leaderboardID = leaderboardID;
			this.value = value;
			this.userID = userID;
			this.date = date;
			this.rank = rank;
		}

		/// <summary>Reports this value to the active platform's board leaderboardID.</summary>
		public void ReportScore(Action<bool> callback)
		{
			Social.ReportScore(value, leaderboardID, callback);
		}

		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get; set; }
		public string userID { get; set; }
		public int rank { get; set; }

		public string formattedValue
		{
			get { return value.ToString(CultureInfo.InvariantCulture); }
		}
	}
}

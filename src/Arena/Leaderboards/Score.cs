using System;

namespace Arena.Leaderboards
{
	/// <summary>
	/// A score class. This class holds all data about a certain score in a leaderboard.
	/// This also includes data about the person that has this score.
	/// </summary>
	[Serializable]
	public class Score : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The leaderboard I.
		/// </summary>
		private String leaderboardID;

		/// <summary>
		/// The score.
		/// </summary>
		private int score;
		
		public Score(String leaderboardID, int score)
		{
			this.leaderboardID = leaderboardID;
			this.score = score;
		}

		/// <summary>
		/// Called by the serializer; the keys must match those written in GetObjectData.
		/// </summary>
		public Score (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			leaderboardID = info.GetString("LeaderboardId");
			score = info.GetInt32("Score");
		}

		public String LeaderboardID
		{
			get{ return this.leaderboardID; }
		}
		
		public int NumaricScore
		{
			get{ return this.score; }
		}

		/// <summary>
		/// Key names are the stored format; renaming one makes saved data unreadable.
		/// </summary>
		public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("LeaderboardId",leaderboardID);
			info.AddValue("Score",score);
		}
	}
}

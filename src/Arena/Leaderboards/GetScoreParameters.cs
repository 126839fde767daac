using System;

namespace Arena.Leaderboards
{
	/// <summary>
	/// A class containing the parameters that need to be taken into account when trying to 
	/// query a certain order.
	/// </summary>
	[Serializable]
	public class GetScoreParameters
	{
		/// <summary>
		/// The type of the leaderboard.
		/// </summary>
		[UnityEngine.HideInInspector]
		public LeaderboardType leaderboardType;


		/// <summary>
		/// The id of the leaderboard.
		/// </summary>
		[UnityEngine.HideInInspector]
		public String leaderboardId;
		
		/// <summary>
		/// What the maximum search results should be of the query after the scores are retrieved.
		/// </summary>
		public int maxSearchResults;
		
		/// <summary>
		/// How many results of extra data there should maximum be.
		/// </summary>
		public int maxExtraDataResults;
		
		/// <summary>
		/// If the extra data should be loaded.
		/// </summary>
		public bool bLoadExtraData;
		
		/// <summary>
		/// The time scope that will be search from.
		/// </summary>
		public TimeScope timeScope;
		
		/// <summary>
		/// The user scope.  
		/// </summary>
		public UserScope userScope;
		
		/// <summary>
		/// Defaults are applied first so the type and id given here are never overwritten by them.
		/// </summary>
		public GetScoreParameters(LeaderboardType leaderboardType, string leaderboardId)
		{
			this.SetupDefaults();
			this.leaderboardType = leaderboardType;
			this.leaderboardId = leaderboardId;
		}
		
		private void SetupDefaults()
		{
			// Reads the scene Leaderboard, so PellaLix.Instance must exist before any parameters
			// are built.
			GetScoreParameters defaultParams = PellaLix.Instance.Leaderboard.defaultGetScoreParameters;
			if(defaultParams != null)
			{	
				this.maxSearchResults = defaultParams.maxSearchResults;
				this.timeScope = defaultParams.timeScope;
				this.userScope = defaultParams.userScope;
				this.maxExtraDataResults = defaultParams.maxExtraDataResults;
				this.bLoadExtraData = defaultParams.bLoadExtraData;
			}
		}
		
		/// <summary>
		/// Gets the hash of this get score param. This is used when organizing requests.
		/// </summary>
		/// <returns>
		/// The hash.
		/// </returns>
		public String GetHash()
		{
			// Fields are joined with no separator, so two different settings can give the same
			// text, for example maxSearchResults 1 with id "0" and 10 with an empty id both start
			// "hash1".
			return "hash"+this.maxSearchResults+this.leaderboardType.ToString()+this.leaderboardId+this.timeScope.ToString()+this.userScope.ToString()+
				this.maxExtraDataResults+this.bLoadExtraData;
		}
		
	}
}

using System;

namespace Arena.Leaderboards
{
	/// <summary>
	/// A score batch is a collection of scores with the same hash.
	/// The hash matches the Get Score Parameter data.
	/// </summary>
	[Serializable]
	public class ScoreBatch : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// List of the scores.
		/// </summary>
		private ScoreHolder[] scoreHolders;

		/// <summary>
		/// The date this score was retrieved for requesting the same leaderboard again later on. (after the refresh time they should be refreshed)
		/// </summary>
		private DateTime requestDate;
		
		/// <summary>
		/// The request hash. This is the key to when a request should be batched.
		/// </summary>
		private string requestHash;

		/// <summary>
		/// Until ScoreHolders is set, requestDate stays default and ShouldUseBatch returns false,
		/// so the batch is fetched.
		/// </summary>
		public ScoreBatch(string hash)
		{
			requestHash = hash;
		}

		public ScoreBatch (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			scoreHolders = info.GetValue("ScoreHolders", typeof (ScoreHolder[])) as ScoreHolder[];
			requestDate = info.GetDateTime("RequestDate");
			requestHash = info.GetString("RequestHash");
		}
		
		/// <summary>
		/// Determines whether this request has the given hash.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance has the same request hash as the specified one; otherwise, <c>false</c>.
		/// </returns>
		public bool isSameRequestHash(string other)
		{
			// Throws if other is null.
			return other.Equals(requestHash);
		}

		public bool ShouldUseBatch()
		{
			// A batch that was never filled is never served from cache.
			if(requestDate == default(DateTime))
			{
				return false;
			}
			
			// Fresh while younger than PellaLix.RefreshTime minutes; DateTime.Now is local time,
			// so clock changes affect the age.
			return (DateTime.Now - requestDate).TotalMinutes < PellaLix.RefreshTime ;
		}
		
		public ScoreHolder[] ScoreHolders
		{
			get{ return this.scoreHolders; }
			// Setting the scores also stamps the time, which is what makes the batch count as
			// cached.
			set{ this.scoreHolders = value; 
				this.requestDate = DateTime.Now;
			}
		}
		
		public String RequestHash
		{
			get{ return this.requestHash; }
		}

		public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("ScoreHolders",scoreHolders);
			info.AddValue("RequestDate",requestDate);
			info.AddValue("RequestHash",requestHash);
		}
	}
}

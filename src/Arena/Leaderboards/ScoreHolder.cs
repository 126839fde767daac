using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Arena.Leaderboards
{
	/// <summary>
	/// A class that hold data about a certain player. 
	/// This data includes the userId,username,usericonurl,usericon,leaderboardid and score.
	/// </summary>
	[Serializable]
	public class ScoreHolder : System.Runtime.Serialization.ISerializable, IComparable
	{
		/// <summary>
		/// The name of the user.
		/// </summary>
		private String userName;
		
		/// <summary>
		/// The id of the user.
		/// </summary>
		private String userID;
		
		/// <summary>
		/// The icon of the user. This can be changed during runtime.
		/// </summary>
		private Texture2D userIcon;
		
		/// <summary>
		/// The url of the icon used to reference later on if the icon is checked for update.
		/// </summary>
		private String userIconUrl;
		
		/// <summary>
		/// The score of the user.
		/// </summary>
		private Score score;
		
		/// <summary>
		/// Whether this user is facebook-friend or not.
		/// </summary>
		private bool isFriend;
		
		/// <summary>
		/// Whether this instance is the userid that is logged in.
		/// </summary>
		private bool isUser;

		/// <summary>
		/// The extra data. Think of Costume, or number of gold or kills.
		/// </summary>
		private Dictionary<string,object> extraData;
		
		/// <summary>
		/// The default icon used if the given icon fails to load.
		/// </summary>
		private static Texture2D DefaultIcon = Resources.Load("scoreholder_default_icon") as Texture2D;
		
		public ScoreHolder(String userID, String userName, String userIconUrl, String leaderboardID, int score, bool isFriend)
		{
			this.userID = userID;
			this.userName = userName;
			this.score = new Score(leaderboardID,score);
			this.isFriend = isFriend;
			this.userIconUrl = userIconUrl;
			// Starts on the default icon until LoadUserIconFromUrl replaces it.
			this.userIcon = DefaultIcon;
		}

		public ScoreHolder(String userID, String userName, Texture2D userIcon, String leaderboardID, int score, bool isFriend)
		{
			this.userID = userID;
			this.userName = userName;
			this.userIcon = userIcon;
			this.score = new Score(leaderboardID,score);
			this.isFriend = isFriend;
		}

		/// <summary>
		/// The null is cast to pick the url overload, so the icon starts on the default.
		/// </summary>
		public ScoreHolder(String userID, String leaderboardID, int score, bool isFriend) : this(userID,String.Empty, (String)null, leaderboardID,score,isFriend)
		{
		}
		
		/// <summary>
		/// The icon texture is not serialized; after loading it is null until LoadUserIconFromUrl
		/// runs.
		/// </summary>
		public ScoreHolder (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			userName = info.GetString("UserName");
			userID = info.GetString("UserId");
			userIconUrl = info.GetString("UserIconUrl");
			score = info.GetValue("Score",typeof(Score)) as Score;
			isUser = info.GetBoolean("IsUser");
			isFriend = info.GetBoolean("IsFriend");
			extraData = info.GetValue("ExtraData", typeof (Dictionary<string,object>)) as Dictionary<string,object>;
		}

		public void AddExtraData(string key, object value)
		{
			if (this.extraData == null)
			{
				this.extraData = new Dictionary<string, object>();
			}
			
			if (this.extraData.ContainsKey(key))
			{
				this.extraData[key] = value;
			}
			else
			{
				this.extraData.Add(key, value);
			}
		}

		public String UserID
		{
			get{ return this.userID; }
		}
		
		public String UserName
		{
			get{ return this.userName; }
			set{ this.userName = value; }
		}
		
		public Texture2D UserIcon
		{
			get{ return this.userIcon; }
		}
		
		public Score Score
		{
			get{ return this.score; }
		}
		
		public bool isUserFriend()
		{
			return this.isFriend;
		}
		
		public bool IsUser
		{
			get{ return this.isUser; }
			set{ this.isUser = value; }
		}

		public Dictionary<string,object> ExtraData
		{
            get
            {
                if (this.extraData == null)
                {
                    this.extraData = new Dictionary<string, object>();
                }
                return this.extraData;
            }
		}
		
		/// <summary>
		/// Sorting with this puts better scores first under the current leaderboardScoreOrder; a
		/// non-ScoreHolder compares as -1.
		/// </summary>
		public int CompareTo(object obj) {
			ScoreHolder other = obj as ScoreHolder;
			if(other == null)
			{
				return -1;
			}
			
			if(other.Score.NumaricScore == this.score.NumaricScore)
			{
				return 0;
			}
			else if(Leaderboard.ShouldReplaceScore(other.Score.NumaricScore,this.score.NumaricScore))
			{
				return -1;
			}
			else
			{
				//1 => No swapping necessary
				return 1;
			}
		}
		
		public IEnumerator LoadUserIconFromUrl()
		{
			yield return LoadUserIconFromUrl(this.userIconUrl);
		}
		
		public IEnumerator LoadUserIconFromUrl(String userIconUrl)
		{
			this.userIconUrl = userIconUrl;
			
			//if the icon is null there has been no previous attempt.
			if(this.userIcon == null)
			{
				this.userIcon = DefaultIcon;
			}
			else if(this.userIcon != DefaultIcon)
			{
				// This yield only pauses one frame; loading from the url still goes ahead.
				yield return null;
			}
			
			if(!String.IsNullOrEmpty(userIconUrl))
			{
				yield return PellaLix.Instance.StartCoroutine(LoadImageFromUrl(userIconUrl));
			}
		}
		
		private IEnumerator LoadImageFromUrl(string url)
		{
			WWW download = new WWW(url);
			yield return download;
			// A failed download leaves the current icon, usually the default, in place. The
			// texture is read once, since each read makes a new one.
			if(String.IsNullOrEmpty(download.error))
			{
				this.userIcon = download.texture;
			}
			download.Dispose();
		}

		public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("UserName",userName);
			info.AddValue("UserId",userID);
			info.AddValue("UserIconUrl",userIconUrl);
			info.AddValue("Score",score);
			info.AddValue("IsUser",isUser);
			info.AddValue("IsFriend",isFriend);
			// extraData may be null here and reads back as null.
			info.AddValue("ExtraData", extraData);
		}
	}
}

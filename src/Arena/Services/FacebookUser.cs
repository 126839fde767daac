/*
 * Holds a Facebook user's id, name, friend list and profile picture, filled either from explicit
 * values or from a dictionary whose "id", "name" and "picture" entries are read. A "picture" entry
 * resets the icon to a bundled default. For a non-empty, non-silhouette URL it also starts a
 * coroutine on the PellaLix instance, which swaps in the downloaded texture and records its URL
 * once the request finishes without error. Friends are kept unique by ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Arena.Services {
	public class FacebookUser
	{
		private string id;
		private string name;
		private Texture2D icon;
		private string iconUrl;
		/// <summary>
		/// Created by every constructor, since the other two chain to the parameterless one, so
		/// Friends is never null.
		/// </summary>
		private List<FacebookUser> friends;	
		
		
		public FacebookUser( ) {
			friends = new List<FacebookUser>();	
		}
		
		public FacebookUser(string id, string name ) : this () {
			this.id = id;
			this.name = name;
		}
		
		public FacebookUser(Dictionary<string, object> data) : this() {
			ReadOutUserInfo(data);
		}
		
		/// <summary>
		/// Keys other than id, name and picture are ignored, and id and name values are cast
		/// directly, so a non-string value throws InvalidCastException.
		/// </summary>
		public void ReadOutUserInfo(Dictionary<string, object> data) {
			foreach(KeyValuePair<string, object> pair in data)
			{
                if(pair.Key.Equals("id")) {
                    this.id = (string) pair.Value;
                }  else if(pair.Key.Equals("name")) {
                   this.name = (string) pair.Value; 
                } else if( pair.Key.Equals("picture")) {
                    SetIconWithURL ( pair.Value as Dictionary<string,object>);
                }
			}
		}
		
		public string ID {
			get { return id; }
		}
		
		public string Name {
			get { return name; }
		}
		
		public List<FacebookUser> Friends {
			get { return friends; }
		}
		
		/// <summary>
		/// Linear scan by ID: a user whose ID matches an existing friend is not added, so the first
		/// instance stored for that ID stays.
		/// </summary>
		public void AddFriend(FacebookUser user) {
			foreach(FacebookUser friend in friends) {
				if(friend.ID == user.ID)
					return;
			}
			friends.Add(user);
		}
		
		/// <summary>
		/// Loaded once, when the class is first used, and shared by all users as the placeholder
		/// icon.
		/// </summary>
		private static Texture2D DefaultIcon = Resources.Load("facebook_default_icon") as Texture2D;
		
		public Texture2D Icon {
			get { return icon; }
			set { icon = value; }
		}

		public string IconUrl {
			get { return iconUrl; }
			set { iconUrl = value; }
		}
		
		public void SetIconWithURL( Dictionary<string,object> facebookPictureObject) {

			// The placeholder is set first, so no earlier picture remains while the download runs
			// or if it fails.
			icon  = DefaultIcon;
			iconUrl = null;			
			
			Dictionary<string,object> data = facebookPictureObject["data"] as Dictionary<string, object>;
			string url = (string) data["url"];
			// A null or non-boolean flag counts as false, so only an explicit true skips the
			// download.
			bool isSilhouette = (data["is_silhouette"] as bool?) ?? false;
            if ((url != null) && (url != "") && !isSilhouette)
            {				
			    PellaLix.Instance.StartCoroutine( LoadImageFromUrl( url ));
			}
		}
		
		IEnumerator LoadImageFromUrl(string url) {
			
			WWW download = new WWW( url );
			yield return download;

			// Icon and IconUrl change only once the download has completed without an error.
			if (String.IsNullOrEmpty(download.error)) {
				this.icon = download.texture;
				this.iconUrl = url;
			}
		}
	}
}

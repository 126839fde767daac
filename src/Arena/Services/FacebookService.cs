/*
 * Wraps Facebook login, permission requests, dialogs and Graph API queries for the current user.
 * Login and reauthorization report through FacebookManager events wired in the constructor. A
 * successful session open fetches the user's profile, and the one stored succesCallback is
 * answered from that profile callback or from the reauthorization events. The user, its cached
 * friends and the last requested read and write permission sets live in fields shared by these
 * paths, so a second authentication call before the first resolves replaces its callback. Friends
 * lists and page-like checks also store a callback and answer it from a Graph response.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Arena.Services
{
    public class FacebookService : IService
    {
        /// <summary>
        /// Created from the first profile response and refreshed on later ones. It is null until
        /// then and again after Invalidate.
        /// </summary>
        private FacebookUser user;
        private System.Action<bool, string> succesCallback;
        private System.Action<bool, string> didLikePageCallback;
        private System.Action<bool,System.Collections.Generic.List<FacebookUser>> friendsCallback;

        /// <summary>
        /// Last requested permission sets. isAuthenticatedWithPermissions compares against them,
        /// and they are cleared on failure or logout.
        /// </summary>
        private string[] writePermissions;
        private string[] readPermissions;

        /// <summary>
        /// Event handlers are attached here, so the service must exist before any login for its
        /// results to arrive.
        /// </summary>
        public FacebookService()
        {
            FacebookCombo.init();

            FacebookManager.sessionOpenedEvent += FacebookLoginSucces;
            FacebookManager.loginFailedEvent += FacebookEventFailed;
            FacebookManager.reauthorizationSucceededEvent += FacebookEventSucces;
            FacebookManager.reauthorizationFailedEvent += FacebookEventFailed;
        }

        /// <summary>
        /// Nothing reports back whether the dialog was posted or cancelled.
        /// </summary>
        public void PostMessageOnWall(string dialogTitle, string websiteDescription, string imageUrl, string websiteUrl)
        {
            Dictionary<string, string> feedParams = new Dictionary<string, string>();
            feedParams.Add("name", dialogTitle);
            feedParams.Add("link", websiteUrl);
            feedParams.Add("picture", imageUrl);
            feedParams.Add("description", websiteDescription);
            feedParams.Add("display", "touch");

            FacebookCombo.showDialog("feed", feedParams);
        }
        public void SendRequestToFriends(string dialogTitle, string message)
        {
            Dictionary<string, string> feedParams = new Dictionary<string, string>();
            feedParams.Add("title", dialogTitle);
            feedParams.Add("message", message);
            FacebookCombo.showDialog("apprequests", feedParams);
        }

        public bool IsService(Arena.Services.Service service)
        {
            switch (service)
            {
                case Service.Facebook:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Once read permissions have been requested, every later Authenticate repeats that request
        /// with the same set. Otherwise an existing session answers at once with a null message,
        /// and a new login answers later through the profile fetch or the failure event.
        /// </summary>
        public void Authenticate(System.Action<bool, string> callback)
        {
            if (readPermissions != null)
                AuthenticateReadPermissions(callback, readPermissions);
            else
            {
                succesCallback = callback;
                if (!isAuthenticated())
                    FacebookCombo.login();
                else
                    callback(true, null);
            }
        }

        public void Invalidate()
        {
            FacebookCombo.logout();
            user = null;
            readPermissions = null;
            writePermissions = null;
        }
        /// <summary>
        /// Reauthorizes only when a session exists and the saved read set already matches the
        /// requested one; otherwise it logs in with the requested permissions. The requested set is
        /// saved before any result arrives.
        /// </summary>
        public void AuthenticateReadPermissions(System.Action<bool, string> callback, string[] permissions)
        {
            succesCallback = callback;
            if (isAuthenticated() && isAuthenticatedWithPermissions(readPermissions, permissions))
            {
                FacebookCombo.reauthorizeWithReadPermissions(permissions);
            }
            else
                FacebookCombo.loginWithReadPermissions(permissions);

            readPermissions = permissions;
        }
        /// <summary>
        /// Requires a session. When the requested write set matches the saved one, the callback
        /// answers at once. Otherwise a publish reauthorization with the friends audience runs and
        /// answers through the reauthorization events.
        /// </summary>
        public void AutheriseWritePermissions(System.Action<bool, string> callback, string[] permissions)
        {
            if (!isAuthenticated())
            {
                callback(false, "Login before Write premissions can be used");
                return;
            }

            if (!isAuthenticatedWithPermissions(writePermissions, permissions))
            {
                succesCallback = callback;
                FacebookCombo.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Friends);
                writePermissions = permissions;
            }
            else
                callback(true, "Permissions where already granted");

        }

        public bool isAuthenticated()
        {
            return FacebookCombo.isSessionValid();
        }
        /// <summary>
        /// Matches the two arrays as sets of equal length. Saved {a,b} against requested {b,a} is
        /// true, and against {a} it is false because the lengths differ. Each requested entry only
        /// has to appear somewhere in saved, so requested {a,a} against saved {a,b} is also true. A
        /// null saved set is always false.
        /// </summary>
        public bool isAuthenticatedWithPermissions(string[] savedPermissions, string[] permissions)
        {
            if (savedPermissions == null || savedPermissions.Length != permissions.Length)
                return false;

            for (int i = 0; i < permissions.Length; i++)
            {
                bool hasPermission = false;
                for (int j = 0; j < savedPermissions.Length; j++)
                {
                    if (permissions[i].Equals(savedPermissions[j]))
                    {
                        hasPermission = true;
                        break;
                    }
                }
                if (!hasPermission)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns without calling back when no user is loaded. Friends are fetched only while the
        /// user's list is empty and are otherwise served from that cache.
        /// </summary>
        public void RequestFriendsList(System.Action<bool, List<FacebookUser>> callback)
        {
            if (user == null)
                return;

            if (user.Friends.Count == 0)
            {
                friendsCallback = callback;
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("fields", "id,name,picture");
                Facebook.instance.graphRequest("me/friends", Prime31.HTTPVerb.GET, args, UserFriendsCallback);
            }
            else
                callback(true, user.Friends);

        }
        /// <summary>
        /// Only one check may run at a time, and a second call while one is pending is refused
        /// through its own callback. The page counts as liked when the likes edge for that page ID
        /// returns a non-empty data list.
        /// </summary>
        public void RequestWasPageLiked(long pageId, System.Action<bool, string> callback)
        {

            if (!isAuthenticated())
            {
                callback(false, "Not signed in");
                return;
            }

            if (didLikePageCallback != null )
            {
                callback(false, "Other request pending");
                return;
            }
            didLikePageCallback = callback;

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("fields", "id");
            Facebook.instance.graphRequest("me/likes/" + pageId, Prime31.HTTPVerb.GET, args, HandleWasPageLikedEvent);
        }

        // event callbacks
        public void FacebookLoginSucces()
        {


            // A session open is not reported as success directly; the profile is fetched first and
            // UserInfoCallback answers the stored callback.
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("fields", "id,name,picture");
            Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET, args, UserInfoCallback);
        }
        /// <summary>
        /// Answers and clears the pending authentication callback after a successful
        /// reauthorization.
        /// </summary>
        public void FacebookEventSucces()
        {

            succesCallback(true, "Succes");
            succesCallback = null;
        }
        /// <summary>
        /// Any login or reauthorization failure clears both saved permission sets, so the next
        /// request is treated as new.
        /// </summary>
        public void FacebookEventFailed(string error)
        {
            succesCallback(false, error);
            succesCallback = null;
            readPermissions = null;
            writePermissions = null;
        }

        /// <summary>
        /// Creates the user on the first profile response and updates it afterwards. Data that is
        /// null or not a dictionary reports failure with the Graph message.
        /// </summary>
        private void UserInfoCallback(string message, object data)
        {

            if (data != null)
            {
                Dictionary<string, object> info = data as Dictionary<string, object>;
                if (info != null)
                {
                    if (user == null)
                        user = new FacebookUser(info);
                    else
                        user.ReadOutUserInfo(info);

                    if (succesCallback != null)
                        succesCallback(true, "Succes");
                }
                else if (succesCallback != null)
                    succesCallback(false, message);
            }
            else if (succesCallback != null)
                succesCallback(false, message);
        }
        /// <summary>
        /// Only the data entry is read, and its friends are appended to the cached user. Data that is
        /// not a dictionary, or a user signed out meanwhile, reports a failure.
        /// </summary>
        private void UserFriendsCallback(string message, object data)
        {
            Debug.Log("Friends Callback " + message);
            if (data is Dictionary<string, object> && user != null)
            {
                Dictionary<string, object> result = data as Dictionary<string, object>;


                foreach (KeyValuePair<string, object> pair in result)
                {

                    if (pair.Key.Equals("data"))
                    {
                        List<object> friends = pair.Value as List<object>;
                        for (int i = 0; i < friends.Count; i++)
                        {
                            FacebookUser friend = new FacebookUser(friends[i] as Dictionary<string, object>);
                            user.AddFriend(friend);
                        }
                    }
                }


                // The callback receives the user's cached list, not only the entries parsed from
                // this response.
                friendsCallback(true, user.Friends);
            }
            else
                friendsCallback(false, null);
        }
        /// <summary>
        /// Null data reports the Graph message, and a dictionary without a non-empty data list
        /// reports that no like was found. Each branch clears the pending callback so a new check
        /// can start.
        /// </summary>
        private void HandleWasPageLikedEvent(string message, object data)
        {

            if (data != null)
            {
                Dictionary<string, object> result = data as Dictionary<string, object>;
                if (result != null)
                {
                    foreach (KeyValuePair<string,object> pair in result)
                    {
                        if (pair.Key.Equals("data"))
                        {
                            List<object> likes = pair.Value as List<object>;
                            if (likes != null && likes.Count > 0)
                            { // likes contains something, so it liked the page
                                didLikePageCallback(true, null);
                                didLikePageCallback = null;
                                return;
                            }
                        }
                    }

               }
                didLikePageCallback(false, "No Like Found!");
                didLikePageCallback = null;
            }
            else
            {
               didLikePageCallback(false,message);
               didLikePageCallback = null;
            }
        }


        /// <summary>
        /// Issues one Graph request per listed user ID, so the callback fires once per user with
        /// success, the ID and the picture URL. A response with null data passes the Graph message
        /// in place of the ID.
        /// </summary>
        public void LoadUserProfilePicture(List<string> users, System.Action<bool, string, string> callback)
        {
            if(isAuthenticated())
            {
                for (int i = 0; i < users.Count; i++)
                {
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args.Add("fields", "id,picture");
                    Facebook.instance.graphRequest(users[i], Prime31.HTTPVerb.GET, args, (  message,  data) =>
                        {
                            if(data != null)
                            {
                                
                                Dictionary<string,object> profile = data as Dictionary<string, object>;
                                // The URL sits nested under picture and then data in the response.
                                Dictionary<string, object> picture = profile["picture"] as Dictionary<string, object>;
                                Dictionary<string, object> properties = picture["data"] as Dictionary<string, object>;
                                
                                callback(true, profile["id"] as string, properties["url"] as string);
                            }
                            else
                            {
                                callback(false, message, null);
                            }
                        });
                }
            }else
            {
                callback(false,"The user needs to be logged in to load profile pictures of other users.",null);
            }
        }

        public FacebookUser CurrentUser
        {
            get
            {
                return user;
            }
        }
        public Arena.Services.Service ServiceType()
        {
            return Service.Facebook;
        }
        /// <summary>
        /// Read from the Facebook session on every access rather than cached.
        /// </summary>
        public string AuthToken
        {
            get
            {
                return FacebookCombo.getAccessToken();
            }
        }
    }

}

// Stand-in for the PlayerIO client SDK (PlayerIOClient): PlayerIO, the entry point that connects clients.
using UnityEngine;

namespace PlayerIOClient
{
	/// <summary>
	/// Results are delivered synchronously, inside the call that asks for them.
	/// A connection fails while Application.internetReachability is NotReachable.
	/// </summary>
	public static class PlayerIO
	{
		private static QuickConnect quickConnect = new QuickConnect();

		public static QuickConnect QuickConnect
		{
			get { return quickConnect; }
		}

		public static void UnityInit(MonoBehaviour behaviour)
		{
			// Callbacks are synchronous here, so no behaviour is needed to deliver them.
		}

		public static void Connect(string gameId, string connectionId, string userId, string auth, string partnerId, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			string problem = ConnectProblem(gameId);
			if (problem == null && string.IsNullOrEmpty(userId))
				problem = "A user id is required";
			if (problem == null && string.IsNullOrEmpty(connectionId))
				problem = "A connection id is required";

			if (problem != null)
			{
				Fail(errorCallback, problem);
				return;
			}
			Debug.Log("PlayerIO: connected " + userId + " to " + gameId + " (" + connectionId + ")");
			if (successCallback != null)
				successCallback(new Client(userId));
		}

		internal static string ConnectProblem(string gameId)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
				return "Unable to connect to PlayerIO: no network connection";
			if (string.IsNullOrEmpty(gameId))
				return "A game id is required";
			return null;
		}

		internal static void Fail(Callback<PlayerIOError> errorCallback, string message)
		{
			Debug.Log("PlayerIO error: " + message);
			if (errorCallback != null)
				errorCallback(new PlayerIOError(message));
		}
	}
}

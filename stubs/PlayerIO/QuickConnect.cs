// Stand-in for the PlayerIO client SDK (PlayerIOClient): QuickConnect, connecting with a Facebook access token.
namespace PlayerIOClient
{
	public class QuickConnect
	{
		/// <summary>
		/// The token must be the one of the open session of the Facebook stand-in (FacebookCombo);
		/// the client's user id is "fb" followed by that Facebook user's id.
		/// </summary>
		public void FacebookOAuthConnect(string gameId, string accessToken, string partnerId, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			string problem = PlayerIO.ConnectProblem(gameId);
			string facebookId = null;
			if (problem == null)
			{
				facebookId = FacebookCombo.UserIdForAccessToken(accessToken);
				if (facebookId == null)
					problem = "Invalid Facebook access token";
			}
			if (problem != null)
			{
				PlayerIO.Fail(errorCallback, problem);
				return;
			}
			if (successCallback != null)
				successCallback(new Client("fb" + facebookId));
		}
	}
}

// Stand-in for the PlayerIO client SDK (PlayerIOClient): Client, a connected user with access to BigDB.
namespace PlayerIOClient
{
	public class Client
	{
		private string connectUserId;
		private BigDB bigDB;

		public Client(string connectUserId)
		{
			this.connectUserId = connectUserId;
			bigDB = new BigDB();
		}

		public BigDB BigDB
		{
			get { return bigDB; }
		}
	}
}

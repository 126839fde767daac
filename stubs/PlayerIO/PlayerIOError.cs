// Stand-in for the PlayerIO client SDK (PlayerIOClient): PlayerIOError, the error handed to error callbacks.
using System;

namespace PlayerIOClient
{
	public class PlayerIOError : Exception
	{
		public PlayerIOError(string message) : base(message)
		{
		}
	}
}

// Stand-in for the PlayerIO client SDK (PlayerIOClient): the Callback delegates used for results.
namespace PlayerIOClient
{
	public delegate void Callback();

	public delegate void Callback<T>(T value);
}

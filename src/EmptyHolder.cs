/// <summary>
/// Internal class with no fields and only an empty public constructor.
/// </summary>
internal class EmptyHolder
{
	public EmptyHolder()
	{
	}
}

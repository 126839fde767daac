// Stand-in for the Prime31 plug-ins' shared code: HTTPVerb, the method of a graph request.
namespace Prime31
{
	public enum HTTPVerb
	{
		GET
	}
}

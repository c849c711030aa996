// Stand-in for the Facebook SDK (Facebook.Unity.FacebookDelegate): gets the result of a call.
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}

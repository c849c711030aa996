// Stand-in for the Facebook SDK (Facebook.Unity.ILoginResult): the result of a log-in.
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
	}
}

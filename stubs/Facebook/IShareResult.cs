// Stand-in for the Facebook SDK (Facebook.Unity.IShareResult): the result of a share dialog.
namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
	}
}

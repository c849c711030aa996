// Stand-in for the Facebook SDK (Facebook.Unity.IResult): how a call ended.
namespace Facebook.Unity
{
	public interface IResult
	{
		// Null when the call went through.
		string Error { get; }

		bool Cancelled { get; }
	}
}

// Stand-in for the Facebook SDK (Facebook.Unity.InitDelegate): called when FB.Init is done.
namespace Facebook.Unity
{
	public delegate void InitDelegate();
}

// Replacement for DOTween (DG.Tweening): the game's files only import the namespace and call
// nothing from it, so it holds just the library's entry class, with no members.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}

namespace LandeLor.Core
{
	/// <summary>
	/// The common base of the top scenes and the local scenes; input delegates hold their scene as
	/// this.
	/// </summary>
	public abstract class MainSceneBase : UnityEngine.MonoBehaviour
	{
	}
}

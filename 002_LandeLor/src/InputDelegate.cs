using LandeLor.Core;

namespace LandeLor
{
	/// <summary>
	/// What a scene does when a panel reports a touch or the end of an animation; a panel calls it
	/// and goes ahead when it answers false.
	/// </summary>
	public class InputDelegate
	{
		public MainSceneBase ParentScene { get; private set; }

		public InputDelegate(MainSceneBase parent)
		{
			ParentScene = parent;
		}

		public virtual bool OffEdgeFunc(params object[] p)
		{
			return false;
		}

		public virtual bool OnEdgeFunc(params object[] p)
		{
			return false;
		}

		public virtual bool AnimeEndFunc(params object[] p)
		{
			return false;
		}

		/// <summary>A button is held down.</summary>
		public virtual bool HoldFunc(params object[] p)
		{
			return false;
		}
	}
}

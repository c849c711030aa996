using System;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>A button's (or the caption's back) action, run once its press has played.</summary>
	public class ActionDelegate : InputDelegate
	{
		private readonly Action m_action;

		public ActionDelegate(MainSceneBase parent, Action action) : base(parent)
		{
			m_action = action;
		}

		public override bool AnimeEndFunc(params object[] param)
		{
			m_action();
			return false;
		}
	}
}

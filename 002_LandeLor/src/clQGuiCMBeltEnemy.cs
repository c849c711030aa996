using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The belt of an enemy's charge magic, sweeping the other way.
	/// </summary>
	public class clQGuiCMBeltEnemy : clQGuiCMBelt
	{
		public clQGuiCMBeltEnemy() : base( PostRenderManager.emGuiLayer.BACKGROUND ) { }

		protected override string PartName
		{
			get { return "cm_belt_enemy"; }
		}
	}
}

namespace LanbeTix.Gfx
{
	/// <summary>
	/// Draws the GUI layers after the scene; the engine stand-in draws nothing, so only the layers
	/// are held here.
	/// </summary>
	public class PostRenderManager
	{
		/// <summary>
		/// GUI layers from back to front; DEFAULT is 0, the default of a panel's layer.
		/// </summary>
		public enum emGuiLayer
		{
			DEFAULT = 0,
			BACKGROUND,
			MAIN_MENU,
			POPUP1,
			POPUP2,
			POPUP3,
			POPUP4,
			POPUP5,
			SYSTEM,
			TOUCH,
		}
	}
}

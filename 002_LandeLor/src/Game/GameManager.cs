using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// The game's services: each frame it reads the input and runs the GUI panels.
	/// </summary>
	public class GameManager : SingletonMonoBehaviour<GameManager>
	{
		private clQGuiManager m_qguiManager = new clQGuiManager();
		private SoundManager m_soundManager = new SoundManager();

		public clQGuiManager QguiManager
		{
			get { return m_qguiManager; }
		}

		public SoundManager SoundManager
		{
			get { return m_soundManager; }
		}

		/// <summary>While the loading display is up, panels below the system layer take no touch.</summary>
		public bool LoadingInfo { get; set; }

		private void Update()
		{
			InputManager.Instance.Update();
			m_qguiManager.Update();
		}
	}
}

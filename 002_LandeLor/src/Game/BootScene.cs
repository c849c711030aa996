using UnityEngine;
using LanbeTix;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// The first scene of the build: it makes what the game scenes take for granted (the platform,
	/// the network session, the game manager and the watcher of the app's URL scheme, which must be
	/// there when the device hands over the URL the app was opened with; all kept across scenes),
	/// does the power-on load (the saved data and the built-in message banks) and goes to the title.
	/// </summary>
	public class BootScene : MonoBehaviour
	{
		/// <summary>The first game scene: the licence check, login and the title.</summary>
		public const string FIRST_SCENE_NAME = "TitleScene2";

		private void Awake()
		{
			Platform.Create();
			Singleton<clSaveData>.Instance.Import();
			Singleton<BelratorGlobal>.Instance.LoadPowerOnData();
			DontDestroyOnLoad(SingletonMonoBehaviour<NetGameSession>.Instance.gameObject);
			DontDestroyOnLoad(GameManager.Instance.gameObject);
			DontDestroyOnLoad(SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.gameObject);
		}

		private void Start()
		{
			Application.LoadLevel(FIRST_SCENE_NAME);
		}
	}
}

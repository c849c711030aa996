using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>
	/// A run of the game from its first scene, as the start runs it, against the in-process game
	/// server stand-in, with its saved data in a folder of its own: the device of a fresh install.
	/// Disposing it ends the run and leaves the process as it found it.
	/// </summary>
	public sealed class GameRun : IDisposable
	{
		// The objects the game keeps across scenes, by name (SingletonMonoBehaviour names them so).
		private static readonly string[] s_kept = {
			"NetGameSession", "GameManager", "DataCacheControler", "AssetBundleProgress", "WatchZaltevikScheme", "WebViewObject",
		};

		private static readonly string[] s_settings = {
			"LANDELOR_PLAYERPREFS", "LANDELOR_KEYCHAIN_DIR", "LANDELOR_PERSISTENT_DATA",
		};

		private readonly string m_folder;
		private readonly Dictionary<string, string> m_before = new Dictionary<string, string>();

		public readonly global::GameServer.GameServer Server;

		// How many requests the server had taken before the run.
		private readonly int m_requestsBefore;

		public GameRun()
		{
			// A first boot fetches some forty bundles at once; the server stand-in answers each on a
			// pool thread, so the pool starts with room for them rather than growing slowly.
			System.Threading.ThreadPool.SetMinThreads(64, 64);
			Server = Play.Server();
			// The staging server (code 103) is the same stand-in.
			AppEnvAlt.ActBaseUrl_Staging_na = AppEnvAlt.ActBaseUrl_product_na;
			AppEnvAlt.AssetDataBaseUriCode103 = AppEnvAlt.AssetDataBaseUri;
			m_folder = Path.Combine(Path.GetTempPath(), "landelor-run-" + Guid.NewGuid().ToString("N"));
			foreach (string setting in s_settings)
			{
				m_before[setting] = Environment.GetEnvironmentVariable(setting);
				Environment.SetEnvironmentVariable(setting, Path.Combine(m_folder, setting.Substring("LANDELOR_".Length).ToLowerInvariant()));
			}
			Clear();
			m_requestsBefore = Server.Api.Requests.Count;
		}

		/// <summary>Opens the first scene, as the start does.</summary>
		public void Start()
		{
			Application.LoadLevel("BootScene");
			Engine.Frame();
		}

		/// <summary>
		/// Opens the first scene with the server answering the first auth request as a server that
		/// verified the licence would: the test's own call on the in-process server.
		/// </summary>
		public void StartBehindTheCheck()
		{
			Server.Api.AnswerNextAuthAsVerified();
			Start();
		}

		/// <summary>Saved data of a player who has played before: an auth id, first boot ended, terms agreed.</summary>
		public static void SaveReturningPlayer()
		{
			clSaveData save = Singleton<clSaveData>.Instance;
			save.AuthId = "auth42";
			save.InviteCode = "LDL4242";
			save.AgreementVersion = 1;
			save.SetEndFirstBoot(true);
			save.SetReviewEnd(true);
			save.Export();
		}

		public void Dispose()
		{
			Clear();
			foreach (KeyValuePair<string, string> setting in m_before)
			{
				Environment.SetEnvironmentVariable(setting.Key, setting.Value);
			}
			try
			{
				Directory.Delete(m_folder, true);
			}
			catch (DirectoryNotFoundException)
			{
			}
		}

		// Nothing of the game is left, whatever ran before: the objects kept across scenes are
		// destroyed with the scene, and the plain singletons and the bundles kept in memory start
		// over, as in a new process.
		private static void Clear()
		{
			// What the last test sent has been answered, so that no late request takes an answer
			// the next test gives the server.
			Dictionary<LanbeTix.Net.UrlRequestRawHandler, WWW> sent = Play.Field<Dictionary<LanbeTix.Net.UrlRequestRawHandler, WWW>>(LanbeTix.Net.UrlRequestManager.Instance, "m_entries");
			Play.Until(() => sent.Values.All(www => www.isDone), 300);
			// A scene switch the last test left pending (a scene leaving for the quest scene) is
			// made in the same frame, after this one: the empty scene is loaded until it stays.
			for (int i = 0; i < 3 && (i == 0 || Application.loadedLevelName != typeof(EmptyScene).Name); i++)
			{
				Application.LoadLevel(typeof(EmptyScene).Name);
				Engine.Frame();
			}
			Singleton<BelratorGlobal>.Instance.DeleteStaticLayout();
			Singleton<BelratorGlobal>.Instance.DeleteStaticModel();
			foreach (string name in s_kept)
			{
				GameObject kept = GameObject.Find(name);
				if (kept != null)
				{
					UnityEngine.Object.Destroy(kept);
				}
			}
			Engine.Frame();
			LanbeTix.Net.UrlRequestManager.Instance.Emulation = false;
			Singleton<BelratorGlobal>.Create();
			Singleton<clSaveData>.Create();
			Singleton<MessageManager>.Create();
			((System.Collections.IDictionary)typeof(AssetBundleRequest).GetField("s_cache", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			typeof(DataCacheControler).GetField("s_folder", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		/// <summary>The paths of the commands the server took during the run, in order.</summary>
		public List<string> Commands
		{
			get { return Server.Api.Requests.Skip(m_requestsBefore).Select(r => r.Key).ToList(); }
		}

		public GameSceneBase Scene
		{
			get { return Singleton<BelratorGlobal>.Instance.CurrentScene; }
		}

		public NetGameSession Session
		{
			get { return SingletonMonoBehaviour<NetGameSession>.Instance; }
		}

		/// <summary>Runs frames until the scene of that name is loaded and awake.</summary>
		public bool UntilScene(string name, int frameLimit = 300)
		{
			return Play.Until(() => Application.loadedLevelName == name && Scene != null && Scene.GetType().Name == name, frameLimit);
		}

		/// <summary>The text a built-in message bank gives for the key.</summary>
		public static string InApp(string key)
		{
			string text = Singleton<MessageManager>.Instance.GetMessage("InApp", key);
			Assert.NotNull(text);
			return text;
		}

		/// <summary>Runs frames until the panel is in and still; its text in the view of that extended id.</summary>
		public static string Shows(Func<clQGuiBase> panel, string textId, int frameLimit = 300)
		{
			clQGuiBase p = null;
			Assert.True(Play.Until(() => (p = panel()) != null && p.IsReady() && Play.Field<emPhase>(p, "m_phase") == emPhase.ON_00, frameLimit));
			return ((TextView)Play.Field<Layout>(p, "layout").FindViewByExId(textId)).Text;
		}

		/// <summary>The session's one-button error pop-up, once it is up: its text.</summary>
		public string SessionPopUpShows()
		{
			return Shows(() => Play.Field<clQGuiBase>(Session, "PopWinBtn1_"), "root_pop01_poptxt_00");
		}

		/// <summary>
		/// The app installed again: its saved settings are gone, the keychain (and the data cache)
		/// stay.
		/// </summary>
		public void Reinstall()
		{
			Environment.SetEnvironmentVariable("LANDELOR_PLAYERPREFS", Path.Combine(m_folder, "playerprefs-" + Guid.NewGuid().ToString("N")));
			Singleton<clSaveData>.Create();
		}

		/// <summary>The title scene, once it is the current scene.</summary>
		public TitleScene2 UntilTitle()
		{
			Assert.True(UntilScene("TitleScene2"));
			return (TitleScene2)Scene;
		}

		/// <summary>Runs frames until the panel is in and still.</summary>
		public static void UntilOn(Func<clQGuiBase> panel, int frameLimit = 600)
		{
			clQGuiBase p = null;
			Assert.True(Play.Until(() => (p = panel()) != null && p.IsReady() && Play.Field<emPhase>(p, "m_phase") == emPhase.ON_00, frameLimit));
		}

		/// <summary>A panel of the scene (or of a panel), by its field.</summary>
		public static clQGuiBase Panel(object owner, string field)
		{
			return Play.Field<clQGuiBase>(owner, field);
		}

		/// <summary>Whether the GUI manager still runs the panel.</summary>
		public static bool Running(clQGuiBase panel)
		{
			return Play.Field<List<clQGuiBase>>(GameManager.Instance.QguiManager, "m_panels").Contains(panel);
		}

		/// <summary>A tap in the middle of a button panel's layout.</summary>
		public static void TapButton(clQGuiBase button)
		{
			ViewBase root = Play.Field<Layout>(button, "layout").Root;
			Tap(root.AbsoluteX + root.Width / 2, root.AbsoluteY + root.Height / 2);
		}

		/// <summary>A reply that holds only the code.</summary>
		public static byte[] CodeOnly(ResponseCode code)
		{
			Dictionary<object, object> reply = new Dictionary<object, object>();
			reply[0L] = (long)code;
			return new MiniMessagePack.MiniMessagePacker().Pack(reply);
		}

		/// <summary>A tap at a place of the 540x960 canvas (origin at the top left).</summary>
		public static void Tap(float x, float y)
		{
			Play.Touch(TouchPhase.Began, x, y);
			Play.Touch(TouchPhase.Ended, x, y);
		}

		/// <summary>A tap on the button of a one-button pop-up centred at (270, 480).</summary>
		public static void TapPopUpOk()
		{
			Tap(270, 600);
		}
	}

	/// <summary>A scene with nothing in it: where a run ends.</summary>
	public class EmptyScene : MonoBehaviour
	{
	}

	public class StartTests
	{
		[Fact]
		public void TheStartIsRefusedAtTheLicenceCheckAndEndsInTheErrorScene()
		{
			using (GameRun run = new GameRun())
			{
				run.Start();
				Assert.True(run.UntilScene("TitleScene2"));
				TitleScene2 title = (TitleScene2)run.Scene;

				// The device answers the licence check NOT_LICENSED; the title sends it in
				// auth/start, and the server refuses it.
				Assert.Equal(GameRun.InApp("SV_RESP_CODE_-20002"), run.SessionPopUpShows());
				Assert.Equal(1, run.Session.LvlReason);
				Assert.Equal(string.Empty, run.Session.LvlSigned);
				Assert.Equal(new[] { "/quiz/auth/start" }, run.Commands);
				byte[] body = run.Server.Api.Requests.Last().Value;
				int end = Array.IndexOf(body, (byte)'\n');
				Assert.StartsWith("//belrator:0::1:", System.Text.Encoding.ASCII.GetString(body, 0, end));
				// The licence block: no signed data (Base64 of nothing), "x" for no signature, then
				// the payload encrypted with the 2048-bit key.
				Assert.Equal("\tx\t", System.Text.Encoding.ASCII.GetString(body, end + 1, 3));
				Assert.Equal(256, body.Length - end - 4);
				NetBase start = Play.Field<NetBase>(title, "req_");
				Assert.IsType<AuthStart>(start);

				GameRun.TapPopUpOk();
				Assert.True(run.UntilScene("ErrScene"));
				Assert.Equal(ResponseCode.ERROR_AUTH_LVL_FAILED, start.GetResponseCode());
				Assert.Same(start, Singleton<BelratorGlobal>.Instance.LastNetErrProto);

				// The error scene goes back to the title, which is refused again: the game never
				// gets past the check.
				ErrScene err = (ErrScene)run.Scene;
				Assert.Equal(GameRun.InApp("ERR_SCENE_TO_TITLE"), GameRun.Shows(() => Play.Field<clQGuiBase>(err, "m_qgui_popwin"), "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				Assert.True(run.UntilScene("TitleScene2"));
				Assert.Equal(GameRun.InApp("SV_RESP_CODE_-20002"), run.SessionPopUpShows());
				Assert.Equal(new[] { "/quiz/auth/start", "/quiz/auth/start" }, run.Commands);
				Assert.False(Singleton<BelratorGlobal>.Instance.IsLoadDataAfterLogin);
				GameRun.TapPopUpOk();
				Assert.True(run.UntilScene("ErrScene"));
			}
		}

		[Fact]
		public void ANetworkErrorAtTheTermsStepEndsInTheErrorSceneWithTheGuiTornDown()
		{
			using (GameRun run = new GameRun())
			{
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				clQGuiBase agreement = null;
				GameRun.UntilOn(() => agreement = GameRun.Panel(title, "m_qgui_policy_agree"));
				clQGuiBase[] titlePanels = new[] { "m_qgui_title", "m_qgui_overlay", "m_qgui_policy_agree", "m_qgui_policy_text", "m_qgui_takeover", "m_qgui_name_regist", "m_qgui_downloading" }
					.Select(f => GameRun.Panel(title, f)).ToArray();
				Assert.All(titlePanels, p => Assert.True(GameRun.Running(p)));
				Assert.NotNull(Singleton<BelratorGlobal>.Instance.PopWin1);

				run.Server.Api.AnswerNext("/quiz/auth/agreement", GameRun.CodeOnly(ResponseCode.ERROR_SESSION_TIMEOUT));
				GameRun.TapButton(GameRun.Panel(agreement, "m_agree"));
				Assert.Equal(GameRun.InApp("SV_RESP_CODE_-40011"), run.SessionPopUpShows());
				Assert.Equal("/quiz/auth/agreement", run.Commands.Last());
				GameRun.TapPopUpOk();

				Assert.True(run.UntilScene("ErrScene"));
				Assert.IsType<AuthAgreement>(Singleton<BelratorGlobal>.Instance.LastNetErrProto);
				Assert.All(titlePanels, p => Assert.False(GameRun.Running(p)));
				Assert.Null(Singleton<BelratorGlobal>.Instance.PopWin1);
				Assert.Null(Singleton<BelratorGlobal>.Instance.PopWin2);
				Assert.Null(Singleton<BelratorGlobal>.Instance.Overlay);
			}
		}

		[Fact]
		public void AReplyThatCannotBeReadAtLoginEndsInTheErrorScene()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				run.Server.Api.AnswerNext("/quiz/auth/login", new byte[] { 0xc1, 0x00 });
				run.Start();
				run.UntilTitle();
				Assert.Equal(GameRun.InApp("NET_ERR_RESPONSE_NULL"), run.SessionPopUpShows());
				Assert.Equal(new[] { "/quiz/auth/login" }, run.Commands);
				GameRun.TapPopUpOk();
				Assert.True(run.UntilScene("ErrScene"));
				Assert.IsType<AuthLogin>(Singleton<BelratorGlobal>.Instance.LastNetErrProto);
				Assert.False(Singleton<BelratorGlobal>.Instance.IsLoadDataAfterLogin);
			}
		}
	}
}

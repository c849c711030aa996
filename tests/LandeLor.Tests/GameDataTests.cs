using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanbeTix;
using LandeLor.Game;
using LandeLor.Net;
using MiniMessagePack;
using NativePlugin;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>
	/// The game's data: the save data and the preferences in PlayerPrefs and the keychain, the
	/// quest resume save, the master tables and message banks, the map animation rules. PlayerPrefs
	/// and the keychain live in a folder of this test's own.
	/// </summary>
	public class GameDataTests : IDisposable
	{
		private const string PREFS = "LANDELOR_PLAYERPREFS";
		private const string KEYCHAIN = "LANDELOR_KEYCHAIN_DIR";
		private const string SAVE_KEY = "/.xoiena/nopgpain-en";

		private readonly string m_dir;
		private readonly string m_oldPrefs;
		private readonly string m_oldKeychain;
		private int m_installs;
		private readonly List<GameObject> m_objects = new List<GameObject>();

		public GameDataTests()
		{
			m_dir = Path.Combine(Path.GetTempPath(), "landelor-data-" + Guid.NewGuid().ToString("N"));
			m_oldPrefs = Environment.GetEnvironmentVariable(PREFS);
			m_oldKeychain = Environment.GetEnvironmentVariable(KEYCHAIN);
			Environment.SetEnvironmentVariable(KEYCHAIN, Path.Combine(m_dir, "keychain"));
			NewInstall();
		}

		public void Dispose()
		{
			foreach (GameObject obj in m_objects)
			{
				UnityEngine.Object.Destroy(obj);
			}
			QuestDataManager.Dispose();
			Engine.Frame();
			Environment.SetEnvironmentVariable(PREFS, m_oldPrefs);
			Environment.SetEnvironmentVariable(KEYCHAIN, m_oldKeychain);
			Singleton<clSaveData>.Create();
			Singleton<BelratorGlobal>.Instance.QuestData = null;
			Singleton<BelratorGlobal>.Instance.QuestResumeData = null;
			if (Directory.Exists(m_dir))
			{
				Directory.Delete(m_dir, true);
			}
		}

		// The app on a device it was never on: empty PlayerPrefs, the keychain kept.
		private clSaveData NewInstall()
		{
			Environment.SetEnvironmentVariable(PREFS, Path.Combine(m_dir, "prefs" + (++m_installs)));
			return Singleton<clSaveData>.Create();
		}

		// The app started again: PlayerPrefs read back from their file.
		private static clSaveData Relaunch()
		{
			string path = Environment.GetEnvironmentVariable(PREFS);
			Environment.SetEnvironmentVariable(PREFS, path + ".elsewhere");
			PlayerPrefs.GetString("Save", null);
			Environment.SetEnvironmentVariable(PREFS, path);
			return Singleton<clSaveData>.Create();
		}

		// Every value the save data shows, on one line.
		private static string Shown(clSaveData s)
		{
			List<object> v = new List<object> {
				s.AuthId, s.PushToken, s.InviteCode, s.BgmVolume, s.SeVolume, s.AgreementVersion, s.CurrentPartyNo, s.DataVer,
				s.ArenaClass, s.GetTutorial(), s.GetTutorial02(), s.Param02, s.Param03, s.Param04, s.Param05, s.GetAchievementID(),
				s.IsEndFirstBoot(), s.IsInviteCodeInput(), s.IsZaltevikIdRegist(), s.IsAttrDisp(), s.IsPushNotification(),
				s.IsTourPlay(), s.IsApperIslandDrama(), s.IsLoginWhen103(), s.IsLoginWhenNot103(), s.IsPrologueEnd(),
				s.IsReviewEnd(), s.IsSubTutoEnd1200(), s.IsSubTutoEnd1201(), s.IsSubTutoEnd1600(), s.IsSubTutoEnd1601(),
				s.IsSubTutoEnd1700(), s.IsSubTutoEnd1701(), s.IsAdjustTakeOver(), s.IsOptGameCenterLogin(), s.CheckStartAreaEnd(),
				s.IsAppearArena(),
				s.SupportSortSelectType, s.SupportSortType, s.EditSortSelectType, s.EditSortType, s.EnhanceSortSelectType,
				s.EnhanceSortType, s.AdvanceSortSelectType, s.AdvanceSortType, s.SellSortSelectType, s.SellSortType,
			};
			for (int id = 1; id <= 32; id++)
			{
				v.Add(s.IsMapAnimEnd(id) ? "A" + id : "-");
				v.Add(s.IsMapInEnd(id) ? "I" + id : "-");
			}
			return string.Join("|", v);
		}

		private static NetGameSession Session
		{
			get { return SingletonMonoBehaviour<NetGameSession>.Instance; }
		}

		private static void LogIn()
		{
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.UserId = 6006;
			login.response_.SessionId = "sess-data";
			Assert.True(Session.SetResponse(login));
		}

		// A reply as the server packs it: values keyed 0, 1, 2...; an array inside is a list or
		// record packed the same way.
		private static Dictionary<object, object> Packed(object[] values)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			for (int i = 0; i < values.Length; i++)
			{
				object v = values[i];
				map[(long)i] = (v is object[]) ? Packed((object[])v) : (v is int) ? (long)(int)v : v;
			}
			return map;
		}

		internal static byte[] Reply(params object[] values)
		{
			return new MiniMessagePacker().Pack(Packed(values));
		}

		//--------------------------------------------------
		// Save data

		[Fact]
		public void AStartedAccountIsSavedToPrefsAndKeychain()
		{
			global::GameServer.GameServer server = Play.Server();
			Platform.Create();
			Platform.RegisterInBackground(AppEnvAlt.AndroidProjectNo);
			Assert.True(Session.Lvl());
			Assert.True(Play.Until(() => Session.IsLvlReceived && Platform.GetGcmRegisterId() != null, 30000));

			// As the title starts an account: a new id, the start command, and on an Ok reply
			// the command's own Success.
			string uid = NetGameSession.MakeUniqueId(string.Empty);
			server.Api.AnswerNext("/quiz/auth/start", Reply(0, "sess-start", 6006, 0, AppEnvAlt.DataVer, 1, 0, AppEnvAlt.AppVer, string.Empty));
			AuthStart start = Session.CreateAuthStart(uid, AppEnvAlt.AppVer, AppEnvAlt.DataVer, false);
			Assert.True(Play.Until(() => !start.IsRun(), 30000));
			Assert.Equal(0L, (long)start.GetResponseCode());
			start.Success();

			string blob = PlayerPrefs.GetString("Save", string.Empty);
			Assert.Equal(blob, clKeyChain.Instance.Read(SAVE_KEY));
			Assert.Equal(312, Convert.FromBase64String(blob).Length);
			clSaveData loaded = Relaunch();
			loaded.Import();
			Assert.Equal(uid, loaded.AuthId);
			Assert.Equal(Platform.GetGcmRegisterId(), loaded.PushToken);
		}

		// Sets every field of the save to a value other than its default.
		private static void FillAll(clSaveData s)
		{
			s.AuthId = "0123456789abcdef0123456789abcdef01234567";
			s.PushToken = "APA91b" + new string('x', 144);
			s.InviteCode = "Q6X-2048";
			s.BgmVolume = 3;
			s.SeVolume = 0;
			s.AgreementVersion = 7;
			s.CurrentPartyNo = 4;
			s.DataVer = 123;
			s.ArenaClass = 2;
			foreach (int id in new[] { 1, 32, 33, 64 })
			{
				s.SetEndTutorial(id);
			}
			foreach (uint id in new uint[] { 5, 45, 70, 99 })
			{
				s.SaveMessageFlag(id, true);
			}
			foreach (int id in new[] { 105, 232, 310 })
			{
				s.SetAchievementID(id);
			}
			s.SetMapAnimEnd(1);
			s.SetMapAnimEnd(32);
			s.SetMapInEnd(2);
			s.SetMapInEnd(4);
			s.SetEndFirstBoot(true);
			s.SetInviteCodeInput(true);
			s.SetZaltevikIdRegist(true);
			s.SetAttrDisp(false);
			s.SetPushNotification(false);
			s.SetTourPlay(true);
			s.SetApperIslandDrama(true);
			s.SetLoginWhenNot103(true);
			s.SetPrologueEnd(true);
			s.SetSubTutoEnd1601(true);
			s.SetSubTutoEnd1700(true);
			s.SetAdjustTakeOver(true);
			s.SetStartAreaEnd();
			s.SetAppearArena(true);
			s.SupportSortSelectType = 1;
			s.SupportSortType = 2;
			s.EditSortSelectType = 3;
			s.EditSortType = 4;
			s.EnhanceSortSelectType = 5;
			s.EnhanceSortType = 6;
			s.AdvanceSortSelectType = 7;
			s.AdvanceSortType = 8;
			s.SellSortSelectType = 9;
			s.SellSortType = 10;
		}

		[Fact]
		public void EveryFieldComesBackFromTheSave()
		{
			string fresh = Shown(Singleton<clSaveData>.Instance);
			FillAll(Singleton<clSaveData>.Instance);
			string saved = Shown(Singleton<clSaveData>.Instance);
			Singleton<clSaveData>.Instance.Export();

			clSaveData loaded = Relaunch();
			Assert.Equal(fresh, Shown(loaded));
			loaded.Import();
			Assert.Equal(saved, Shown(loaded));
			Assert.NotEqual(fresh, saved);
			Assert.True(loaded.IsEndTutorial(33) && loaded.IsEndTutorial(64) && !loaded.IsEndTutorial(2));
			Assert.True(loaded.CheckMessageFlag(45) && loaded.CheckMessageFlag(99) && !loaded.CheckMessageFlag(46));
			// The three achievement words, lowest first.
			List<int> achieved = new List<int>();
			for (int id = loaded.GetAchievementID(); id >= 0; id = loaded.GetAchievementID())
			{
				achieved.Add(id);
				loaded.ClearAchievementID(id);
			}
			Assert.Equal(new[] { 105, 232, 310 }, achieved);
		}

		[Fact]
		public void ANewInstallTakesOverTheKeychainCopy()
		{
			FillAll(Singleton<clSaveData>.Instance);
			string saved = Shown(Singleton<clSaveData>.Instance);
			Singleton<clSaveData>.Instance.Export();

			clSaveData installed = NewInstall();
			installed.Import();
			Assert.Equal(string.Empty, installed.AuthId);
			Assert.False(installed.IsEndFirstBoot());
			Assert.True(installed.CanTakeOver());
			// The copy was saved after a 101/102 roll-back, not after the 103 carry-over.
			Assert.True(installed.CanDispTakeOverFromZaltevikId());
			installed.CopyFromKeychain();
			Assert.Equal(saved, Shown(installed));
			Assert.Equal(clKeyChain.Instance.Read(SAVE_KEY), PlayerPrefs.GetString("Save", string.Empty));
			clSaveData relaunched = Relaunch();
			relaunched.Import();
			Assert.Equal(saved, Shown(relaunched));

			// A copy from before the first boot ended is not offered; nor, for the carry-over
			// notice, one saved after the 103 carry-over.
			installed.SetEndFirstBoot(false);
			installed.SetLoginWhen103(true);
			installed.Export();
			clSaveData again = NewInstall();
			Assert.False(again.CanTakeOver());
			Assert.False(again.CanDispTakeOverFromZaltevikId());
			installed.DeleteInKeychain();
			Assert.False(again.CanTakeOver());
		}

		[Fact]
		public void ACorruptSaveIsRefused()
		{
			string fresh = Shown(Singleton<clSaveData>.Instance);
			byte[] other = new byte[312];
			new System.Random(6).NextBytes(other);
			// A save of another format: the header of a later version.
			byte[] later = System.Text.Encoding.ASCII.GetBytes("SV01").Concat(new byte[308]).ToArray();
			later[4] = 1;
			DataObfuscation.Encrypt(57848, ref later, 0);
			foreach (string blob in new[] { Convert.ToBase64String(other), Convert.ToBase64String(later) })
			{
				PlayerPrefs.SetString("Save", blob);
				clKeyChain.Instance.Write(blob, SAVE_KEY);
				clSaveData s = Singleton<clSaveData>.Create();
				s.Import();
				Assert.Equal(fresh, Shown(s));
				Assert.False(s.CanTakeOver());
				Assert.False(s.CanDispTakeOverFromZaltevikId());
			}
		}

		//--------------------------------------------------
		// Master data

		// A fresh global with the tables and the downloaded banks loaded as the title loads them
		// after login.
		private static BelratorGlobal LoadTables()
		{
			Play.Server();
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			Assert.True(global.LoadDataAfterLogin());
			Singleton<DlMessageManager>.Instance.LoadMessageData();
			Assert.True(Play.Until(() => global.IsReadyLuaScript() & !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData(), 30000));
			return global;
		}

		[Fact]
		public void MasterDataComesOutOfTheTableBundle()
		{
			BelratorGlobal global = LoadTables();

			ExcelDataStructure.stMonsterList row = global.GetExcelMonsterData(10007);
			Assert.Equal(10007u, row.m_no);
			Assert.Equal(3, row.m_rarity);
			Assert.Equal("Flame Wyvern", global.GetItemName((int)ItemType.Monster, 10007));
			Assert.Equal(13, global.GetExcelMonsterDataNum());

			// A party card at a level, as a quest start builds it: the stats are those the server
			// lists for the same monster.
			CardData card = new CardData();
			card.SetDefaultData(10001, 5);
			Assert.Equal(new[] { 420, 135, 10, 1, 1, 1 }, new[] { card.HP, card.STR, card.MaxLv, card.QuickMagicID, card.ChargeMagicID, card.AbilityID });
			Assert.Equal(BelratorGlobal.emElement.FIRE, card.Attribute);

			// The frame of the character icon, by rarity.
			Assert.Equal(new[] { 0, 1, 2 }, new[] { 10001, 10007, 10012 }.Select(id => global.Rarity2FrameType(global.GetExcelMonsterData(id).m_rarity)));

			// The skill texts of the summon detail.
			Assert.Equal("On a right answer, deals 50 extra damage to one enemy.", global.CreateQuickMagicComment(card.QuickMagicID));
			Assert.Equal("Deals 150% of attack as fire damage to all enemies.", global.CreateChargeMagicComment(card.ChargeMagicID));
			Assert.Equal("Raises the attack of fire monsters by 10%.", global.CreateAbilityComment(card.AbilityID));
		}

		[Fact]
		public void HpAndAttackGrowAlongTheCurveOfTheirRarity()
		{
			BelratorGlobal global = LoadTables();
			ExcelDataStructure.stMonsterList pup = global.GetExcelMonsterData(10001);

			// Level 1 and the cap of the rarity give the table's two ends; no level outside.
			Assert.Equal(new[] { pup.m_Lv1_HP, pup.m_LvMax_HP }, new[] { global.CalcMonsterHp(10001, 1), global.CalcMonsterHp(10001, 10) });
			Assert.Equal(new[] { pup.m_Lv1_Atk, pup.m_LvMax_Atk }, new[] { global.CalcMonsterAtk(10001, 1), global.CalcMonsterAtk(10001, 10) });
			Assert.Equal(new[] { 0, 0, 0 }, new[] { global.CalcMonsterHp(10001, 0), global.CalcMonsterHp(10001, 11), global.CalcMonsterAtk(10001, 11) });
			Assert.True(global.CheckLevel(10012, 90) && !global.CheckLevel(10012, 91));
			Assert.Equal(new[] { 10, 20, 30, 50, 90 }, Enumerable.Range(1, 5).Select(r => global.GetMaxLevel(r)));

			// Halfway up (level 10 of 19 steps to 20 for rarity 2) the early curve is past the
			// middle, the straight one a little below it and the late one well short: the three
			// lines of rarity 2 (growth types 1, 2, 3).
			foreach (int id in new[] { 10004, 10005, 10006 })
			{
				ExcelDataStructure.stMonsterList m = global.GetExcelMonsterData(id);
				float share = (global.CalcMonsterHp(id, 10) - m.m_Lv1_HP) / (float)(m.m_LvMax_HP - m.m_Lv1_HP);
				float[] expected = { 0.7230f, 0.4737f, 0.2244f };
				Assert.InRange(share, expected[m.m_grow_up_type_no - 1] - 0.002f, expected[m.m_grow_up_type_no - 1] + 0.002f);
			}
		}

		[Fact]
		public void RarityMaxFollowsTheEvolutionChain()
		{
			BelratorGlobal global = LoadTables();

			// The highest rarity along its evolutions: the Ember Pup (1) becomes a Solar Phoenix (4).
			Assert.Equal(new[] { 4, 4, 5, 4, 4 }, new[] { 10001, 10002, 10003, 20008, 10011 }.Select(id => global.GetMonsterRarityMax(id)));
			// A prefix above the last four digits reads the same row; a number past the table
			// reads none.
			Assert.Same(global.GetExcelMonsterData(10008), global.GetExcelMonsterData(20008));
			Assert.Null(global.GetExcelMonsterData(10013));
			Assert.Equal(-1, global.GetMonsterRarityMax(10013));
			Assert.Equal("(Unknown Character)", global.GetItemName((int)ItemType.Monster, 10013));
			Assert.Equal(0, global.GetItemRarity((int)ItemType.Item, 1));
			Assert.Equal("Evolution Stone", global.GetItemName((int)ItemType.Item, 2));
		}

		[Fact]
		public void SkillTextsFillTheirNumbers()
		{
			BelratorGlobal global = LoadTables();

			// Two skills sharing one text, each with its own numbers.
			Assert.Equal("On a right answer, deals 80 extra damage to one enemy.", global.CreateQuickMagicComment(4));
			Assert.Equal("Raises the attack of fire monsters by 25%.", global.CreateAbilityComment(7));
			Assert.Equal("Deals 300% of attack to one enemy and lowers its attack by 20% for 3 turns.", global.CreateChargeMagicComment(4));
			Assert.Equal("Raises chain damage by 5% a chain, up to 10 chains.", global.CreateAbilityComment(5));
			Assert.Equal("not found : 99", global.CreateAbilityComment(99));
			Assert.Equal("not found : 99", global.CreateChargeMagicComment(99));
		}

		[Fact]
		public void ATableBundleThatFailsLeavesTheLookupsEmpty()
		{
			Play.Server();
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			AssetBundleRequests requests = new AssetBundleRequests(1);
			AssetBundleRequest missing = requests.Request("NoSuchTable.xab", global.TableDataLoadCB, false);
			Assert.True(Play.Until(() => !requests.IsTrying(), 30000));

			Assert.True(missing.HasError());
			Assert.Null(global.GetExcelMonsterData(10001));
			Assert.Equal(-1, global.GetMonsterRarityMax(10001));
			Assert.Equal(0, global.GetItemRarity((int)ItemType.Monster, 10001));
		}

		[Fact]
		public void PowerOnLoadsTheBuiltInBankOfTheLanguageOnce()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			Assert.True(global.LoadPowerOnData());
			Assert.False(global.LoadPowerOnData());

			MessageManager messages = Singleton<MessageManager>.Instance;
			Assert.Equal("Something went wrong.\nReturning to the title screen.", messages.GetMessage("InApp", "ERR_SCENE_TO_TITLE"));
			Assert.Equal("Version 1.02 is out.\nPlease update the app to keep playing.",
				Singleton<TextReplace>.Instance.Str(messages.GetMessage("InApp", "Confirm_App_Version_Up"), "1.02"));
		}

		//--------------------------------------------------
		// Quest resume save

		// The quest scene's data manager, as the scene file holds it; its first frame takes the
		// quest from the global.
		private QuestDataManager EnterQuestScene()
		{
			QuestDataManager.Dispose();
			GameObject obj = new GameObject("QuestDataManager");
			m_objects.Add(obj);
			QuestDataManager manager = obj.AddComponent<QuestDataManager>();
			Engine.Frame();
			return manager;
		}

		private void LeaveQuestScene(QuestDataManager manager)
		{
			UnityEngine.Object.Destroy(manager.gameObject);
			QuestDataManager.Dispose();
			Engine.Frame();
		}

		// An enemy on the field with its HP; its model is not placed.
		private Enemy NewEnemy(int hpMax)
		{
			GameObject obj = new GameObject("Enemy");
			obj.SetActive(false);
			m_objects.Add(obj);
			Enemy enemy = obj.AddComponent<Enemy>();
			enemy.HPMAX = hpMax;
			enemy.HP = hpMax;
			return enemy;
		}

		private PartyMember NewMember(int no, CardData card)
		{
			PartyMember member = PartyMember.Create(no, card);
			m_objects.Add(member.gameObject);
			return member;
		}

		// An enemy of a quest start reply: id, HP, attack, area, target, charge magic, turns, drop.
		private static object[] Foe(int id, int hp, int atk, int itemId)
		{
			return new object[] { id, hp, atk, 0, 0, 0, 1, 2, 0, 0, itemId, (itemId != 0) ? 1 : 0, (itemId != 0) ? 3 : 0 };
		}

		// Quest 101 as the server starts it: three members, a fight with a drop, a treasure room
		// and a boss fight.
		private static QuestData StartQuest()
		{
			global::GameServer.GameServer server = Play.Server();
			LogIn();
			server.Api.AnswerNext("/quiz/quest/start", Reply(0, 2,
				new object[] {
					new object[] { 10001, 1, 5, 420, 135, 10002, 0 },
					new object[] { 10004, 2, 8, 600, 185, 0, 0 },
					new object[] { 10007, 3, 11, 816, 241, 0, 10003 },
				},
				new object[] {
					new object[] { 1, 0, 0, new object[] { Foe(10002, 300, 40, 1), Foe(10003, 320, 42, 0) }, new object[0] },
					new object[] { 2, 0, 0, new object[0], new object[] { new object[] { 2, 1, 3 } } },
					new object[] { 1, 1, 0, new object[] { Foe(10011, 1500, 90, 0), Foe(10005, 600, 50, 0) }, new object[0] },
				},
				new object[0], 102, 0));
			QuestData quest = new QuestData();
			quest.Request(101, 1, 0, 1, -1, -1, -1);
			Assert.True(Play.Until(() => quest.Wait() != 0, 30000));
			Assert.Equal(1, quest.Wait());
			return quest;
		}

		[Fact]
		public void EnteringAQuestSavesItBeforeItsFirstWave()
		{
			LoadTables();
			Singleton<BelratorGlobal>.Instance.QuestData = StartQuest();
			Singleton<BelratorGlobal>.Instance.QuestResumeData = null;
			EnterQuestScene();

			QuestResumeData saved = new QuestResumeData(QuestResumeData.LoadFromProfile());
			Assert.True(saved.IsEnable() && !saved.IsProvisional);
			Assert.Equal(101L, saved.QuestId);
			QuestData quest = saved.GetQuestData();
			Assert.Equal(new[] { 10001, 10004, 10007 }, quest.PartyDeckData.Select(c => c.ID));
			Assert.Equal(3, quest.NumBattle);
			Assert.Equal(-1, saved.ResumeWave());
		}

		[Fact]
		public void AQuestUnderWayIsSavedAndResumed()
		{
			LoadTables();
			QuestData quest = StartQuest();
			Singleton<BelratorGlobal>.Instance.QuestData = quest;
			Singleton<BelratorGlobal>.Instance.QuestResumeData = null;
			QuestDataManager manager = EnterQuestScene();

			// Two waves won, the party hurt, the boss wave under way: the quest script saves.
			quest.BattleDatas[0].ClearTurn = 3;
			quest.BattleDatas[0].ClearTime = 12.5f;
			quest.BattleDatas[0].Success = true;
			quest.BattleDatas[1].ClearTurn = 1;
			quest.BattleDatas[1].ClearTime = 4.25f;
			quest.BattleDatas[1].Success = true;
			quest.Result.AddQuizResult4(501, 2, 0, 3.5f);
			quest.Result.AddQuizResult4(502, 4, 1, 9.75f);
			quest.Result.AddQuizResult2(77, 1, 0, 2.0f);
			quest.DailyData.DailyCountDataList[2].agglegateValue = 4;
			int[] hp = { 300, 1, 700 };
			int[] foeHp = { 1200, 250 };
			QuestResumeData save = quest.ResumeData;
			save.SaveBegin(2, 0, 3, 2);
			for (int i = 0; i < 3; i++)
			{
				PartyMember member = NewMember(i, quest.PartyDeckData[i]);
				member.HP = hp[i];
				save.SavePartyMember(i, member);
			}
			for (int i = 0; i < 2; i++)
			{
				Enemy enemy = NewEnemy(quest.BattleDatas[2].EnemyInfoData[i].HP);
				enemy.HP = foeHp[i];
				save.SaveEnemy(i, enemy);
			}
			Assert.True(save.SaveEnd());
			LeaveQuestScene(manager);

			// The app is killed; at the next start the map hands the saved quest to the scene.
			string saved = QuestResumeData.LoadFromProfile();
			QuestResumeData resume = new QuestResumeData(saved);
			Assert.True(resume.IsEnable() && !resume.IsProvisional);
			Assert.Equal(new long[] { 101, 1, 0 }, new[] { resume.QuestId, resume.QuestType, resume.EventType });
			QuestData back = resume.GetQuestData();
			Assert.Null(resume.GetQuestData());
			Singleton<BelratorGlobal>.Instance.QuestData = back;
			Singleton<BelratorGlobal>.Instance.QuestResumeData = resume;
			EnterQuestScene();
			Assert.Equal(saved, QuestResumeData.LoadFromProfile());

			Assert.Equal(2, resume.ResumeWave());
			Assert.Equal(new object[] { 3, 12.5f, true, 1, 4.25f, true, false },
				new object[] { back.BattleDatas[0].ClearTurn, back.BattleDatas[0].ClearTime, back.BattleDatas[0].Success,
					back.BattleDatas[1].ClearTurn, back.BattleDatas[1].ClearTime, back.BattleDatas[1].Success, back.BattleDatas[2].Success });
			Assert.Equal(new[] { 502, 77 }, new[] { back.Result.GetQuizResult4(1).ID, back.Result.GetQuizResult2(0).ID });
			Assert.Equal(4L, back.DailyData.DailyCountDataList[2].agglegateValue);
			Assert.Equal(102L, back.NextQuestId);
			// The drops of the waves won are given again: the first fight's and the treasure room's.
			Assert.Equal(new[] { "3:1:1", "3:2:1" }, Enumerable.Range(0, back.Result.NumTreasure)
				.Select(i => back.Result.GetTreasure(i)).Select(t => t.TreasureType + ":" + t.Treasure + ":" + t.TreasureNum));
			// The party and the boss wave's enemies as they were.
			Assert.Equal(quest.PartyDeckData.Select(c => c.ID + "/" + c.Lv + "/" + c.HP + "/" + c.STR + "/" + c.AddAbility[0].MonsterID + "/" + c.AddAbility[1].AbilityID),
				back.PartyDeckData.Select(c => c.ID + "/" + c.Lv + "/" + c.HP + "/" + c.STR + "/" + c.AddAbility[0].MonsterID + "/" + c.AddAbility[1].AbilityID));
			for (int i = 0; i < 3; i++)
			{
				PartyMember member = NewMember(i, back.PartyDeckData[i]);
				resume.ResumePartyMember(i, member);
				Assert.Equal(hp[i], member.HP);
			}
			for (int i = 0; i < 2; i++)
			{
				Enemy enemy = NewEnemy(back.BattleDatas[2].EnemyInfoData[i].HP);
				resume.ResumeEnemy(i, enemy);
				Assert.Equal(foeHp[i], enemy.HP);
			}
		}

		[Fact]
		public void AProvisionalSaveIsReplacedWhenTheQuestStarts()
		{
			LoadTables();
			// Sent for a quest, not yet answered: only the header is kept.
			QuestResumeData.SaveProvisionalDataToProfile(101, 1, 0, 2, 5, 30.5f);
			QuestResumeData provisional = new QuestResumeData(QuestResumeData.LoadFromProfile());
			Assert.True(provisional.IsEnable() && provisional.IsProvisional);
			Assert.Equal(new long[] { 101, 1, 0 }, new[] { provisional.QuestId, provisional.QuestType, provisional.EventType });
			Assert.Equal(new object[] { 2, 5, 30.5f, 0 },
				new object[] { provisional.GetBattleNumOffset(), provisional.GetClearTurnOffset(), provisional.GetClearTimeOffset(), provisional.GetContinueNum() });

			// The quest starts over a provisional save: the whole quest is saved.
			Singleton<BelratorGlobal>.Instance.QuestData = StartQuest();
			Singleton<BelratorGlobal>.Instance.QuestResumeData = provisional;
			EnterQuestScene();
			QuestResumeData full = new QuestResumeData(QuestResumeData.LoadFromProfile());
			Assert.True(full.IsEnable() && !full.IsProvisional);
			Assert.Equal(3, full.GetQuestData().PartyDeckData.Length);

			// A continue counts, and the party comes back at full HP.
			QuestResumeData save = Singleton<BelratorGlobal>.Instance.QuestData.ResumeData;
			save.SaveBegin(1, 1, 1, 0);
			PartyMember hurt = NewMember(0, Singleton<BelratorGlobal>.Instance.QuestData.PartyDeckData[0]);
			hurt.HP = 0;
			save.SavePartyMember(0, hurt);
			Assert.True(save.SaveEnd());
			QuestResumeData resume = new QuestResumeData(QuestResumeData.LoadFromProfile());
			Singleton<BelratorGlobal>.Instance.QuestData = resume.GetQuestData();
			Assert.Equal(1, resume.GetContinueNum());
			Assert.Equal(1, resume.ResumeWave());
			resume.ResumePartyMember(0, hurt);
			Assert.Equal(420, hurt.HP);

			QuestResumeData.DeleteFromProfile();
			Assert.Equal(string.Empty, QuestResumeData.LoadFromProfile());
		}

		[Fact]
		public void AResumeSaveOfAnotherFormatIsNotUsed()
		{
			byte[] other = new byte[200];
			new System.Random(6).NextBytes(other);
			foreach (byte[] buf in new[] { other, System.Text.Encoding.ASCII.GetBytes("RS00") })
			{
				clKeyChain.Instance.Write(Convert.ToBase64String(buf), "/xoiena/gjy8ruy");
				QuestResumeData resume = new QuestResumeData(QuestResumeData.LoadFromProfile());
				Assert.False(resume.IsEnable());
				Assert.Null(resume.GetQuestData());
			}
		}

		//--------------------------------------------------
		// Map animations

		internal static object[] Areas(params int[] states)
		{
			return states.Select((state, i) => (object)new object[] { i + 1, "Area " + (i + 1), state }).ToArray();
		}

		private static List<QuestMap.Response.MapAreaInfo> AreaList(params int[] states)
		{
			return states.Select(state => new QuestMap.Response.MapAreaInfo { AreaState = state }).ToList();
		}

		// A map reply: the three maps open, and the areas of the map asked for.
		internal static byte[] MapReply(int mapId, object[] areas)
		{
			object[] maps = { new object[] { 1, "Kingdom", 2 }, new object[] { 2, "Underground", 2 }, new object[] { 3, "Floating Island", 2 } };
			return Reply(0, maps, mapId, areas, 0, 0, new object[0], new object[0], 0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 0, 6, 0);
		}

		[Fact]
		public void RemakingTheRecordMarksTheMapAnimationsDue()
		{
			global::GameServer.GameServer server = Play.Server();
			LogIn();
			// The kingdom's last area cleared; the underground all cleared; the floating island
			// with its fourth and fifth areas cleared.
			server.Api.AnswerNext("/quiz/quest/map", MapReply(1, Areas(1, 1, 3, 3, 3, 3)));
			server.Api.AnswerNext("/quiz/quest/map", MapReply(2, Areas(3, 3, 3, 3)));
			server.Api.AnswerNext("/quiz/quest/map", MapReply(3, Areas(3, 3, 3, 3, 3, 2, 1)));
			LocalSceneList list = new LocalSceneList((GameSceneBase)null);
			list.PushScene(new RemakeRecodeScene(list));
			Assert.True(Play.Until(() => { list.DoUpdate(); return list.Count == 0; }, 30000));

			clSaveData save = Relaunch();
			save.Import();
			Assert.Equal(new[] { 1, 3, 4, 6 }, Enumerable.Range(1, 8).Where(id => save.IsMapAnimEnd(id)));
			Assert.True(save.IsApperIslandDrama());
			// The island appears over the kingdom the next time the map shows it.
			Assert.Equal(2, Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(1, 0, AreaList(1, 1, 3, 3, 3, 3)));
		}

		[Fact]
		public void MapAnimationsComeInTheirOrderOnce()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			clSaveData save = Singleton<clSaveData>.Instance;
			List<QuestMap.Response.MapAreaInfo> cleared = AreaList(3, 3, 3, 3, 3, 3, 3);
			List<QuestMap.Response.MapAreaInfo> open = AreaList(2, 2, 2, 2, 2, 2, 2);

			Assert.Equal(new[] { -1, -1, -1, 6 }, new[] { global.GetNeadToDoMapAnimId(1, 0, open), global.GetNeadToDoMapAnimId(3, 0, open),
				global.GetNeadToDoMapAnimId(4, 0, open), global.GetNeadToDoMapAnimId(3, 1, open) });
			Assert.Equal(-1, global.GetNeadToDoMapAnimId(2, 0, cleared));

			// Each map's animations one after the other, each once it is marked played.
			int[][] expected = { new[] { 1 }, new[] { 3, 4, 5 }, new[] { 7, 8 } };
			int[] maps = { 1, 3, 4 };
			for (int m = 0; m < maps.Length; m++)
			{
				List<int> played = new List<int>();
				for (int id = global.GetNeadToDoMapAnimId(maps[m], 0, cleared); id != -1; id = global.GetNeadToDoMapAnimId(maps[m], 0, cleared))
				{
					played.Add(id);
					save.SetMapAnimEnd(id);
				}
				Assert.Equal(expected[m], played);
			}
			// The island's appearance over the kingdom waits for its drama.
			save.SetApperIslandDrama(true);
			Assert.Equal(2, global.GetNeadToDoMapAnimId(1, 0, cleared));
			// Only the area that opens an animation counts.
			Assert.Equal(-1, global.GetNeadToDoMapAnimId(4, 0, AreaList(3, 3, 3, 3, 2, 2)));
		}

		//--------------------------------------------------
		// Preference

		[Fact]
		public void PreferenceExportsImportsAndDeletesItsEntries()
		{
			Preference fresh = new Preference();
			fresh.Import();
			Assert.True(fresh.IsFirstBoot());

			Preference pref = new Preference();
			pref.AuthId = "auth-0006";
			pref.InviteCode = "Q6X-2048";
			pref.EndFirstBoot = 1;
			pref.Export();
			Relaunch();
			Assert.Equal("auth-0006", PlayerPrefs.GetString("UniqueId", null));
			Preference loaded = new Preference();
			loaded.Import();
			Assert.Equal(new object[] { "auth-0006", "Q6X-2048", 1 }, new object[] { loaded.AuthId, loaded.InviteCode, loaded.EndFirstBoot });
			Assert.False(loaded.IsFirstBoot());

			loaded.DeleteAll();
			Relaunch();
			Preference deleted = new Preference();
			deleted.Import();
			Assert.Equal(new object[] { string.Empty, string.Empty, 0 }, new object[] { deleted.AuthId, deleted.InviteCode, deleted.EndFirstBoot });
			Assert.True(deleted.IsFirstBoot());
		}
	}
}

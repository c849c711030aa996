/*
 * These tests drive GUI panels through their life: load, wait until ready, bring in, feed touches,
 * and read private state by field name through Play.Field. Phase and Root are the two lookups the
 * tests share: the panel's phase enum and the root view of its layout. Play.Until polls its
 * condition and returns whether it came true within the limit. The first two tests start
 * Play.Server() before loading; the third loads without it.
 */
using LanbeTix.Gfx;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	public class GuiPanelTests
	{
		private static emPhase Phase(clQGuiBase panel)
		{
			// The field is found by its name as a string, so renaming m_phase breaks these tests
			// only when they run.
			return Play.Field<emPhase>(panel, "m_phase");
		}

		private static AbsoluteLayout Root(clQGuiBase panel)
		{
			return Play.Field<Layout>(panel, "layout").Root;
		}

		[Fact]
		public void MenuButtonLoadsComesInTakesTouchesAndShowsItsNumber()
		{
			Play.Server();
			clQGuiMenuButton button = new clQGuiMenuButton();
			button.Load();
			Assert.True(Play.Until(button.IsReady));
			Assert.Equal(emPhase.OFF_00, Phase(button));

			button.In();
			// In() starts the "in_" animation at once; once the panel reaches ON_00, the root
			// turns to the "lo_" animation.
			Assert.Equal("in_", Play.Field<string>(Root(button), "m_anim"));
			Assert.True(Play.Until(() => Phase(button) == emPhase.ON_00));
			Assert.True(Root(button).enabled);
			Assert.Equal("lo_", Play.Field<string>(Root(button), "m_anim"));

			// Press, hold, lift on the button: on-edge, then off-edge.
			Play.Touch(TouchPhase.Began, 50, 50);
			Assert.True(button.GetOnEdge());
			Assert.Equal(emPhase.ANIM_GO, Phase(button));
			// Each poll also queues a Moved touch at the same point, so the finger stays down
			// while the test waits for ON_01. That is what makes IsHold true below.
			Assert.True(Play.Until(() => Phase(button) == emPhase.ON_01 || Play.Queue(TouchPhase.Moved, 50, 50)));
			Assert.True(button.IsHold());
			Play.Touch(TouchPhase.Ended, 50, 50);
			Assert.True(button.GetOffEdge());
			Assert.True(Play.Until(() => Phase(button) == emPhase.ON_00));

			// Press, then slide off: a release, and the button goes back to idle.
			Play.Touch(TouchPhase.Began, 50, 50);
			Assert.True(Play.Until(() => Phase(button) == emPhase.ON_01 || Play.Queue(TouchPhase.Moved, 50, 50)));
			// The finger moves to 300,500, away from the button at 50,50. This counts as a
			// release, not an off-edge.
			Play.Touch(TouchPhase.Moved, 300, 500);
			Assert.True(button.IsRelease());
			Assert.True(Play.Until(() => Phase(button) == emPhase.ON_00));

			// A disabled button ignores a press.
			button.Enable = false;
			Play.Touch(TouchPhase.Began, 50, 50);
			Assert.False(button.GetOnEdge());
			// The phase staying ON_00 shows that the disabled button did not go to ANIM_GO.
			Assert.Equal(emPhase.ON_00, Phase(button));

			button.SetNumber(42);
			AbsoluteLayout num = Root(Play.Field<clQGuiMenuNumber>(button, "of_num"));
			// Worked example: 42 puts the image main_num_04 in the tens view and main_num_02 in
			// the ones view. The single-digit view sw_num_num_1 stays hidden.
			Assert.Equal("main_num_04", ((ImageView)num.FindViewByExId("sw_num_num_10")).UVData.name);
			Assert.Equal("main_num_02", ((ImageView)num.FindViewByExId("sw_num_num_01")).UVData.name);
			Assert.False(num.FindViewByExId("sw_num_num_1").enabled);
			button.Delete();
		}

		[Fact]
		public void PanelWithMissingLayoutOrBundleNeverBecomesReadyNorDoesItsParent()
		{
			Play.Server();
			clQGuiBase noLayout = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
			noLayout.AddBundleFileInfo(new AssetBundleFileInfo { bundle = "Layout_main", layout = "main_sw_none_layout" });
			clQGuiBase noBundle = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
			noBundle.AddBundleFileInfo(new AssetBundleFileInfo { bundle = "Layout_none", layout = "none_layout" });
			clQGuiMenuNumber parent = new clQGuiMenuNumber();
			parent.AddChild("num_1", noLayout);
			clQGuiMenuNumber alone = new clQGuiMenuNumber();
			parent.Load();
			alone.Load();
			noBundle.Load();

			Assert.True(Play.Until(alone.IsReady));
			// The limit is 60 polls. The parent holds noLayout as a child, so it stays not ready
			// along with noLayout and noBundle. In contrast, alone, the same panel type with no
			// broken child, does become ready.
			Assert.False(Play.Until(() => parent.IsReady() || noLayout.IsReady() || noBundle.IsReady(), 60));
		}

		[Fact]
		public void TestPanelsLoadFromResourcesAndShow()
		{
			clQGuiTestBasic basic = new clQGuiTestBasic();
			clQGuiTestAspect aspect = new clQGuiTestAspect(enAspectTestType.FIT_C);
			basic.Load();
			aspect.Load();
			Assert.True(Play.Until(() => basic.IsReady() && aspect.IsReady()));

			basic.OneShot();
			Assert.Equal(emPhase.ANIM_ST, Phase(basic));
			Assert.Equal("st_", Play.Field<string>(Root(basic), "m_anim"));
			// The child m_child_01 starts its in-animation in the same call that starts the
			// parent's ANIM_ST.
			Assert.Equal(emPhase.ANIM_IN, Phase(Play.Field<clQGuiBase>(basic, "m_child_01")));
			Assert.True(Play.Until(() => Phase(basic) == emPhase.OFF_00));
			// Once the panel is back at OFF_00, a second OneShot starts ANIM_ST again.
			basic.OneShot();
			Assert.Equal(emPhase.ANIM_ST, Phase(basic));

			aspect.In();
			Assert.True(Play.Until(() => Phase(aspect) == emPhase.ON_00));
			Assert.True(Root(aspect).IsVisible);
		}
	}
}

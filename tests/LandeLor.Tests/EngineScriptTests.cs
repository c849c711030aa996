using UnityEngine;
using Xunit;

// The engine stand-in holds one scene for the whole process, as the engine does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LandeLor.Tests
{
	public class EngineScriptTests
	{
		private static chara_eye_animation MakeEye(int matNo, float boneScaleX, out Material[] materials)
		{
			GameObject bone = new GameObject("dummy_bone");
			bone.transform.localScale = new Vector3(boneScaleX, 1f, 1f);
			GameObject chara = new GameObject("chara");
			materials = new[] { new Material("body"), new Material("eye") };
			foreach (Material m in materials)
			{
				m.SetColor("_MainColor", new Color(0.2f, 0.4f, 0.6f, 1f));
			}
			chara.AddComponent<Renderer>().materials = materials;
			chara_eye_animation eye = chara.AddComponent<chara_eye_animation>();
			eye.matNo = matNo;
			eye.dummyBone = bone;
			return eye;
		}

		[Fact]
		public void EyeAlphaIsTwiceTheBoneScaleEachFrame()
		{
			Material[] materials;
			chara_eye_animation eye = MakeEye(1, 0.3f, out materials);

			Engine.Frame();
			Color eyeColor = materials[1].GetColor("_MainColor");
			// 0.3 x 2 = 0.6 goes into the alpha only: r, g and b keep their values, and material 0
			// keeps alpha 1.
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.6f), eyeColor);
			Assert.Equal(1f, materials[0].GetColor("_MainColor").a);

			// With y and z changed as well, the alpha still follows x: 0.5 x 2 = 1.
			eye.dummyBone.transform.localScale = new Vector3(0.5f, 2f, 2f);
			Engine.Frame();
			Assert.Equal(1f, materials[1].GetColor("_MainColor").a);
		}

		[Fact]
		public void EyeWithMatNoPastTheLastMaterialChangesNothing()
		{
			Material[] materials;
			// matNo 2 lies past the last of the two materials (indices 0 and 1), and the frame
			// leaves every colour as it was set.
			MakeEye(2, 0.1f, out materials);

			Engine.Frame();

			Assert.All(materials, m => Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), m.GetColor("_MainColor")));
		}

		[Fact]
		public void SortingLayerReachesEveryRendererOnAwakeAndOnSet()
		{
			GameObject go = new GameObject("sprite");
			Renderer[] renderers = { go.AddComponent<Renderer>(), go.AddComponent<Renderer>() };
			foreach (Renderer r in renderers)
			{
				r.sortingLayerName = "UI";
				r.sortingOrder = 7;
			}

			SortingLayer sorting = go.AddComponent<SortingLayer>();
			// Adding the component already resets both renderers to "Default" and 0, before any
			// frame has run.
			Assert.All(renderers, r => Assert.Equal(("Default", 0), (r.sortingLayerName, r.sortingOrder)));

			sorting.LayerName = "Front";
			sorting.OrderInLayer = 3;
			// The values set on the component reach the renderers only after a frame.
			Engine.Frame();
			Assert.All(renderers, r => Assert.Equal(("Front", 3), (r.sortingLayerName, r.sortingOrder)));
		}
	}
}

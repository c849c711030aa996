using System.Collections.Generic;
using UnityEngine;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// Draws the GUI layers over the scene through the top view camera, with a letter box around
	/// the canvas and a fade per layer. The engine stand-in draws nothing, so this holds what it
	/// would draw with.
	/// </summary>
	public class PostRenderManager : SingletonMonoBehaviour<PostRenderManager>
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

		/// <summary>Where the canvas starts on the screen.</summary>
		public static Vector2 offset = Vector2.zero;

		// The opacity each layer fades to.
		private static Dictionary<emGuiLayer, float> s_fade = new Dictionary<emGuiLayer, float>();

		private Camera m_topViewRenderer;
		private bool m_letterBox = true;

		/// <summary>The camera that draws the GUI over the scene.</summary>
		public Camera TopViewRenderer
		{
			get
			{
				if (m_topViewRenderer == null)
				{
					m_topViewRenderer = new GameObject("TopViewRenderer").AddComponent<Camera>();
				}
				return m_topViewRenderer;
			}
		}

		/// <summary>Whether the bars around the canvas are drawn.</summary>
		public void SetLetterBoxDisplay(bool flag)
		{
			m_letterBox = flag;
		}

		public static void FadeOut(emGuiLayer layer)
		{
			s_fade[layer] = 0f;
		}

		public static void FadeIn(emGuiLayer layer)
		{
			s_fade[layer] = 1f;
		}
	}
}

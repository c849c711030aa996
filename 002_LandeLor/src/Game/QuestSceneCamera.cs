using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// The cameras of the quest scene, a component on its "Main Camera" object: the main camera
	/// that films the field, and the top camera that films the TopCamera layer over it (charge
	/// magic close-ups). The top camera is the serialized one, else a child named "TopCamera";
	/// a scene without one gets one made here.
	/// </summary>
	public class QuestSceneCamera : MonoBehaviour
	{
		private const string TOP_CAMERA_NAME = "TopCamera";

		private static QuestSceneCamera m_instance = null;

		/// <summary>
		/// Resolved lazily through the "Main Camera" object, as QuestScene.Instance is.
		/// </summary>
		public static QuestSceneCamera Instance
		{
			get
			{
				if (m_instance == null)
				{
					GameObject obj = GameObject.Find("Main Camera");
					if (obj != null)
					{
						m_instance = obj.GetComponent<QuestSceneCamera>();
					}
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Only clears the cached reference, on leaving the scene.
		/// </summary>
		public static void Dispose()
		{
			m_instance = null;
		}

		[SerializeField]
		Camera m_topCamera;

		Camera m_mainCamera;

		public Camera MainCamera
		{
			get { return m_mainCamera; }
		}

		public Camera TopCamera
		{
			get { return m_topCamera; }
		}

		void Awake()
		{
			m_mainCamera = GetComponent<Camera>();
			if (m_mainCamera == null)
			{
				m_mainCamera = gameObject.AddComponent<Camera>();
			}
			if (m_topCamera == null)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					if (child.name == TOP_CAMERA_NAME)
					{
						m_topCamera = child.GetComponent<Camera>();
					}
				}
			}
			if (m_topCamera == null)
			{
				GameObject obj = new GameObject(TOP_CAMERA_NAME);
				obj.transform.parent = transform;
				obj.transform.localPosition = Vector3.zero;
				m_topCamera = obj.AddComponent<Camera>();
				m_topCamera.cullingMask = 1 << BelratorGlobal.Layer.TopCamera;
			}
		}

		/// <summary>
		/// Turns the main and the top camera on or off.
		/// </summary>
		public void Switch(bool mainEnable, bool topEnable)
		{
			m_mainCamera.enabled = mainEnable;
			m_topCamera.enabled = topEnable;
		}
	}
}

using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// A model on the battle field: the component sits on the model's root object, and m_model is
	/// that object. Placeholder art is a plain GameObject tree; the model finds its nodes by name.
	/// </summary>
	public class ModelBase : MonoBehaviour
	{
		protected GameObject m_model;

		public GameObject Model
		{
			get { return m_model; }
		}

		/// <summary>
		/// Puts the model and every object under it on the layer.
		/// </summary>
		public void SetLayer(int layer)
		{
			if (m_model != null)
			{
				SetLayer(m_model, layer);
			}
		}

		private static void SetLayer(GameObject obj, int layer)
		{
			obj.layer = layer;
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				SetLayer(obj.transform.GetChild(i).gameObject, layer);
			}
		}

		/// <summary>
		/// The first node of that name in the model's tree, the root included; null when none.
		/// </summary>
		public Transform FindNode(string name)
		{
			if (m_model == null)
			{
				return null;
			}
			return FindNode(m_model.transform, name);
		}

		private static Transform FindNode(Transform node, string name)
		{
			if (node.name == name)
			{
				return node;
			}
			for (int i = 0; i < node.childCount; i++)
			{
				Transform found = FindNode(node.GetChild(i), name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public virtual void SetActive(bool enable)
		{
			if (m_model != null)
			{
				m_model.SetActive(enable);
			}
		}
	}
}

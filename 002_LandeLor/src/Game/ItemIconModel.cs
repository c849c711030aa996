using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// An item dropped on the field (treasure round and enemy drops): a copy of an item prefab of
	/// Mdl_Treasures (drop_chara, drop_material, drop_coin), or of the item_motion prefab when
	/// no prefab is named. It plays the prefab's own clip and stays until released.
	/// </summary>
	public class ItemIconModel : ModelBase
	{
		/// <summary>
		/// The item_motion prefab of the quest's data manager.
		/// </summary>
		public static ItemIconModel Create(Vector3 pos, Quaternion rot, float scale)
		{
			return Create(QuestDataManager.Instance.ItemMotionPrefab, pos, rot, scale);
		}

		/// <summary>
		/// Null, with an error logged, when the prefab is not loaded.
		/// </summary>
		public static ItemIconModel Create(GameObject prefab, Vector3 pos, Quaternion rot, float scale)
		{
			if (prefab == null)
			{
				Debug.LogError("ItemIconModel: no item prefab");
				return null;
			}
			GameObject obj = Object.Instantiate(prefab, pos, rot) as GameObject;
			if (obj == null)
			{
				return null;
			}
			obj.transform.localScale = prefab.transform.localScale * scale;
			obj.SetActive(true);
			ItemIconModel item = obj.AddComponent<ItemIconModel>();
			item.m_model = obj;
			if (obj.animation != null && obj.animation.clip != null)
			{
				obj.animation.Play();
			}
			return item;
		}
	}
}

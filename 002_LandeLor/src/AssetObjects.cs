using System.Collections.Generic;

namespace LandeLor
{
	/// <summary>
	/// The assets of a loaded bundle.
	/// </summary>
	public class AssetObjects
	{
		public List<UnityEngine.Object> Objects = new List<UnityEngine.Object>();

		public int Count
		{
			get { return Objects.Count; }
		}

		public UnityEngine.Object this[int index]
		{
			get { return Objects[index]; }
		}

		/// <summary>The first asset of that name; null when none.</summary>
		public UnityEngine.Object this[string name]
		{
			get { return Find<UnityEngine.Object>(name); }
		}

		/// <summary>The asset of that name and type; null when none.</summary>
		public T Find<T>(string name) where T : UnityEngine.Object
		{
			foreach (UnityEngine.Object o in Objects)
			{
				if (o is T && o.name == name)
				{
					return (T)o;
				}
			}
			return null;
		}
	}
}

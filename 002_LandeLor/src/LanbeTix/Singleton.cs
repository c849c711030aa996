namespace LanbeTix
{
	/// <summary>
	/// One instance per type, made on first use.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new T();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// Makes a fresh instance in place of the current one.
		/// </summary>
		public static T Create()
		{
			s_instance = new T();
			return s_instance;
		}
	}
}

namespace LandeLor.Game
{
	/// <summary>
	/// What went wrong while the data cache was set up (DataCacheControler.Error).
	/// </summary>
	public class DataError
	{
		/// <summary>The file or folder that failed.</summary>
		public string Name { get; private set; }

		public string Message { get; private set; }

		public DataError(string name, string message)
		{
			Name = name;
			Message = message;
		}

		public override string ToString()
		{
			return Name + ": " + Message;
		}
	}
}

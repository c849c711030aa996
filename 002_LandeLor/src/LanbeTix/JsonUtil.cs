using LitJson;

namespace LanbeTix
{
	/// <summary>
	/// Reads a member of a JSON object, or a default when it is missing.
	/// </summary>
	public static class JsonUtil
	{
		public static JsonData GetObject(JsonData data, string key)
		{
			if (data == null || !data.IsObject || !data.ContainsKey(key))
			{
				return null;
			}
			return data[key];
		}

		/// <summary>
		/// A number, or a string holding one.
		/// </summary>
		public static int GetInt(JsonData data, string key, int def)
		{
			JsonData value = GetObject(data, key);
			int result;
			if (value == null)
			{
				return def;
			}
			if (value.IsInt)
			{
				return (int)value;
			}
			if (value.IsString && int.TryParse((string)value, out result))
			{
				return result;
			}
			return def;
		}

		/// <summary>
		/// A string, or the text of any other value.
		/// </summary>
		public static string GetString(JsonData data, string key, string def)
		{
			JsonData value = GetObject(data, key);
			if (value == null)
			{
				return def;
			}
			return value.IsString ? (string)value : value.ToString();
		}
	}
}

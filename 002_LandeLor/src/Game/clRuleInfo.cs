namespace LandeLor.Game
{
	/// <summary>
	/// Rules the server enforces that the client checks before sending.
	/// </summary>
	public class clRuleInfo
	{
		private int m_user_name_length = 10;

		/// <summary>Longest user name, in characters.</summary>
		public int UserNameLength
		{
			get { return m_user_name_length; }
			set { m_user_name_length = value; }
		}
	}
}

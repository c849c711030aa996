using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// A number drawn with digit sprites, one image view a digit from the ones up. Each digit has
	/// two views: the first for a right-aligned number, the second (may be null) for the place it
	/// takes when a number of odd length is centred. A digit's sprite is the prefix followed by
	/// the digit; the sign sprite (none when empty) goes left of a negative number.
	/// </summary>
	public class NumView
	{
		private int m_digits;
		private ImageView[,] m_views;
		private TexUVList m_uvList;
		private string m_prefix = "";
		private string m_sign = "";
		private int m_num;
		private bool m_enable = true;

		/// <summary>False: right-aligned.</summary>
		public bool IsCentering { get; set; }

		public NumView(int digits, ImageView[,] views, TexUVList uvList)
		{
			m_digits = digits;
			m_views = views;
			m_uvList = uvList;
		}

		public void SetTextureName(string digitPrefix, string signUv)
		{
			m_prefix = digitPrefix;
			m_sign = signUv;
			Draw();
		}

		public void SetNum(int num)
		{
			m_num = num;
			Draw();
		}

		public void SetEnable(bool flag)
		{
			m_enable = flag;
			Draw();
		}

		private void Draw()
		{
			string text = System.Math.Abs((long)m_num).ToString();
			int length = text.Length + ((m_num < 0 && m_sign != "") ? 1 : 0);
			int column = (IsCentering && length % 2 == 1) ? 1 : 0;
			for (int i = 0; i < m_digits; i++)
			{
				for (int c = 0; c < 2; c++)
				{
					ImageView view = m_views[i, c];
					if (view == null)
					{
						continue;
					}
					view.enabled = m_enable && c == column && i < length;
					if (view.enabled)
					{
						string uv = (i < text.Length) ? m_prefix + text[text.Length - 1 - i] : m_sign;
						view.SetTexture(m_uvList, (m_uvList == null) ? null : m_uvList.GetUVData(uv));
					}
				}
			}
		}
	}
}

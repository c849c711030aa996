namespace LanbeTix.Gfx
{
	/// <summary>
	/// A 2D affine matrix: two rows of three (scale and turn, then move).
	/// </summary>
	public struct Matrix23
	{
		public float m00, m01, m02;
		public float m10, m11, m12;

		/// <summary>A matrix that scales by the value and moves nothing.</summary>
		public Matrix23(float scale)
		{
			m00 = scale;
			m01 = 0f;
			m02 = 0f;
			m10 = 0f;
			m11 = scale;
			m12 = 0f;
		}
	}
}

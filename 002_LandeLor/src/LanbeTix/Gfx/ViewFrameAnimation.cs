namespace LanbeTix.Gfx
{
	/// <summary>
	/// How far a view's animation has run: AnimCount frames at FrameSec frames a time unit (the
	/// layout tool's unit is one frame).
	/// </summary>
	public class ViewFrameAnimation
	{
		public float AnimCount;
		public float FrameSec = 1f;
	}
}

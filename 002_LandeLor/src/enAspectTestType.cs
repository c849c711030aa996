namespace LandeLor
{
	/// <summary>
	/// The aspect test layouts, in the order of their layout names in clQGuiTestAspect.
	/// </summary>
	public enum enAspectTestType
	{
		OUTVIEW,
		FIT_T,
		FIT_R,
		FIT_L,
		FIT_C,
		FIT_B,
		FIT_ALL,
	}
}

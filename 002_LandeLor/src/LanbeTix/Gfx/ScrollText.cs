namespace LanbeTix.Gfx
{
	/// <summary>
	/// A text view whose text scrolls through its frame.
	/// </summary>
	public class ScrollText : TextView
	{
	}
}

using System;
using System.Globalization;
using System.Text;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// Fills and adapts texts and names for the player's region. A message marks the places to fill
	/// as "{%num}" (numbers), "{%str}" (words) and "{%name}" (another player's name); each value
	/// fills the first place left.
	/// </summary>
	public class TextReplace : Singleton<TextReplace>
	{
		private const string NUM_TAG = "{%num}";
		private const string STR_TAG = "{%str}";
		private const string NAME_TAG = "{%name}";

		/// <summary>The name of the region's own version of a texture pack.</summary>
		public string AddRegionName(string packName)
		{
			return packName + "_" + AppEnvAlt.Region.ToLower();
		}

		/// <summary>The text with its "{%num}" places filled by the values, in order.</summary>
		public string Num(string text, params object[] values)
		{
			if (values == null)
			{
				return text;
			}
			foreach (object value in values)
			{
				text = ReplaceFirst(text, NUM_TAG, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			return text;
		}

		/// <summary>The text with its first "{%str}" place filled.</summary>
		public string Str(string text, string value)
		{
			return ReplaceFirst(text, STR_TAG, value);
		}

		/// <summary>The text with its "{%name}" places filled by the other player's name.</summary>
		public string OtherUsername(string text, string userName)
		{
			return text == null ? null : text.Replace(NAME_TAG, userName ?? string.Empty);
		}

		/// <summary>
		/// A player name as the game keeps it: on one line, without control characters or spaces at
		/// its ends, at most maxLength characters.
		/// </summary>
		public string NameNormalize(string name, int maxLength)
		{
			return Cut(RemoveControls(name, false).Trim(), maxLength);
		}

		/// <summary>
		/// A profile comment as the game keeps it: line breaks become spaces, other control
		/// characters go, at most maxLength characters.
		/// </summary>
		public string CommentNormalize(string comment, int maxLength)
		{
			return Cut(RemoveControls(comment, true).Trim(), maxLength);
		}

		private static string ReplaceFirst(string text, string tag, string value)
		{
			if (text == null)
			{
				return null;
			}
			int at = text.IndexOf(tag, StringComparison.Ordinal);
			if (at < 0)
			{
				return text;
			}
			return text.Substring(0, at) + (value ?? string.Empty) + text.Substring(at + tag.Length);
		}

		private static string RemoveControls(string text, bool breaksAsSpaces)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == '\n' || c == '\r')
				{
					if (breaksAsSpaces)
					{
						result.Append(' ');
					}
				}
				else if (!char.IsControl(c))
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		// Counted in characters as the reader sees them, so a surrogate pair is never split.
		private static string Cut(string text, int maxLength)
		{
			StringInfo info = new StringInfo(text);
			if (maxLength < 0 || info.LengthInTextElements <= maxLength)
			{
				return text;
			}
			return info.SubstringByTextElements(0, maxLength);
		}
	}
}

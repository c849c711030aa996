using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace ExcelDataStructure
{
	/// <summary>
	/// Reads a master table exported from the design sheets: UTF-8 text, one row a line, fields
	/// separated by tabs, and a first line naming the fields. A name is the row class's field name,
	/// with or without its "m_" prefix ("m_rarity" or "rarity"). Blank lines are skipped, columns
	/// the class lacks are ignored, and an empty cell or a missing column leaves the field at 0.
	/// The rows come back in file order.
	/// </summary>
	public static class TableReader
	{
		private const char SEPARATOR = '\t';

		public static T[] Read<T>(byte[] data) where T : class, new()
		{
			List<T> rows = new List<T>();
			if (data == null || data.Length == 0)
			{
				return rows.ToArray();
			}

			string text = Encoding.UTF8.GetString(data);
			// A byte order mark at the head would stick to the first field name.
			text = text.TrimStart('\uFEFF');
			string[] lines = text.Split('\n');

			FieldInfo[] columns = null;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Trim().Length == 0)
				{
					continue;
				}
				string[] cells = line.Split(SEPARATOR);
				if (columns == null)
				{
					columns = FindColumns(typeof(T), cells);
					continue;
				}

				T row = new T();
				for (int c = 0; c < columns.Length && c < cells.Length; c++)
				{
					if (columns[c] == null)
					{
						continue;
					}
					try
					{
						columns[c].SetValue(row, ToValue(columns[c].FieldType, cells[c]));
					}
					catch (FormatException)
					{
						throw new FormatException(typeof(T).Name + ": line " + (i + 1) + ", field " + columns[c].Name + ": \"" + cells[c] + "\" is not a " + columns[c].FieldType.Name);
					}
					catch (OverflowException)
					{
						throw new FormatException(typeof(T).Name + ": line " + (i + 1) + ", field " + columns[c].Name + ": \"" + cells[c] + "\" is out of range");
					}
				}
				rows.Add(row);
			}
			return rows.ToArray();
		}

		/// <summary>
		/// The field each header name stands for; null for a name the class does not have.
		/// </summary>
		private static FieldInfo[] FindColumns(Type type, string[] names)
		{
			FieldInfo[] columns = new FieldInfo[names.Length];
			for (int c = 0; c < names.Length; c++)
			{
				string name = names[c].Trim();
				if (name.Length == 0)
				{
					continue;
				}
				FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
				if (field == null && !name.StartsWith("m_"))
				{
					field = type.GetField("m_" + name, BindingFlags.Public | BindingFlags.Instance);
				}
				columns[c] = field;
			}
			return columns;
		}

		private static object ToValue(Type type, string cell)
		{
			string s = cell.Trim();
			if (type == typeof(string))
			{
				return cell;
			}
			if (type == typeof(byte[]))
			{
				// Message ids are kept as the bytes of their UTF-8 text.
				return Encoding.UTF8.GetBytes(s);
			}
			if (s.Length == 0)
			{
				return Activator.CreateInstance(type);
			}
			if (type == typeof(bool))
			{
				return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
			}
			if (type == typeof(float))
			{
				return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			if (type == typeof(double))
			{
				return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		}
	}
}

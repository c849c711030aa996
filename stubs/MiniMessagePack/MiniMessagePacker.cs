// Replacement for the MiniMessagePack library, handing on to the MessagePack package (2.5.307):
// its writer and reader do the encoding. Values come back as the game's code reads them: a map
// as Dictionary<object,object>, an array as List<object>, every integer as long (one above
// long.MaxValue as ulong), a string as string, binary as byte[], a float as double, nil as null.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using MessagePack;

namespace MiniMessagePack
{
	public class MiniMessagePacker
	{
		public MiniMessagePacker()
		{
		}

		/// <summary>
		/// Encodes a value: null, bool, any integer, float, double, string, byte[], a dictionary
		/// (as a map) or any other enumerable (as an array) of such values.
		/// </summary>
		public byte[] Pack(object o)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			Write(ref writer, o);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		/// <summary>
		/// Decodes the first value of the bytes; null when they are no readable MessagePack.
		/// </summary>
		public object Unpack(byte[] buf)
		{
			if (buf == null || buf.Length == 0)
			{
				return null;
			}
			try
			{
				MessagePackReader reader = new MessagePackReader(new ReadOnlyMemory<byte>(buf));
				return Read(ref reader);
			}
			catch (Exception e) when (e is MessagePackSerializationException || e is System.IO.EndOfStreamException || e is InvalidOperationException || e is OverflowException)
			{
				return null;
			}
		}

		private static void Write(ref MessagePackWriter writer, object o)
		{
			switch (o)
			{
				case null:
					writer.WriteNil();
					return;
				case bool b:
					writer.Write(b);
					return;
				case string s:
					writer.Write(s);
					return;
				case byte[] bytes:
					writer.Write(bytes);
					return;
				case float f:
					writer.Write(f);
					return;
				case double d:
					writer.Write(d);
					return;
				case ulong ul:
					writer.Write(ul);
					return;
				case sbyte _:
				case byte _:
				case short _:
				case ushort _:
				case int _:
				case uint _:
				case long _:
					writer.Write(Convert.ToInt64(o));
					return;
				case Enum e:
					writer.Write(Convert.ToInt64(e));
					return;
				case IDictionary map:
					writer.WriteMapHeader(map.Count);
					foreach (DictionaryEntry entry in map)
					{
						Write(ref writer, entry.Key);
						Write(ref writer, entry.Value);
					}
					return;
				case ICollection collection:
					writer.WriteArrayHeader(collection.Count);
					foreach (object item in collection)
					{
						Write(ref writer, item);
					}
					return;
				case IEnumerable sequence:
					List<object> items = new List<object>();
					foreach (object item in sequence)
					{
						items.Add(item);
					}
					Write(ref writer, items);
					return;
			}
			throw new ArgumentException("MiniMessagePacker cannot pack a " + o.GetType().FullName);
		}

		private static object Read(ref MessagePackReader reader)
		{
			switch (reader.NextMessagePackType)
			{
				case MessagePackType.Nil:
					reader.ReadNil();
					return null;
				case MessagePackType.Boolean:
					return reader.ReadBoolean();
				case MessagePackType.Integer:
					if (reader.NextCode == MessagePackCode.UInt64)
					{
						ulong value = reader.ReadUInt64();
						if (value <= long.MaxValue)
						{
							return (long)value;
						}
						return value;
					}
					return reader.ReadInt64();
				case MessagePackType.Float:
					return reader.ReadDouble();
				case MessagePackType.String:
					return reader.ReadString();
				case MessagePackType.Binary:
					return reader.ReadBytes().Value.ToArray();
				case MessagePackType.Array:
				{
					int count = reader.ReadArrayHeader();
					List<object> list = new List<object>(count);
					for (int i = 0; i < count; i++)
					{
						list.Add(Read(ref reader));
					}
					return list;
				}
				case MessagePackType.Map:
				{
					int count = reader.ReadMapHeader();
					Dictionary<object, object> map = new Dictionary<object, object>(count);
					for (int i = 0; i < count; i++)
					{
						object key = Read(ref reader);
						object value = Read(ref reader);
						// A nil key cannot index a dictionary, and a repeated key keeps its last value.
						if (key != null)
						{
							map[key] = value;
						}
					}
					return map;
				}
				case MessagePackType.Extension:
					reader.Skip();
					return null;
			}
			throw new MessagePackSerializationException("Unreadable MessagePack code " + reader.NextCode);
		}
	}
}

// Replacement for the native plugin's save obfuscation (NativePlugin.DataObfuscation), which the
// project does not hold: clSaveData calls Encrypt and Decrypt with its key on the save's bytes.
// A plain reversible XOR stream of its own, not the plugin's scheme.
namespace NativePlugin
{
	/// <summary>
	/// Hides the bytes of a save from plain view: each byte is XORed with a stream made from the
	/// key and with the byte written before it, so one changed byte changes all that follow.
	/// Decrypt with the same key gives the bytes back.
	/// </summary>
	public static class DataObfuscation
	{
		/// <summary>
		/// Encodes the bytes from offset on: length of them, or all to the end when it is 0.
		/// </summary>
		public static void Encrypt(int key, ref byte[] buf, int offset, int length = 0)
		{
			uint state = Seed(key);
			byte prev = (byte)key;
			int end = End(buf, offset, length);
			for (int i = offset; i < end; i++)
			{
				buf[i] = (byte)(buf[i] ^ Next(ref state) ^ prev);
				prev = buf[i];
			}
		}

		public static void Decrypt(int key, ref byte[] buf, int offset, int length = 0)
		{
			uint state = Seed(key);
			byte prev = (byte)key;
			int end = End(buf, offset, length);
			for (int i = offset; i < end; i++)
			{
				byte coded = buf[i];
				buf[i] = (byte)(coded ^ Next(ref state) ^ prev);
				prev = coded;
			}
		}

		private static int End(byte[] buf, int offset, int length)
		{
			return length == 0 ? buf.Length : System.Math.Min(buf.Length, offset + length);
		}

		// xorshift32 needs a state other than 0.
		private static uint Seed(int key)
		{
			uint state = (uint)key ^ 0x9E3779B9u;
			return state == 0 ? 1u : state;
		}

		private static byte Next(ref uint state)
		{
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			return (byte)(state >> 24);
		}
	}
}

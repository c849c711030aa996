// Replacement for the Blake2Sharp library, handing on to Konscious.Security.Cryptography.Blake2
// (1.1.1), whose HMACBlake2B without a key is plain BLAKE2b.
using System;
using Konscious.Security.Cryptography;

namespace Blake2Sharp
{
	public static class Blake2B
	{
		/// <summary>Unkeyed BLAKE2b of the data, as long as the config asks.</summary>
		public static byte[] ComputeHash(byte[] data, Blake2BConfig config)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			int size = (config != null) ? config.OutputSizeInBytes : 64;
			if (size < 1 || size > 64)
			{
				throw new ArgumentOutOfRangeException("config", "OutputSizeInBytes must be 1 to 64.");
			}
			using (HMACBlake2B blake2b = new HMACBlake2B(size * 8))
			{
				return blake2b.ComputeHash(data);
			}
		}
	}
}

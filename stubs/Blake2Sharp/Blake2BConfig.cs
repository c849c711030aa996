// Replacement for the Blake2Sharp library, handing on to Konscious.Security.Cryptography.Blake2
// (1.1.1): the settings of one unkeyed BLAKE2b hash.
namespace Blake2Sharp
{
	public sealed class Blake2BConfig
	{
		/// <summary>Length of the digest, 1 to 64 bytes (64 unless set).</summary>
		public int OutputSizeInBytes { get; set; }

		public Blake2BConfig()
		{
			OutputSizeInBytes = 64;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.SystemInfo): the device is this machine, with the
// memory of a mid-range phone, so a run takes the same paths on any machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// As the engine gives it on Android: 32 hex digits of an MD5, here of this machine's and this
		// user's names, so it stays the same from run to run.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		// Megabytes of memory: 2 GB.
		public static int systemMemorySize
		{
			get { return 2048; }
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.UnityException): an error the engine throws.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}

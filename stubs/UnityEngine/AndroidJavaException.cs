// Stand-in for the Unity engine (UnityEngine.AndroidJavaException): a Java exception thrown through
// a call of AndroidJavaObject, such as a class or method that the device does not have.
using System;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}
}

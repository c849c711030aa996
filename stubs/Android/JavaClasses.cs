// Stand-in for the device's Java classes: the names that AndroidJavaClass is given, and the C#
// classes that stand in for them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	internal static class JavaClasses
	{
		private static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
			{ "jp.co.belletra.asdk.billing.BillingManager", typeof(BillingManager) },
		};

		// As Java does for a class it does not have: ClassNotFoundException.
		internal static Type Find(string className)
		{
			Type type;
			if (className == null || !s_classes.TryGetValue(className, out type))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			return type;
		}
	}
}

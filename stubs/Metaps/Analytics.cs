// Stand-in for the Metaps analytics SDK: it reaches no service. An event is written to standard
// output as it would be sent.
using System;

namespace Metaps
{
	public static class Analytics
	{
		public static void TrackEvent(string category, string name)
		{
			Console.WriteLine("Metaps TrackEvent " + category + " " + name);
		}
	}
}

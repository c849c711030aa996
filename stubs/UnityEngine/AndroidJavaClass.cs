// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass): a Java class of the device, found
// by name among the device's classes (stubs/Android); a name it does not have throws, as Java
// throws for a missing class.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Android.JavaClasses.Find(className), null)
		{
		}
	}
}

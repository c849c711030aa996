// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled and
// disabled; turning it on or off on an active object sends OnEnable or OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				if (m_awoken && !m_destroyed && gameObject.activeInHierarchy)
				{
					if (value)
					{
						Engine.Enable(this);
					}
					else
					{
						Engine.Disable(this);
					}
				}
			}
		}
	}
}

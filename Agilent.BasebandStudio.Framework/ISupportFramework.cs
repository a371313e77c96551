using System;
using System.Drawing;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Interface a module implements so that the framework can host it:
	/// persistence, hardware system handling, tree nodes and run control.
	/// </summary>
	public interface ISupportFramework
	{
		/// <summary>
		/// The stream parameters are XML readers and writers, not raw streams, so implementations
		/// read and write XML nodes directly.
		/// </summary>
		void Import(System.Xml.XmlReader stream);
		void Export(System.Xml.XmlWriter stream);

		void Reset();

		void SetHardwareSystem(Base_HwSystem system);
		Base_HwSystem GetHardwareSystem();

		Capability[] GetCapabilities();
		DemoCapability[] GetDemoCapabilities();

		Image GetSystemDataFlowImage();
		string GetStartupSystemName();

		void Start();
		void Stop();

		FrameworkTreeNodeBase[] GetNodes();

		void RefreshControls();

		/// <summary>
		/// Read-only here; each implementation decides when its own state counts as changed.
		/// </summary>
		bool IsDirty
		{
			get;
		}

		void Exit();

		event EventHandler StartCompleted;
		event EventHandler RevertToSimulatedHw;
		event EventHandler NeedToRefreshControls;
	}
}

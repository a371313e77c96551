using System;
using System.Xml;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Licensing2;
using System.Xml.Serialization;
using System.Drawing;


namespace Agilent.BasebandStudio.Framework
{
	#region public class ComponentBase : ISupportFramework
	/// <summary>
	/// This is a no-op default implementation, so a component overrides only the members it needs.
	/// </summary>
	public class ComponentBase : ISupportFramework
	{
		/// <summary> holds the HW configured for the component</summary>
		protected Base_HwSystem m_currentSystem;

		/// <summary> 
		/// This method is called by the framework in order to export the 
		/// settings of the component so they can later be written down to file
		/// </summary>
		/// <param name="stream"></param> <seealso cref="System.Xml.XmlWriter"/>
		public virtual void Export(XmlWriter stream)
		{
		}
	
		/// <summary> This method is called by the framework in order to import the settings
		/// for the instrument and recreate the control state
		/// </summary>
		/// <param name="stream"></param> <seealso cref="System.Xml.XmlReader"/>
		public virtual void Import(XmlReader stream)
		{
		}
	
		public virtual void Reset()
		{
		}
	
		/// <summary>
		/// Sets the HW system configured for the component
		/// </summary>
		public virtual void SetHardwareSystem(Base_HwSystem system)
		{
			// The system is stored unchecked, and null is accepted.
			m_currentSystem = system;
		}

		public virtual Base_HwSystem GetHardwareSystem()
		{
			return m_currentSystem;
		}

		/// <summary>
		/// This method is called by the framework in order to retrieve capabilities
		/// component handles
		/// </summary>
		/// <returns>array of capabilities</returns> <seealso cref="Agilent.BasebandStudio.HwSystem.Capability"/>
		public virtual Capability[] GetCapabilities()
		{
			// The default is null, not an empty array, so callers see null when a component
			// declares no capabilities.
			return null;
		}
	
		/// <summary>
		/// This method is called by the framework in order to retrieve default system name
		/// component handles
		/// </summary>
		/// <returns>default system name</returns>
		public virtual string  GetStartupSystemName()
		{
			// The default is an empty name.
			return "";
		}
	
		public virtual void Start()
		{
		}

		public virtual void Stop()
		{
		}
	
		public virtual void Exit()
		{
		}
	
		/// <summary> This method is called by the framework in order to retrieve 
		/// information about demo capabilities the instrument
		/// handles
		/// </summary>
		/// <returns>array of capabilities</returns> <seealso cref="Agilent.BasebandStudio.HwSystem.DemoCapability"/>
		public virtual DemoCapability[] GetDemoCapabilities()
		{
			// The default is null, not an empty array.
			return null;
		}
	
		/// <summary>
		/// This method is called in order to retrieve the framework tree nodes
		/// created by the controller and instrument
		/// </summary>
		/// <returns>array of framework tree nodes</returns> <seealso cref="Agilent.BasebandStudio.Framework.FrameworkTreeNodeBase"/>
		public virtual FrameworkTreeNodeBase[] GetNodes()
		{
			// The default is null, not an empty array.
			return null;
		}
	
		public virtual Image GetSystemDataFlowImage()
		{
			return null;
		}
	
		public virtual bool IsDirty
		{
			get
			{
				// The default always reports no unsaved changes.
				return false;
			}
		}
	
		public virtual void  RefreshControls()
		{
		}
	
		public event System.EventHandler StartCompleted; 
		protected void OnStartCompleted()
		{
			if (StartCompleted != null)
				StartCompleted(this, EventArgs.Empty);
		}
	
		public event System.EventHandler RevertToSimulatedHw; 
		protected void OnRevertToSimulatedHw()
		{
			if (RevertToSimulatedHw != null)
				RevertToSimulatedHw(this, EventArgs.Empty);
		}
	
		public event System.EventHandler NeedToRefreshControls;
		protected void OnNeedToRefreshControls()
		{
			if (NeedToRefreshControls != null)
				NeedToRefreshControls(this, EventArgs.Empty);
		}	
	}
	#endregion
}

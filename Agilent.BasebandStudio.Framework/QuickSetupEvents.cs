#region DISABLE_CS_1591

namespace Agilent.BasebandStudio.Framework
{
//=========================================================================
//  (Hardware button handlers)
//=========================================================================
	
	// Make a generic hardware button type of deal in the GUI

#if REPEAT_OF_HARDWAREBUTTONPANELUSERCONTROL_CS // declared again in HardwareButtonPanelUserControl.cs
	/// <summary>
	/// Event handler for hardware button presses</br>
	/// </summary>
	internal delegate void HardwareButtonPressedEventHandler(object sender, HardwareButtonPressedEventArgs e);
#endif

	/// <summary>
	/// A selection of HW-related button options the user may click</br>
	/// </summary>
	public enum HardwareButtonType 
	{
		/// <summary>
		/// Values run from 0 in declaration order (0, 1, 2). Inserting or reordering members
		/// changes the numbers of the members after them.
		/// </summary>
		RunSelfTests = 0,		// Run All Self Tests...
		TestIOConnections,		// Test RF I/O Connections...
		ViewConnectionDiagram,	// View Connection Diagram...
	}

//=========================================================================
//  (Quick Setup management events)
//=========================================================================

	/// <summary>
	/// Event handler for Quick Setup modifications</br>
	/// (Open, Save, Rename, etc)</br>
	/// </summary>
	internal delegate	void QuickSetupChangedHandler		(object sender, QuickSetupChangedEventArgs e);

	/// <summary>
	/// Event handler for Quick Setup buttons</br>
	/// (Save, Delete, Hide Sim HW, Show Sim HW, etc)</br>
	/// </summary>
	internal delegate	void QuickSetupButtonPressedEventHandler	(object sender, QuickSetupButtonPressedEventArgs e);

	/// <summary>
	/// event handler for when a quicksetup is selected, receiving its arguments
	/// in the usual .Net way
	/// </summary>
	public delegate	void QuickSetupSelectedEventHandler	(object sender, QuickSetupSelectedEventArgs e);

	/// <summary>
	/// The various changes a user can make to the contents of QuickSetup mappings</br>
	/// </summary>
	public enum	QuickSetupChangeType 
	{	
		/// <summary>
		/// Numbered 0 to 3 in declaration order, so member order fixes each integer value.
		/// </summary>
		Delete = 0,
		Add,
		Save,
		Rename,
	}

	/// <summary>
	/// A selection of QS-related button options the user may click</br>
	/// </summary>
	public enum	QuickSetupButtonType 
	{	
		/// <summary>
		/// Numbered 0 (Open) to 5 (ShowAllSimHW) in declaration order. Reordering changes any value
		/// stored or compared as a number.
		/// </summary>
		Open = 0,
		Save,
		Rename,
		Delete,
		HideSimHW,
		ShowAllSimHW,
	}

} // end namespace Agilent.BasebandStudio.Framework
#endregion

using System;
using System.Collections;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Provides data for notification that a event occurs.
	/// </summary>
	public class UpdateInstrumentEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the list of propertyInfo.
		/// </summary>
		public ArrayList PropertyInfoList
		{
			// Null when raised by InstrumentSetupPro; InstrumentSetup passes the filtered,
			// writable property list.
			get { return propertyInfoList; }
		}
		/// <summary>
		/// Initializes a new instance of the UpdateInstrumentEventArgs class using the given event.
		/// </summary>
		public UpdateInstrumentEventArgs(ArrayList propertyInfoList)
		{
			// The list is kept by reference, not copied.
			this.propertyInfoList = propertyInfoList;
		}
		
		/// <summary>
		/// The list of propertyInfo.
		/// </summary>
		private ArrayList propertyInfoList;
	}
}

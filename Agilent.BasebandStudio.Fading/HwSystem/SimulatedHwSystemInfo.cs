using System;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Pairs a display name with a prototype hardware system. The constructor requires both to be
	/// non-null.
	/// </summary>
	internal class SimulatedHwSystemInfo
	{
		private readonly string displayName;
		private readonly Base_HwSystem hwSystem;
		
		/// <summary>
		/// The display name.
		/// </summary>
		public string DisplayName
		{
			get { return this.displayName; }
		}

		/// <summary>
		/// The Hardware System.
		/// </summary>
		public Base_HwSystem HwSystem
		{
			get { return this.hwSystem; }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal SimulatedHwSystemInfo(string displayName, Base_HwSystem hwSystem)
		{
			if (displayName == null)
				throw new ArgumentNullException("displayName");
			if (hwSystem == null)
				throw new ArgumentNullException("hwSystem");

			this.displayName = displayName;
			this.hwSystem = hwSystem;
		}

		/// <summary>
		/// Creates a new hardware system.
		/// </summary>
		public Base_HwSystem CreateNewSimulatedHardwareSystem()
		{
			Base_HwSystem simulatedHwSystem = null;

			// this assumes the class definition for the HwSystem object has a public
			// parameterless constructor. a runtime exception will be thrown if there
			// is no such constructor.
			System.Reflection.ConstructorInfo hwSystemConstructor = 
				this.hwSystem.GetType().GetConstructor(Type.EmptyTypes);
			// Only the runtime type of the prototype is used. None of its state is carried into
			// the new instance.
			simulatedHwSystem = (Base_HwSystem)hwSystemConstructor.Invoke(null);

			return simulatedHwSystem;
		}
	}
}

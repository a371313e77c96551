namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Image mode.
	/// </summary>
	public enum N5101AU1ImageMode
	{
		/// <summary>
		/// Failsafe mode.
		/// </summary>
		Failsafe = 0x0,
		
		/// <summary>
		/// Production mode.
		/// </summary>
		Production = 0x1,

		/// <summary>
		/// Electronic test card mode.
		/// </summary>
		ElectronicTestCard = 0x2
	}
}

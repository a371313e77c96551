namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Image voltage.
	/// </summary>
	public enum N5101AU1ImageVoltage
	{
		/// <summary>
		/// 3V mode.
		/// </summary>
		ThreeVolts = 0x0,
		
		/// <summary>
		/// 5V mode.
		/// </summary>
		FiveVolts = 0x1,

		/// <summary>
		/// 1.2V mode.
		/// </summary>
		_1_2V = 0x2
	}
}

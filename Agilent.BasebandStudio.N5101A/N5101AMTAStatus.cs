namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// MTA status.
	/// </summary>
	public enum N5101AMTAStatus
	{
		/// <summary>
		/// The status hasn't been set yet.
		/// </summary>
		NotTested = 0,
		
		/// <summary>
		/// The MTA passed.
		/// </summary>
		Pass      = 1,
		
		/// <summary>
		/// The MTA failed.
		/// </summary>
		Fail      = 2,
		
		/// <summary>
		/// The MTA was incomplete.
		/// </summary>
		Incomplete= 3
	};
}

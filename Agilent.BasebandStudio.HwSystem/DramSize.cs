namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// The DRAM found on an N5101A PCI card.
	/// </summary>
	public enum DramSize
	{
		DramNotTested,
		None,
		_1_GB,
	}
}

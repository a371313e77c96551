using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.SigGen
{
	#region Appln Specific Enums
	/// <summary>
	/// Marker Selection : Off, Marker1..Marker4
	/// </summary>
	public enum MarkerSelection
	{
		/// <summary>
		/// Off is fixed at zero so that a default-initialized field means no marker;
		/// Marker1..Marker4 follow as 1..4.
		/// </summary>
		Off = 0,
		Marker1,
		Marker2,
		Marker3,
		Marker4
	}
	/// <summary>
	/// Polarity : Positive, Negative
	/// </summary>
	public enum Polarity
	{
		/// <summary>
		/// Positive is zero, so an unset or default value reads as positive polarity.
		/// </summary>
		Positive = 0,
		Negative
	}
	/// <summary>
	/// ALCBandwidth : Auto, 100Hz, 1KHz, 10KHz, 100KHz
	/// </summary>
	public enum SigGen_ALCBandwidthType
	{
		/// <summary>
		/// Members are numbered in order from zero; reordering changes stored or serialized integer
		/// values.
		/// </summary>
		Auto = 0,
		OneHundredHz,
		OneKHz,
		TenKHz,
		OneHundredKHz
	}
	/// <summary>
	/// IQInput : Internal, External
	/// </summary>
	public enum SigGen_IqInputType
	{
		Internal = 0,
		External
	}
	/// <summary>
	/// ModulationFilter : 40 MHz, Through
	/// </summary>
	public enum SigGen_ModulationFilterType
	{
		/// <summary>
		/// FortyMHz is zero and therefore the default filter when nothing is set.
		/// </summary>
		FortyMHz = 0,
		Through,
		OneOneEightyKHz = FortyMHz,
		ThreeTimesRate = Through
	}
	/// <summary>
	/// PowerSearchReference : Fixed, Modulation
	/// </summary>
	public enum SigGen_PowerSearchReferenceType
	{
		Fixed = 0,
		Modulation
	}
	/// <summary>
	/// PowerSearch : Auto, Manual
	/// </summary>
	public enum SigGen_PowerSearchType
	{
		Auto = 0,
		Manual
	}
	/// <summary>
	/// RFDuringPowerSearch : Normal, Minimum
	/// </summary>
	public enum SigGen_RFDuringPowerSearchType
	{
		Normal = 0,
		Minimum
	}
	#endregion
}

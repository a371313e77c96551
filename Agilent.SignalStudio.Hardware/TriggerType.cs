using System;
using Agilent.SignalStudio.PropertySupport;
using System.ComponentModel;

namespace Agilent.SignalStudio.Hardware
{
	/// <summary>
	/// Trigger Type indicates when signal to start running, also called run mode
	/// </summary>
	[TypeConverter(typeof(EnumDescConverter))]
	public enum TriggerType
	{
		/// <summary>
		/// Description text is what EnumDescConverter shows for each value, so renaming a member
		/// does not change its displayed text.
		/// </summary>
		[Description("Continuous")]
		Continuous,
		[Description("Single")]
		Single,
		[Description("Gate")]
		Gate,
		[Description("Segment Advance")]
		SegmentAdvance,
	}
}

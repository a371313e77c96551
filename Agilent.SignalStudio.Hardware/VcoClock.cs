/*
 * Lists the two VcoClock choices, Internal and External.
 */
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
	public enum VcoClock
	{
		Internal,
		External,
	}
}

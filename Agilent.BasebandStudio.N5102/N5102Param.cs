/*
 * Carries one full N5102 digital-bus setup as plain public fields so XmlSerializer can save and
 * load it. Each field is bound to an explicit XML element name, and those names, not the field
 * names, decide which element in a stored file fills which field.
 */
using System;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// [Serializable] also opens the fields to runtime serializers. XmlSerializer relies on the
	/// implicit public parameterless constructor, so adding a constructor with parameters needs a
	/// parameterless one kept beside it.
	/// </summary>
	[Serializable]
	public class N5102Param
	{
		[XmlElement("PortConfiguration")]
		public Agilent.BasebandStudio.N5102.N5102PortConfiguration m_portConfiguration;
		[XmlElement("ParallelSignalMapping")]
		public Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping m_parallelSignalMapping;
		[XmlElement("SerialSignalMapping")]
		public Agilent.BasebandStudio.N5102.N5102SerialSignalMapping m_serialSignalMapping;
		[XmlElement("BitOrder")]
		public Agilent.BasebandStudio.N5102.N5102BitOrder m_bitOrder;
		[XmlElement("ClockPhase")]
		public uint m_clockPhase;
		[XmlElement("ClockPolarity")]
		public Agilent.BasebandStudio.N5102.N5102Polarity m_clockPolarity;
		[XmlElement("ClockRate")]
		public double m_clockRate;
		[XmlElement("HostClockRate")]
		public double m_hostClockRate;
		[XmlElement("ClockSkew")]
		public double m_clockSkew;
		[XmlElement("ClockSource")]
		public Agilent.BasebandStudio.N5102.N5102ClockSource m_clockSource;
		[XmlElement("ClocksPerSample")]
		public uint m_clocksPerSample;
		[XmlElement("ParallelClocksPerSample")]
		public uint m_parallelClocksPerSample;
		/// <summary>
		/// Clock, I/Q and frame polarity all share the N5102Polarity enum type.
		/// </summary>
		[XmlElement("IQPolarity")]
		public Agilent.BasebandStudio.N5102.N5102Polarity m_dataIqPolarity;
		[XmlElement("SwapIQ")]
		public bool m_dataIqSwap;
		[XmlElement("WordSize")]
		public uint m_dataSize;
		[XmlElement("FramePolarity")]
		public Agilent.BasebandStudio.N5102.N5102Polarity m_framePolarity;
		[XmlElement("FrameDelay")]
		public int m_frameDelay;
		[XmlElement("IGain")]
		public double m_iGain;
		[XmlElement("INegation")]
		public bool m_iNegation;
		[XmlElement("IOffset")]
		public double m_iOffset;
		[XmlElement("QGain")]
		public double m_qGain;
		[XmlElement("QNegation")]
		public bool m_qNegation;
		[XmlElement("QOffset")]
		public double m_qOffset;
		[XmlElement("LogicType")]
		public Agilent.BasebandStudio.N5102.N5102LogicType m_logicType;
		[XmlElement("NumericFormat")]
		public Agilent.BasebandStudio.N5102.N5102NumericFormat m_dataFormat;
		[XmlElement("FrequencyReferenceSource")]
		public Agilent.BasebandStudio.N5102.N5102ReferenceSource m_referenceSource;
		[XmlElement("ReferenceFrequency")]
		public double m_referenceFrequency;
		/// <summary>
		/// Stored under ResamplerOff, an element name that differs from the field name; changing
		/// either attribute text stops files written earlier from filling this field.
		/// </summary>
		[XmlElement("ResamplerOff")]
		public bool m_bypassOverride;
		[XmlElement("Rotation")]
		public double m_rotation;
		[XmlElement("Scaling")]
		public double m_scale;
		/// <summary>
		/// Word alignment is typed with N5102BitOrder, the same enum as m_bitOrder.
		/// </summary>
		[XmlElement("WordAlignment")]
		public Agilent.BasebandStudio.N5102.N5102BitOrder m_wordAlignment;
		[XmlElement("SignalType")]
		public Agilent.BasebandStudio.N5102.N5102DataSignalType m_signalType;
	}
}

/*
 * Describes a hardware system made of a PSG signal generator fed through its rear-panel
 * differential wideband I/Q and an N6030A arb, with no spectrum analyzer. It answers the base
 * class's abstract questions with fixed values and names its embedded diagram images by their full
 * resource names. Only members without XmlIgnore, such as QArbResourceName, are written when the
 * system is saved as XML. The constructors take the two instruments either as resource names or as
 * ready resource objects.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for SourceDiffWbIQ_QArb_HwSystem.
	/// </summary>
	public class SourceDiffWbIQ_QArb_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
		/// <summary>
		/// Parameterless so that XmlSerializer can create the object before it fills in the saved
		/// properties.
		/// </summary>
		public SourceDiffWbIQ_QArb_HwSystem()
		{}
		public SourceDiffWbIQ_QArb_HwSystem(string name, 
			string sourceVisaResourceName, 
			string qArbResourceName)
			: base(name) 
		{
			SourceVisaResourceName = sourceVisaResourceName;
			QArbResourceName = qArbResourceName;
		}
		public SourceDiffWbIQ_QArb_HwSystem(string name, 
			VisaDeviceResource source, 
			N6030aResource qArb)
			: base(name) 
		{
			SourceVisaResource = source;
			QArbResource = qArb;
		}
		#endregion

		#region Abstract Implementation
		[XmlIgnore]
		internal override bool HasQArb { get { return true; } }
		[XmlIgnore]
		internal override bool HasSA { get { return false; } }

		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "PSG (Diff WB I/Q, Rear Panel) + N6030A Arb"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "PSG Signal Generator"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "PSG Signal Generator (Differential Wideband I/Q, Rear Panel)"; }
		}

		[XmlIgnore]
		public N6030aResource QArb
		{
			get { return QArbResource; }
		}
		/// <summary>
		/// Serialized form of the arb; get and set both go through the base class helpers.
		/// </summary>
		public string QArbResourceName
		{
			get { return GetQArbResourceName(); }
			set { SetQArbResourceName(value); }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get 
			{ 
				return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem.jpg"; 
			}
		}

		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem_ConnectionDiagram.jpg"; }
		}
		#endregion
	}
}

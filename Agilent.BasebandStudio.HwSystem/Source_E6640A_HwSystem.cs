using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents an Arb & SA with E6640A-specific information
	/// </summary>
	public class Source_E6640A_HwSystem : Source_Arb_SA_HwSystem 
	{
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_E6640A_HwSystem() 
			: base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="sourceVisaResourceName">source PSG VISA resource name that serves also as unique ID</param>
		public Source_E6640A_HwSystem(string name, string sourceVisaResourceName) 
			: base(name)
		{
			// The name overload and the resource overload both fill the same source slot; the
			// default constructor leaves it for XML deserialization to set.
			SourceVisaResourceName = sourceVisaResourceName;
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="source">Source PSG VISA Resource</param>
		public Source_E6640A_HwSystem(string name, Visa.VisaDeviceResource source)
			: base(name)
		{
			SourceVisaResource = source;
		}
		#endregion
	
		#region *** Base_Hw_System Interface Imlementation ***

		#region Abstract properties to override
		/// <summary>
		/// These values come from the type itself, so [XmlIgnore] keeps them out of the serialized
		/// system; nothing needs restoring on load.
		/// </summary>
		[XmlIgnore]
		internal override bool HasTekArb
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// This is a single instrument, so no separate Tek Arb or analyzer is reported.
		/// </summary>
		[XmlIgnore]
		internal override bool HasSA
		{
			get
			{
				return false;
			}
		}
		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "E6640A EXM Communications Test Set";
			}
		}
		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get
			{
				return "E6640A";
			}
		}
		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get
			{
				return "E6640A";
			}
		}
		#endregion
		
		#region Diagram
		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				// This is the namespace-qualified name of an embedded image. Renaming the image
				// file or the namespace means updating this string.
				return "Agilent.BasebandStudio.HwSystem.Source_E6640A_HwSystem.jpg";
			}
		}
		/// <summary>
		/// There is no connection diagram, so ConnectionDiagram is not overridden here.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get
			{
				return false;
			}
		}
		#endregion

#endregion
	}
}

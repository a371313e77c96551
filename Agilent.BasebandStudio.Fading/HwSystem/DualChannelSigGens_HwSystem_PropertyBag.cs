/*
 * Builds the property list and the property values for a hardware system made of two channels,
 * each with an N5101A resource and a VISA device. Initialize copies each channel's sub-system,
 * N5101A resource, VISA resource and VISA description from the owning system into fields.
 * AddHwSystemProperties registers one N5101A group and one VISA group per channel.
 * GetHwSystemPropertyValue routes each property to the matching channel's resource by its "Channel
 * N ..." type. In connection-only mode, every spec shares one connection header and carries a
 * channel prefix in its name. Otherwise, each group gets its own numbered header and plain names.
 */
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Internal class used for providing the methods for obtaining the hardware system properties.
	/// </summary>
	internal class DualChannelSigGens_HwSystem_PropertyBag : HwSystemPropertyBag
	{
		#region Members

		private N5101A_SigGen_HwSystem ch1HwSystem;
		private N5101A_SigGen_HwSystem ch2HwSystem;

		private N5101AResource n5101AResource1 = null;
		private Agilent.BasebandStudio.Visa.VisaDeviceResource visaDeviceResource1 = null;

		/// <summary>
		/// Stays at this default if Initialize finds no dual-channel system, and it then feeds the
		/// channel 1 VISA group header, name prefix and value routing.
		/// </summary>
		private string visaDescription1 = "ESG/PSG Signal Generator";

		private N5101AResource n5101AResource2 = null;
		private Agilent.BasebandStudio.Visa.VisaDeviceResource visaDeviceResource2 = null;

		private string visaDescription2 = "ESG/PSG Signal Generator";

		#endregion

		#region Constructors

		public DualChannelSigGens_HwSystem_PropertyBag(DualChannelSigGens_HwSystem hwSystem, bool showConnectionOnly)
			: base(hwSystem, showConnectionOnly)
		{
		}

		#endregion

		protected override void Initialize()
		{
			// Any other system type returns early, leaving the resources null and the descriptions
			// at their defaults.
			DualChannelSigGens_HwSystem dualChGensHwSystem = m_hwSystem as DualChannelSigGens_HwSystem;
			if (dualChGensHwSystem == null)
			{
				return;
			}

			ch1HwSystem = dualChGensHwSystem.Channel1HwSystem;
			n5101AResource1 = ch1HwSystem.N5101A;
			visaDeviceResource1 = ch1HwSystem.VisaResource;
			visaDescription1 = ch1HwSystem.VisaResourceDescription;

			ch2HwSystem = dualChGensHwSystem.Channel2HwSystem;
			n5101AResource2 = ch2HwSystem.N5101A;
			visaDeviceResource2 = ch2HwSystem.VisaResource;
			visaDescription2 = ch2HwSystem.VisaResourceDescription;
		}

		protected override void AddHwSystemProperties()
		{
			// Groups interleave by channel: 2 and 3 are channel 1's N5101A and VISA groups, and 4
			// and 5 are channel 2's.
			AddN5101AProperties(2, 1);
			AddVisaDeviceProperties(3, 1, visaDescription1);
			AddN5101AProperties(4, 2);
			AddVisaDeviceProperties(5, 2, visaDescription2);
		}

		private void AddN5101AProperties(int groupNumber, int channelNumber)
		{
			// For example, group 4 on channel 2 gets the header "4. Channel 2 N5101A Details". In
			// connection-only mode the header is shared, so the name "Channel 2 N5101A Name" keeps
			// the two channels apart instead.
			string header = ShowConnectionOnly ? m_connectionHeader : string.Format("{0}. Channel {1} N5101A Details", groupNumber, channelNumber);
			string prefix = ShowConnectionOnly ? string.Format("Channel {0} N5101A ", channelNumber) : "";
			Properties.Add(new PropertySpec(prefix + "Name", typeof(string), header));

			// Connection-only mode shows just the Name entry for the card.
			if (!ShowConnectionOnly)
			{
				Properties.Add(new PropertySpec(prefix + "Description", typeof(string), header));
				Properties.Add(new PropertySpec(prefix + "PCI Card Bar Code", typeof(string), header));
				Properties.Add(new PropertySpec(prefix + "DRAM", typeof(string), header));
			}
		}

		protected void AddVisaDeviceProperties(int groupNumber, int channelNumber, string visaDeviceHeader)
		{
			string header = ShowConnectionOnly ? m_connectionHeader : string.Format("{0}. Channel {1} {2} Details", groupNumber, channelNumber, visaDeviceHeader);
			// With a description D on channel 1, connection-only mode yields the property "Channel
			// 1 D Connection" under the shared header.
			string prefix = ShowConnectionOnly ? string.Format("Channel {0} {1} ", channelNumber, visaDeviceHeader) : "";
			Properties.Add(new PropertySpec(prefix + "Connection", typeof(string), header));

			if (!ShowConnectionOnly)
			{
				Properties.Add(new PropertySpec(prefix + "Model Number", typeof(string), header));
				Properties.Add(new PropertySpec(prefix + "Serial Number", typeof(string), header));
				Properties.Add(new PropertySpec(prefix + "Firmware Revision", typeof(string), header));
				Properties.Add(new PropertySpec(prefix + "Options", typeof(string), header));
			}
		}

		protected override string GetHwSystemPropertyValue(PropertySpec property)
		{
			// Returned unchanged when the property matches none of the four channel types below.
			string s = "N/A";
			// Checks run in order and the first match wins, so channel 1 is tested before channel
			// 2.
			if (IsPropertyOfType(property, "Channel 1 N5101A"))
			{
				s = GetN5101APropertyValue(property.Name, n5101AResource1);
			}
			else if (IsPropertyOfType(property, "Channel 2 N5101A"))
			{
				s = GetN5101APropertyValue(property.Name, n5101AResource2);
			}
			else if (IsPropertyOfType(property, "Channel 1 " + visaDescription1))
			{
				s = GetVisaDevicePropertyValue(property.Name, visaDeviceResource1, visaDescription1);
			}
			else if (IsPropertyOfType(property, "Channel 2 " + visaDescription2))
			{
				s = GetVisaDevicePropertyValue(property.Name, visaDeviceResource2, visaDescription2);
			}

			return s;
		}

		protected override string GetSystemPropertyValue(PropertySpec property)
		{
			string s = "N/A";

			// A channel's DRAM size is read from that channel's sub-system and formatted only when
			// its N5101A resource is set. Every other property, including a DRAM entry with no
			// resource, falls through to the base lookup.
			if (IsPropertyName(property.Name, "Channel 1 DRAM") && n5101AResource1 != null)
			{
				s = N5101A_HwSystem.ConvertDramSizeToString(ch1HwSystem.DRAM);
			}
			else if (IsPropertyName(property.Name, "Channel 2 DRAM") && n5101AResource2 != null)
			{
				s = N5101A_HwSystem.ConvertDramSizeToString(ch2HwSystem.DRAM);
			}
			else
			{
				s = base.GetSystemPropertyValue(property);
			}

			return s;
		}
	}
}

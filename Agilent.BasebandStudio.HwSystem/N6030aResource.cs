namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// An N6030A Arb at an address. Connection tests and identity go through
	/// <see cref="TestConnect" />, shared by all N6030A resources.
	/// </summary>
	public class N6030aResource
	{
		private static N6030aTestConnection m_testConnect = new N6030aTestConnection();

		private string m_address;
		private string m_modelNumber = "";
		private string m_manufacturer = "";
		private string m_serialNumber = "";
		private string m_firmwareRevision = "";
		private string m_optionsList = "";

		public N6030aResource(string address)
		{
			m_address = address;
		}

		public static N6030aTestConnection TestConnect
		{
			get { return m_testConnect; }
			set { m_testConnect = value; }
		}

		public string Address
		{
			get { return m_address; }
		}

		/// <summary>
		/// Tests the connection and, when it passes, reads the identity of the Arb.
		/// </summary>
		public bool TestConnection()
		{
			m_modelNumber = m_manufacturer = m_serialNumber = m_firmwareRevision = m_optionsList = "";
			bool connected = m_testConnect.Test(m_address);
			if (connected)
			{
				m_testConnect.GetProperties(m_address, out m_modelNumber, out m_manufacturer,
					out m_serialNumber, out m_firmwareRevision, out m_optionsList);
			}
			return connected;
		}

		public string ModelNumber
		{
			get { return NotAvailableIfEmpty(m_modelNumber); }
		}

		public string Manufacturer
		{
			get { return NotAvailableIfEmpty(m_manufacturer); }
		}

		public string SerialNumber
		{
			get { return NotAvailableIfEmpty(m_serialNumber); }
		}

		public string FirmwareRevision
		{
			get { return NotAvailableIfEmpty(m_firmwareRevision); }
		}

		public string OptionsList
		{
			get { return NotAvailableIfEmpty(m_optionsList); }
		}

		public override string ToString()
		{
			return m_address;
		}

		private static string NotAvailableIfEmpty(string value)
		{
			return (value == null || value == "") ? "Not available" : value;
		}
	}
}

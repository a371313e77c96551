using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Shows the identity of an N6030A Arb, read from the instrument when the form opens.
	/// </summary>
	public class N6030aPropertiesForm : VisaPropertiesForm
	{
		private N6030aResource m_arb;

		public N6030aPropertiesForm(string description, N6030aResource arb)
			: base(description)
		{
			m_arb = arb;
			Name = "N6030aPropertiesForm";
		}

		protected override string[] ReadProperties()
		{
			if (m_arb == null)
				return new string[] { "No N6030A Arb is selected." };
			Cursor.Current = Cursors.WaitCursor;
			m_arb.TestConnection();
			Cursor.Current = Cursors.Default;
			return PropertyLines(m_arb.Address, m_arb.Manufacturer, m_arb.ModelNumber,
				m_arb.SerialNumber, m_arb.FirmwareRevision, m_arb.OptionsList);
		}
	}
}

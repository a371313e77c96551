using System.Windows.Forms;

using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Summary description for ListViewTabPage.
	/// </summary>
	public class ListViewTabPage : TabPage
	{
		/// <summary>
		/// Hardware Setting View.
		/// </summary>
		public ListView ListView
		{
			get { return this.listView; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ListViewTabPage() : this(string.Empty)
		{
		}

		/// <summary>
		/// Created in the field initializer so it exists before either constructor body runs.
		/// </summary>
		private ListView listView = new ListView();

		/// <summary>
		/// Constructor.
		/// </summary>
		public ListViewTabPage(string name) : base(name)
		{
			// Fills the tab page; Details view with full-row select shows each setting as one
			// selectable row.
			this.listView.Dock = DockStyle.Fill;
			this.listView.View = View.Details;
			this.listView.FullRowSelect = true;
			this.Controls.Add(this.listView);
		}
	}
}

using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A hardware system: a named set of instruments and cards working together. Systems are kept
	/// in the <see cref="HwSystemCatalog" /> with the XmlSerializer, so only Name and the public
	/// read/write properties of a subclass are saved.
	/// </summary>
	public abstract class Base_HwSystem
	{
		private string m_name = "";

		public Base_HwSystem()
		{
		}

		public Base_HwSystem(string name)
		{
			m_name = name;
		}

		public virtual string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		[XmlIgnore]
		public virtual bool IsSimulation
		{
			get { return true; }
		}

		/// <summary>
		/// A system that only exports settings needs no wizard to be chosen.
		/// </summary>
		[XmlIgnore]
		public virtual bool ExportEnabled
		{
			get { return false; }
		}

		[XmlIgnore]
		public virtual string SystemDescription
		{
			get { return ""; }
		}

		/// <summary>
		/// Manifest resource name of the system diagram, in the assembly of the system's type.
		/// </summary>
		[XmlIgnore]
		public virtual string SystemDiagram
		{
			get { return ""; }
		}

		/// <summary>
		/// Manifest resource name of the connection diagram, in the assembly of the system's type.
		/// </summary>
		[XmlIgnore]
		protected virtual string ConnectionDiagram
		{
			get { return ""; }
		}

		[XmlIgnore]
		public virtual string[] ConnectionDetails
		{
			get { return new string[0]; }
		}

		[XmlIgnore]
		public virtual HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get { return null; }
		}

		[XmlIgnore]
		public virtual HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get { return null; }
		}

		[XmlIgnore]
		public virtual Base_AddWizard AddWizard
		{
			get { return null; }
		}

		[XmlIgnore]
		public virtual Base_Wizard VerifyWizard
		{
			get { return null; }
		}

		public virtual Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return null;
		}

		[XmlIgnore]
		protected virtual Form SelfTestsForm
		{
			get { return null; }
		}

		[XmlIgnore]
		protected virtual Form TestIOConnectionsForm
		{
			get { return null; }
		}

		/// <summary>
		/// Tests every connection of the system; a system without connections passes.
		/// </summary>
		public virtual bool TestIOConnections()
		{
			return true;
		}

		[XmlIgnore]
		public virtual bool SupportsConnectionDiagram
		{
			get { return false; }
		}

		public virtual bool SupportsLicenseProvider2_lic2()
		{
			return false;
		}

		/// <summary>
		/// True when the connection diagram is embedded in the assembly of the system's type.
		/// </summary>
		[XmlIgnore]
		public bool HasConnectionDiagram
		{
			get
			{
				string diagram = ConnectionDiagram;
				return diagram != null && diagram != "" && GetType().Assembly.GetManifestResourceInfo(diagram) != null;
			}
		}

		public void RunSelfTestsAndShowProgressForm()
		{
			Form form = SelfTestsForm;
			if (form != null)
			{
				form.ShowDialog();
			}
		}

		public void TestIOConnectionsAndShowProgressForm()
		{
			Form form = TestIOConnectionsForm;
			if (form != null)
			{
				form.ShowDialog();
			}
		}

		public void ShowConnectionDiagramForm()
		{
			if (!HasConnectionDiagram)
			{
				return;
			}
			Image diagram;
			using (Stream stream = GetType().Assembly.GetManifestResourceStream(ConnectionDiagram))
			{
				diagram = new Bitmap(stream);
			}
			Form form = new Form();
			PictureBox pictureBox = new PictureBox();
			pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox.Image = diagram;
			form.Text = SystemDescription + " Connection Diagram";
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.Controls.Add(pictureBox);
			form.ClientSize = pictureBox.Size;
			form.ShowDialog();
		}
	}
}

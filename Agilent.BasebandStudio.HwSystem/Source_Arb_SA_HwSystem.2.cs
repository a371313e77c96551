using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;

using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem {

	/// <summary>
	/// Read-only dialog listing the engine's self-test detail lines; the OK button closes it with a
	/// Cancel result.
	/// </summary>
	public class SelfTestResultsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RichTextBox detailsRichTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private N5101A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;

		public SelfTestResultsForm()
		{
			InitializeComponent();

            // Apply BS standard application icon
			System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
			string[] ManifestResourceNames = entryAssembly.GetManifestResourceNames();
			// Every resource ending in App.ico is applied in turn, so the last match wins.
			foreach( string ManifestResourceName in ManifestResourceNames )
			{
				if( ManifestResourceName.EndsWith( "App.ico" ) )
				{
					System.IO.Stream stm = entryAssembly.GetManifestResourceStream( ManifestResourceName );
					if(stm != null)
					{
						this.Icon = new System.Drawing.Icon(stm);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.detailsRichTextBox = new System.Windows.Forms.RichTextBox();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.okButton);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 309);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(568, 48);
			this.panel2.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.okButton.Location = new System.Drawing.Point(250, 12);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 25);
			this.okButton.TabIndex = 19;
			this.okButton.Text = "OK";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.detailsRichTextBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(568, 309);
			this.panel1.TabIndex = 4;
			// 
			// detailsRichTextBox
			// 
			this.detailsRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.detailsRichTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.detailsRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.detailsRichTextBox.Name = "detailsRichTextBox";
			this.detailsRichTextBox.ReadOnly = true;
			this.detailsRichTextBox.Size = new System.Drawing.Size(566, 307);
			this.detailsRichTextBox.TabIndex = 1;
			this.detailsRichTextBox.Text = "";
			// 
			// SelfTestResultsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 357);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Name = "SelfTestResultsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Self-Tests Details";
			this.Load += new System.EventHandler(this.SelfTestResultsForm_Load);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void SelfTestResultsForm_Load(object sender, System.EventArgs e)
		{
			RefreshDetails();
		}

		private void allDetailsRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshDetails();
		}

		private void failuresOnlyRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshDetails();
		}

		private void RefreshDetails()
		{
			// m_selfTestsEngine must be set through SelfTestsEngine before the form loads,
			// otherwise this throws.
			detailsRichTextBox.Lines = m_selfTestsEngine.GetSelfTestDetails();
		}

		public N5101A_HwSystem_SelfTestsEngine SelfTestsEngine
		{
			set
			{
				m_selfTestsEngine = value;
			}
		}
	}

#if REPEAT_OF_SOURCE_ARB_SA_HWSYSTEM_CS // the class below is built from Source_Arb_SA_HwSystem.cs
	/// <summary>
	/// Combines a signal generator with an optional AWG520, an optional N6030A and an optional
	/// spectrum analyzer, with subclasses choosing which of these are present.
	/// </summary>
	public abstract class Source_Arb_SA_HwSystem : Base_HwSystem
	{
		public Source_Arb_SA_HwSystem() : base() {}
		public Source_Arb_SA_HwSystem(string name) : base(name) {}

		Agilent.BasebandStudio.Visa.VisaDeviceResource CreateNewVisaResource(string name)
		{
			// Empty or null names map to null, which IsSimulation and ConnectionDetails read as no
			// instrument configured.
			if(name != "" && name != null)
			{
				return new Agilent.BasebandStudio.Visa.VisaDeviceResource(name);
			}
			else
			{
				return null;
			}
		}

		#region Source/Arb/SA HwSystem definition

		[XmlIgnore()]
		internal abstract bool HasSA { get; }
		[XmlIgnore()]
		internal virtual bool HasTekArb { get { return false; } }
		[XmlIgnore()]
		internal virtual bool HasQArb { get { return false; } }
		/// <summary>
		/// Either kind of arbitrary waveform generator counts as an external one.
		/// </summary>
		[XmlIgnore()]
		internal virtual bool HasExtArb { get { return HasQArb || HasTekArb; } }

		[XmlIgnore()]
		public override bool IsSimulation
		{
			get
			{
				// Simulation holds when the signal generator or any instrument this system
				// declares it has lacks a resource; instruments the system does not have are
				// ignored.
				bool simulation = SourceVisaResource == null;
				if(HasTekArb) simulation = simulation || TekArbVisaResource == null;
				if(HasQArb) simulation = simulation || QArbResource == null;
				if(HasSA) simulation = simulation || SAVisaResource == null;
				return simulation;
			}
		}

		[XmlIgnore()]
		internal virtual string SourceVisaResourceDescription { get { return "ESG/PSG/MXG Signal Generator"; } }
		[XmlIgnore()]
		internal virtual string SourceVisaResourceDetailedDescription { get { return "ESG/PSG/MXG Signal Generator"; } }
		[XmlIgnore()]
		public Agilent.BasebandStudio.Visa.VisaDeviceResource Source { get { return SourceVisaResource; } }
		[XmlIgnore()]
		internal Agilent.BasebandStudio.Visa.VisaDeviceResource SourceVisaResource
		{
			get
			{
				return m_sourceVisaResource;
			}
			set
			{
				m_sourceVisaResource = value;
			}
		}
		/// <summary>
		/// This is the serialized form of the generator address; reading it back through the setter
		/// builds a new resource from the name.
		/// </summary>
		public string SourceVisaResourceName
		{
			get
			{
				if(m_sourceVisaResource != null)
				{
					return m_sourceVisaResource.Address.VisaResourceName;
				}
				else
				{
					return "";
				}
			}
			set
			{
				m_sourceVisaResource = CreateNewVisaResource(value);
			}
		}

		[XmlIgnore()]
		internal virtual string TekArbVisaResourceDescription { get { return "AWG520 Arb"; } }
		[XmlIgnore()]
		internal Agilent.BasebandStudio.Visa.VisaDeviceResource TekArbVisaResource
		{
			get
			{
				return m_tekArbVisaResource;
			}
			set
			{
				m_tekArbVisaResource = value;
			}
		}
		protected internal string GetTekArbVisaResourceName()
		{
			if(m_tekArbVisaResource != null)
			{
				return m_tekArbVisaResource.Address.VisaResourceName;
			}
			else
			{
				return "";
			}
		}
		protected internal void SetTekArbVisaResourceName(string name)
		{
			m_tekArbVisaResource = CreateNewVisaResource(name);
		}

        [XmlIgnore()]
        internal virtual string QArbResourceDescription { get { return "N6030A Arb"; } }
		[XmlIgnore()]
        internal N6030aResource QArbResource
		{
			get
			{
                return m_qArbResource;
			}
			set
			{
                m_qArbResource = value;
			}
		}
		protected internal string GetQArbResourceName()
		{
            if (m_qArbResource != null)
			{
                // Uses the address's ToString rather than VisaResourceName, because this resource
                // is not a VISA device resource.
                return m_qArbResource.Address.ToString();
			}
			else
			{
				return "";
			}
		}
		protected internal void SetQArbResourceName(string name)
		{
            // Same empty-or-null rule as CreateNewVisaResource, applied to the N6030A resource
            // type.
            m_qArbResource = (name == "" || name == null) ? null : new N6030aResource(name);
		}

		[XmlIgnore()]
		internal virtual string SAVisaResourceDescription { get { return "PSA Spectrum Analyzer"; } }
		[XmlIgnore()]
		internal Agilent.BasebandStudio.Visa.VisaDeviceResource SAVisaResource
		{
			get
			{
				return m_saVisaResource;
			}
			set
			{
				m_saVisaResource = value;
			}
		}
		protected internal string GetSAVisaResourceName()
		{
			if(m_saVisaResource != null)
			{
				return m_saVisaResource.Address.VisaResourceName;
			}
			else
			{
				return "";
			}
		}
		protected internal void SetSAVisaResourceName(string name)
		{
			m_saVisaResource = CreateNewVisaResource(name);
		}

		private Agilent.BasebandStudio.Visa.VisaDeviceResource m_sourceVisaResource = null;
		private Agilent.BasebandStudio.Visa.VisaDeviceResource m_tekArbVisaResource = null;
        private N6030aResource m_qArbResource = null;
		private Agilent.BasebandStudio.Visa.VisaDeviceResource m_saVisaResource = null;

		[XmlIgnore()]
		public override string[] ConnectionDetails
		{
			get
			{
				ArrayList StringList = new ArrayList();
				// The generator line is always listed; the optional instruments are listed only
				// when the system has them, with N/A when no address is set.
				StringList.Add("- " + SourceVisaResourceDescription + ":  " + (SourceVisaResourceName == "" ? "N/A" : SourceVisaResourceName));
				if(HasTekArb)
				{
					string ArbVisaResourceName = GetTekArbVisaResourceName();
					StringList.Add("- " + TekArbVisaResourceDescription + ":  " + (ArbVisaResourceName == "" ? "N/A" : ArbVisaResourceName));
				}
				if(HasQArb)
				{
					string ArbResourceName = GetQArbResourceName();
					StringList.Add("- " + QArbResourceDescription + ":  " + (ArbResourceName == "" ? "N/A" : ArbResourceName));
				}
				if(HasSA)
				{
					string SAVisaResourceName = GetSAVisaResourceName();
					StringList.Add("- " + SAVisaResourceDescription + ":  " + (SAVisaResourceName == "" ? "N/A" : SAVisaResourceName));
				}
				return StringList.ToArray(typeof(string)) as string[];
			}
		}

		[XmlIgnore()]
		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get
			{
				return new Source_Arb_SA_HwSystem_PropertyBag(this, true);
			}
		}

		[XmlIgnore()]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get
			{
				return new Source_Arb_SA_HwSystem_PropertyBag(this, false);
			}
		}

		[XmlIgnore()]
		public override Base_AddWizard AddWizard
		{
			get
			{
				return new Source_Arb_SA_HwSystem_AddWizard(this);
			}
		}

		[XmlIgnore()]
		public override Base_Wizard VerifyWizard
		{
			get
			{
				return new Source_Arb_SA_HwSystem_VerifyWizard(this);
			}
		}

        [XmlIgnore()]
        public static N6030aTestConnection N6030aTestConnect { set { N6030aResource.TestConnect = value; } }

		/// <summary>
		/// Static, so a single engine is shared by all systems of this kind and GetSelfTestsEngine
		/// returns null until it is assigned.
		/// </summary>
		[XmlIgnore()]
		public static Source_Arb_SA_HwSystem_SelfTestsEngine SelfTestsEngine
		{
			get
			{
				return m_selfTestsEngine;
			}
			set
			{
				m_selfTestsEngine = value;
			}
		}

		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return m_selfTestsEngine;
		}

		private static Source_Arb_SA_HwSystem_SelfTestsEngine m_selfTestsEngine = null;

		[XmlIgnore()]
		protected override System.Windows.Forms.Form SelfTestsForm
		{
			get
			{
				// The same form serves both self-tests and I/O connection tests; the flag selects
				// which one.
				return new Source_Arb_SA_HwSystem_SelfTestsForm(this, true);
			}
		}

		[XmlIgnore()]
		protected override System.Windows.Forms.Form TestIOConnectionsForm
		{
			get
			{
				return new Source_Arb_SA_HwSystem_SelfTestsForm(this, false);
			}
		}

		public override bool TestIOConnections()
		{
			bool Source_Test_Connection = this.Source != null ? this.Source.TestConnection() : false;
			// An instrument the system does not have counts as passed, while a declared instrument
			// with no resource counts as failed.
			bool ArbVisaResource_Test_Connection = HasTekArb ? this.TekArbVisaResource != null ? this.TekArbVisaResource.TestConnection() : false : true;
			bool ArbResource_Test_Connection = HasQArb ? this.QArbResource != null ? this.QArbResource.TestConnection() : false : true;
			bool SAVisaResource_Test_Connection = HasSA ? this.SAVisaResource != null ? this.SAVisaResource.TestConnection() : false : true;
			// All tests run before the results are combined, so every connection is exercised even
			// after one fails.
			return Source_Test_Connection && ArbVisaResource_Test_Connection && ArbResource_Test_Connection && SAVisaResource_Test_Connection;
		}

		[XmlIgnore()]
		public override bool SupportsConnectionDiagram { get { return true; } }

		public override bool SupportsLicenseProvider2_lic2()
		{
			// Without a signal generator address there is nothing to query, so support is reported
			// as absent.
			if( m_sourceVisaResource == null  )
				return false;

			string result = "";
			bool bSupportsLicenseProvider2 = false;

			try
			{
				result = m_sourceVisaResource.SendQuery("*idn?"); 
				// The *IDN? reply is split on commas; fewer than four fields makes the indexing
				// below throw, and the catch turns that into a general exception.
				string[] partsOfResult = result.Split(',');
				// Any reply whose first field lacks "Agilent" is treated as unsupported, with no
				// further queries sent.
				if(partsOfResult[0].IndexOf("Agilent") < 0 )
				{
					return false;
				}

				string model = partsOfResult[1].Trim();
                if (model.IndexOf("N5182" ) > 0  &&
						model.IndexOf("E4438" ) > 0  &&
						model.IndexOf("E8267" ) > 0  )
                {
                    return false;
                }
                // Note: This assumes the length of the firmware string is 5.  Currently this is a valid value.
				string revision = partsOfResult[3].Trim().Substring(2,5);
                double value = Convert.ToDouble(revision, System.Globalization.NumberFormatInfo.InvariantInfo);
                // Models containing no "N" must report revision 4.8 or later; models containing
                // "N" skip the revision check.
                if (model.IndexOf("N") == -1 && value < 4.8)
                {
                    return false;
                }
			}
			catch( Exception ex )
			{
				throw new System.Exception("caught an exception in SupportsLicenseProvider2 " + ex.Message);
			}
			
			try
			{
				result = m_sourceVisaResource .SendQuery("SYST:LIC:EXT:LIST?");
			}
			finally
			{
				// This runs even when the license query throws, so result may still hold the *IDN?
				// reply and count as support before the exception propagates.
				if( !result.Equals("") && result.IndexOf("-113") == -1)
				{
					bSupportsLicenseProvider2 = true;
				}
				else 
				{
					// note:  this clears the error queue
					result = m_sourceVisaResource.SendQuery("SYST:ERR?");
				}
			}

			// the command comes back with a quoted license string.
			return bSupportsLicenseProvider2;
        }

        #endregion
    }
#endif
}

namespace Agilent.BasebandStudio.Fading.Gui {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Shows diagnostics for one channel: the N5101A panel always, plus a source panel chosen by
	/// the channel's source type.
	/// </summary>
	internal class ChannelDiagnostics : System.Windows.Forms.UserControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private FadingSimulationProject project;
		private int channelIndex = -1;
		private readonly N5101ADiagnostics n5101ADiagnostics = new N5101ADiagnostics();
		private System.Windows.Forms.GroupBox n5101AGroupBox;
		private System.Windows.Forms.GroupBox sourceGroupBox;

		public ChannelDiagnostics() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The field initializer already created one instance; this one replaces it, so only
			// this instance is docked and shown.
			n5101ADiagnostics = new N5101ADiagnostics();
			n5101ADiagnostics.Dock = DockStyle.Fill;
			n5101AGroupBox.Controls.Add(n5101ADiagnostics);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.n5101AGroupBox = new System.Windows.Forms.GroupBox();
			this.sourceGroupBox = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// n5101AGroupBox
			// 
			this.n5101AGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left));
			this.n5101AGroupBox.Location = new System.Drawing.Point(8, 8);
			this.n5101AGroupBox.Name = "n5101AGroupBox";
			this.n5101AGroupBox.Size = new System.Drawing.Size(350, 424);
			this.n5101AGroupBox.TabIndex = 0;
			this.n5101AGroupBox.TabStop = false;
			this.n5101AGroupBox.Text = "N5101A";
			// 
			// sourceGroupBox
			// 
			this.sourceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.sourceGroupBox.Location = new System.Drawing.Point(376, 8);
			this.sourceGroupBox.Name = "sourceGroupBox";
			this.sourceGroupBox.Size = new System.Drawing.Size(350, 424);
			this.sourceGroupBox.TabIndex = 1;
			this.sourceGroupBox.TabStop = false;
			this.sourceGroupBox.Text = "Source";
			// 
			// ChannelDiagnostics
			// 
			this.Controls.Add(this.sourceGroupBox);
			this.Controls.Add(this.n5101AGroupBox);
			this.Name = "ChannelDiagnostics";
			this.Size = new System.Drawing.Size(750, 450);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The <see cref="FadingSimulationProject"/> that this <see cref="ChannelDiagnostics"/> will diagnose a <see cref="ChannelResource"/> in.
		/// </summary>
		public FadingSimulationProject Project {
			get { return project; }
			set {
				project = value;
				// Both setters rebuild the panels at once, so setting Project then ChannelIndex
				// rebuilds twice.
				UpdateComponents();
			}
		}

		/// <summary>
		/// The index in the <see cref="Project"/>'s <see cref="FadingSimulationProject.Resources"/>
		/// list of the <see cref="ChannelResource"/> to be diagnosed.
		/// </summary>
		public int ChannelIndex {
			get { return channelIndex; }
			set {
				channelIndex = value;
				UpdateComponents();
			}
		}

		/// <summary>
		/// The <see cref="ChannelResource"/> to diagnose based on its index and the <see cref="FadingSimulationProject"/>.
		/// </summary>
		private ChannelResource ChannelResource {
			get {
				ChannelResource channelResource = null;
				// Returns null for a missing project or an out-of-range index (the default -1
				// included), so the source panel stays empty.
				if (Project != null && ChannelIndex >= 0 && ChannelIndex < Project.Resources.Count) {
					channelResource = Project.Resources[ChannelIndex];
				}
				return channelResource;
			}
		}

		private void UpdateComponents() {
			// configure N5101A Diagnostics
			n5101ADiagnostics.Project = Project;
			n5101ADiagnostics.ChannelIndex = ChannelIndex;

			// configure source
			sourceGroupBox.Controls.Clear();
			ChannelResource channelResource = ChannelResource;
			if (channelResource != null) {
				if (channelResource.Source is Hardware.SignalGenerator) {
					SigGenDiagnostics sigGenDiagnostics = new SigGenDiagnostics();
					sigGenDiagnostics.SigGen = (Hardware.SignalGenerator) channelResource.Source;
					sigGenDiagnostics.Dock = DockStyle.Fill;
					sourceGroupBox.Controls.Add(sigGenDiagnostics);
				} else if (channelResource.Source is Hardware.E5515C) {
					E5515CDiagnostics e5515CDiagnostics = new E5515CDiagnostics();
					e5515CDiagnostics.E5515C = (Hardware.E5515C) channelResource.Source;
					e5515CDiagnostics.Dock = DockStyle.Fill;
					sourceGroupBox.Controls.Add(e5515CDiagnostics);
				}
			}
		}
	}
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// GUI form for presenting all diagnostic data.
	/// </summary>
	internal class DiagnosticsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox etherTeamPictureBox;
		private System.Windows.Forms.TabControl tabControl;

		private FadingSimulationProject project = null;

		/// <summary>
		/// Gets or sets the project of which to display diagnostic data.
		/// </summary>
		public FadingSimulationProject Project
		{
			set
			{
				// Setting the project always rebuilds every tab, discarding any state the
				// diagnostics controls held.
				project = value;
				UpdateFromProject();
			}
			get
			{
				return project;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This flag tracks the picture's z-order. The first click brings it in front of the tabs,
		/// and the second click sends it back.
		/// </summary>
		private bool back = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticsForm">DiagnosticsForm</see> class.
		/// </summary>
		public DiagnosticsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticsForm">DiagnosticsForm</see> class
		/// using the specified fading project.
		/// </summary>
		/// <param name="project">The fading project to bind to this form.</param>
		public DiagnosticsForm(FadingSimulationProject project) : this()
		{
			Project = project;
		}

		private void UpdateFromProject()
		{
			// Tabs are cleared before the null check, so a null project leaves the form empty.
			tabControl.TabPages.Clear();

			if (Project == null) return;

			// Create resource diagnostics tabs			
			for (int i = 0; i < Project.Resources.Count; i++)
			{
				TabPage tabPage = new TabPage();
				// Tab titles are one-based. Index i is passed to the control as the zero-based
				// channel index.
				tabPage.Text = String.Format("Channel {0}", i + 1);

				ChannelDiagnostics channelDiagnostics = new ChannelDiagnostics();
				channelDiagnostics.Project = Project;
				channelDiagnostics.ChannelIndex = i;
				channelDiagnostics.Dock = DockStyle.Fill; 
				
				tabPage.Controls.Add(channelDiagnostics);

				tabControl.TabPages.Add(tabPage);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DiagnosticsForm));
			this.tabControl = new System.Windows.Forms.TabControl();
            this.etherTeamPictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl.Location = new System.Drawing.Point(16, 16);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(768, 544);
			this.tabControl.TabIndex = 0;
			// 
			// etherTeamPictureBox
			// 
			this.etherTeamPictureBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.etherTeamPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.etherTeamPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("etherTeamPictureBox.Image")));
            this.etherTeamPictureBox.Location = new System.Drawing.Point(408, 8);
            this.etherTeamPictureBox.Name = "etherTeamPictureBox";
			this.etherTeamPictureBox.Size = new System.Drawing.Size(384, 296);
			this.etherTeamPictureBox.TabIndex = 19;
			this.etherTeamPictureBox.TabStop = false;
            this.etherTeamPictureBox.Click += new System.EventHandler(this.etherTeamPictureBox_Click);
			// 
            // DiagnosticsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.tabControl);
            this.Controls.Add(this.etherTeamPictureBox);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "DiagnosticsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Diagnostics";
            this.ResumeLayout(false);

		}
		#endregion

        private void etherTeamPictureBox_Click(object sender, System.EventArgs e)
        {
            if (back)
            {
                // The picture box overlaps the tab control, and its z-order decides which one
                // covers the other.
                etherTeamPictureBox.BringToFront();
                back = false;
            }
            else
            {
                etherTeamPictureBox.SendToBack();
                back = true;
            }

        }
	}
}

using System;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for AboutForm.
	/// </summary>
	public class AboutForm : SplashForm
	{
		private System.Windows.Forms.Button btOK;

		public AboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btOK
			// 
			this.btOK.BackColor = System.Drawing.SystemColors.Control;
			this.btOK.Location = new System.Drawing.Point(352, 256);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(56, 24);
			this.btOK.TabIndex = 0;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = false;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 293);
			this.Controls.Add(this.btOK);
			this.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Name = "AboutForm";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.Controls.SetChildIndex(this.btOK, 0);
			this.ResumeLayout(false);

		}
		#endregion


		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Closing goes through the base class handler; the button sets no DialogResult.
			this.SplashForm_Close(sender, e);
		}

		/// <summary>
		/// This seems to turn the very annoying Cursor that is always</br>
		/// just behind this Form back to "default".</br>
		/// </summary>
		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			// InitializeComponent sets an I-beam cursor on the form. Resetting it on Load means
			// the form shows the default cursor once it is loaded.
			this.Cursor = Cursors.Default;
		}
	}
}

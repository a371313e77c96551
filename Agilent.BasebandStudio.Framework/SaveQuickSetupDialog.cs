/*
 * Modal dialog that asks for a quick setup name and saves the current setup under that name
 * through the assigned model. The constructor takes its icon from an embedded resource of the
 * entry assembly. The OK handler checks the model for an existing quick setup with that name and
 * asks before replacing it. It shows progress on the status line and puts the earlier status text
 * back when it finishes. Model must be assigned before OK is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for SaveQuickSetupDialog.
	/// </summary>
	internal class SaveQuickSetupDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.TextBox txtQsName;

		private FrameworkModel _model;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SaveQuickSetupDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// set the resource file for the module icon (ApplicationFramework)
			System.Reflection.Assembly theAssembly = System.Reflection.Assembly.GetEntryAssembly();
			string[] resNames = theAssembly.GetManifestResourceNames();
			// Every resource name ending in "App.ico" is loaded in turn, so if several match, the
			// last one becomes the icon.
			foreach(string name in resNames)
			{
				// assume only one App.ico
				if(name.EndsWith("App.ico"))
				{
					System.IO.Stream iconStream = theAssembly.GetManifestResourceStream(name);
					if(iconStream != null)
					{
						this.Icon = new Icon(iconStream);
					}
				}
			}

		}

		
		public string QuickSetupName
		{
			// Returns the text box contents as typed, starting from "My Setup", with no trimming
			// or checking here.
			get {return txtQsName.Text;}
			set { txtQsName.Text = value;}
		}

		public FrameworkModel Model {
			get{return _model;}
			set{_model = value;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveQuickSetupDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.txtQsName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Quick Setup Name:";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btCancel.Location = new System.Drawing.Point(192, 88);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// btOK
			// 
			this.btOK.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btOK.Location = new System.Drawing.Point(32, 88);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 3;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// txtQsName
			// 
			this.txtQsName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtQsName.Location = new System.Drawing.Point(8, 40);
			this.txtQsName.Name = "txtQsName";
			this.txtQsName.Size = new System.Drawing.Size(272, 21);
			this.txtQsName.TabIndex = 4;
			this.txtQsName.Text = "My Setup";
			// 
			// SaveQuickSetupDialog
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(292, 117);
			this.Controls.Add(this.txtQsName);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SaveQuickSetupDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Quick Setup";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// make a temporary backup of existing status bar text
			string oldStatusText = ApplicationStatusSink.GetLastStatus();
			try
			{
				if(_model.QuickSetupExists(QuickSetupName))
				{
					DialogResult res = MessageBox.Show(this, QuickSetupName + " already exists.  Do you want to replace it?", "Save As Quick Setup", MessageBoxButtons.YesNo); 
					// Declining sets DialogResult to None, so the dialog stays open and the user
					// can enter another name.
					if(res == DialogResult.Yes)
					{
						this.Cursor = Cursors.WaitCursor;
						ApplicationStatusSink.Report("Saving quick setup...");
						_model.SaveAsQuickSetup(QuickSetupName);
						DialogResult = DialogResult.OK;
					}
					else
						DialogResult = DialogResult.None;
				}
				else
				{
					this.Cursor = Cursors.WaitCursor;
					ApplicationStatusSink.Report("Saving quick setup...");
					_model.SaveAsQuickSetup(QuickSetupName);
					DialogResult = DialogResult.OK;
				}
			}
			catch(Exception ex)
			{
				// DialogResult is set only after a successful save, so on an error the dialog
				// stays open.
				MessageBox.Show(this, ex.Message, "Error while saving quick setup");
				return;
			}
			finally
			{
				// The finally block also runs after the early return, so the status text and
				// cursor are restored on every path.
				ApplicationStatusSink.Report(oldStatusText);
				this.Cursor = Cursors.Default;
			}
			
		}
	}
}

/*
 * A user control that shows setup instructions as read-only rich text above a diagram picture. One
 * constructor takes the diagram image directly. The obsolete one loads it from a manifest resource
 * of the assembly that holds this class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_HwSystem_TestInstructions.
	/// </summary>
	public class N5101A_HwSystem_TestInstructions : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.RichTextBox instructionsTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public N5101A_HwSystem_TestInstructions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		[Obsolete("The diagram argument for this constructor specifies a manifest resource name within this assembly. As such, this control cannot be properly initialized if the caller is outside this assembly. Use the N5101A_HwSystem_TestInstructions(string[], Image) constructor instead.", false)]
		public N5101A_HwSystem_TestInstructions(string[] instructions, string diagram)
			: this()
		{
			// Each array element becomes one line of the text box.
			instructionsTextBox.Lines = instructions;
			// Any failure, such as a missing resource giving a null stream that Bitmap rejects, is
			// swallowed. The picture then stays empty while the instructions still show.
			try
			{
				// GetExecutingAssembly is the assembly containing this class, so the diagram name
				// must be one of its resources, whoever calls.
				Assembly currentAssembly = Assembly.GetExecutingAssembly();
				Stream stream = currentAssembly.GetManifestResourceStream(diagram);
				pictureBox.Image = new Bitmap(stream);
			}
			catch
			{
			}
		}

		public N5101A_HwSystem_TestInstructions(string[] instructions, System.Drawing.Image diagram)
			: this()
		{
			instructionsTextBox.Lines = instructions;
			pictureBox.Image = diagram;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.instructionsTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(18, 138);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(400, 144);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// instructionsTextBox
			// 
			this.instructionsTextBox.BackColor = System.Drawing.SystemColors.Menu;
			this.instructionsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.instructionsTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.instructionsTextBox.DetectUrls = false;
			this.instructionsTextBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.instructionsTextBox.Location = new System.Drawing.Point(18, 16);
			this.instructionsTextBox.Name = "instructionsTextBox";
			this.instructionsTextBox.ReadOnly = true;
			this.instructionsTextBox.Size = new System.Drawing.Size(400, 112);
			this.instructionsTextBox.TabIndex = 1;
			this.instructionsTextBox.Text = "";
			// 
			// N5101A_HwSystem_TestInstructions
			// 
			this.Controls.Add(this.instructionsTextBox);
			this.Controls.Add(this.pictureBox);
			this.Name = "N5101A_HwSystem_TestInstructions";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

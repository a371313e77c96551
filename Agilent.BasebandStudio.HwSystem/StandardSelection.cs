/*
 * A user control that shows the standards a caller supplies in a sorted list box and lets the
 * caller read or set which one is chosen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for StandardSelection.
	/// </summary>
	public class StandardSelection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox standardListBox;
		private System.Windows.Forms.Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public StandardSelection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			this.standardListBox = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// standardListBox
			// 
			this.standardListBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.standardListBox.Location = new System.Drawing.Point(56, 64);
			this.standardListBox.Name = "standardListBox";
			this.standardListBox.Size = new System.Drawing.Size(320, 212);
			this.standardListBox.Sorted = true;
			this.standardListBox.TabIndex = 132;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(32, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(304, 24);
			this.label2.TabIndex = 131;
			this.label2.Text = "Select a standard to perform from the list below:";
			// 
			// FunctionSelection
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.standardListBox,
				this.label2});
			this.Name = "FunctionSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}
		#endregion

		public string[] SupportedStandards
		{
			set
			{
				// Items replace the old list. Because the list box is sorted, the index 0 selected
				// below is the alphabetically first standard, and an empty array leaves nothing
				// selected.
				standardListBox.Items.Clear();
				standardListBox.Items.AddRange(value);
				if (standardListBox.Items.Count > 0)
				{
					standardListBox.SelectedIndex = 0;
				}
			}
		}
		public string SelectedStandard
		{
            get
            {
                // Returns the text of the selected item, which is empty when nothing is selected.
                return standardListBox.Text;
            }
            set
            {
                // Selects the first item equal to the value by exact, case-sensitive comparison;
                // if none matches, the current selection stays as it is.
                for (int i = 0; i < standardListBox.Items.Count; i++)
                {
                    if ((string)standardListBox.Items[i] == value)
                    {
                        standardListBox.SelectedIndex = i;
                        break;
                    }
                }
            }
		}
	}
}

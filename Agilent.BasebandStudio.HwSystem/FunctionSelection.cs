using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that lists the functions of the application for the user to pick one.
	/// </summary>
	public class FunctionSelection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox functionListBox;
		private System.Windows.Forms.Label label2;

		public FunctionSelection()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.functionListBox = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// functionListBox
			this.functionListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.functionListBox.Location = new System.Drawing.Point(56, 64);
			this.functionListBox.Name = "functionListBox";
			this.functionListBox.Size = new System.Drawing.Size(320, 212);
			this.functionListBox.TabIndex = 132;
			// label2
			this.label2.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.label2.Location = new System.Drawing.Point(32, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(304, 24);
			this.label2.TabIndex = 131;
			this.label2.Text = "Select a function to perform from the list below:";
			// FunctionSelection
			this.Controls.Add(this.functionListBox);
			this.Controls.Add(this.label2);
			this.Name = "FunctionSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Replaces the list, in the order given, and selects the first function.
		/// </summary>
		public string[] SupportedFunctions
		{
			set
			{
				functionListBox.Items.Clear();
				functionListBox.Items.AddRange(value);
				if (functionListBox.Items.Count > 0)
				{
					functionListBox.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// The selected function; setting a function not in the list keeps the selection.
		/// </summary>
		public string SelectedFunction
		{
			get { return functionListBox.Text; }
			set
			{
				int index = functionListBox.Items.IndexOf(value);
				if (index >= 0)
				{
					functionListBox.SelectedIndex = index;
				}
			}
		}
	}
}

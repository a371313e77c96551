/*
 * A user control that frames a PropertyGrid with a title bar and a Hint check box. It shows help
 * for the selected property either in the grid's own help pane or in a read-only rich text pane on
 * the right. Toggling the check box updates a static flag shared by all instances, switches which
 * pane is visible according to IsVerticlaHint, and raises HintEnabledChanged. Selecting a grid
 * item fills the right pane with RTF from a TextDescriptionAttribute, or otherwise with the item
 * label in bold followed by the property description.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.SignalStudio.PropertySupport
{
	public class PropertyGridControl : System.Windows.Forms.UserControl, IHintEnabled
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.CheckBox checkBoxHint;
		private System.Windows.Forms.Label labelTitle;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelTitleLeft;
		private System.Windows.Forms.RichTextBox richTextBoxRight;
		private System.Windows.Forms.Panel panelContent;
		private System.Windows.Forms.Splitter splitterTitle;
		private System.Windows.Forms.Panel panelTitleRight;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.PropertyGrid propertyGrid;

        /// <summary>
        /// Fire when the hint property changes.
        /// </summary>
        public event EnabledValueChangedEventHandler HintEnabledChanged;
        
        /// <summary>
        /// Static, so it is shared by all instances and holds the check state of whichever control
        /// changed last.
        /// </summary>
        private static bool hintFlag = false;
        private bool isVerticalHint;

        public static bool HintFlag
        {
            get {return PropertyGridControl.hintFlag;}
            set {PropertyGridControl.hintFlag = value;}
        }

        public virtual bool HintEnabled
        {
            get {return checkBoxHint.Checked;}
            // Checked raises CheckedChanged only when the value changes, so ChangeHintEnabled is
            // called here as well to apply the layout even when the value is unchanged.
            set 
            {
                checkBoxHint.Checked = value;
                ChangeHintEnabled();
            }
        }

        /// <summary>
        /// Read only by ChangeHintEnabled; a new value takes effect at the next hint toggle or
        /// HintEnabled set, not immediately.
        /// </summary>
        public virtual bool IsVerticlaHint
        {
            get {return isVerticalHint;}
            set {isVerticalHint = value;}
        }

        public virtual System.Windows.Forms.PropertyGrid PropertyGrid
        {
            get {return this.propertyGrid;}
        }

        public virtual String Title
        {
            get {return labelTitle.Text;}
            set {labelTitle.Text = value;}
        }

		public PropertyGridControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			propertyGrid.SelectedGridItemChanged += new 
						SelectedGridItemChangedEventHandler(propertyGrid_SelectedGridItemChanged);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelTitle = new System.Windows.Forms.Panel();
			this.panelTitleRight = new System.Windows.Forms.Panel();
			this.checkBoxHint = new System.Windows.Forms.CheckBox();
			this.splitterTitle = new System.Windows.Forms.Splitter();
			this.panelTitleLeft = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.richTextBoxRight = new System.Windows.Forms.RichTextBox();
			this.panelContent = new System.Windows.Forms.Panel();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelTitle.SuspendLayout();
			this.panelTitleRight.SuspendLayout();
			this.panelTitleLeft.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTitle
			// 
			this.panelTitle.Controls.Add(this.panelTitleRight);
			this.panelTitle.Controls.Add(this.splitterTitle);
			this.panelTitle.Controls.Add(this.panelTitleLeft);
			this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTitle.Location = new System.Drawing.Point(0, 0);
			this.panelTitle.Name = "panelTitle";
			this.panelTitle.Size = new System.Drawing.Size(592, 16);
			this.panelTitle.TabIndex = 0;
			// 
			// panelTitleRight
			// 
			this.panelTitleRight.Controls.Add(this.checkBoxHint);
			this.panelTitleRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTitleRight.Location = new System.Drawing.Point(501, 0);
			this.panelTitleRight.Name = "panelTitleRight";
			this.panelTitleRight.Size = new System.Drawing.Size(88, 16);
			this.panelTitleRight.TabIndex = 4;
			// 
			// checkBoxHint
			// 
			this.checkBoxHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxHint.Location = new System.Drawing.Point(24, -3);
			this.checkBoxHint.Name = "checkBoxHint";
			this.checkBoxHint.Size = new System.Drawing.Size(56, 24);
			this.checkBoxHint.TabIndex = 0;
			this.checkBoxHint.Text = "Hint";
			this.checkBoxHint.CheckedChanged += new System.EventHandler(this.checkBoxHint_CheckedChanged);
			// 
			// splitterTitle
			// 
			this.splitterTitle.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterTitle.Location = new System.Drawing.Point(589, 0);
			this.splitterTitle.Name = "splitterTitle";
			this.splitterTitle.Size = new System.Drawing.Size(3, 16);
			this.splitterTitle.TabIndex = 3;
			this.splitterTitle.TabStop = false;
			// 
			// panelTitleLeft
			// 
			this.panelTitleLeft.Controls.Add(this.labelTitle);
			this.panelTitleLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTitleLeft.Location = new System.Drawing.Point(0, 0);
			this.panelTitleLeft.Name = "panelTitleLeft";
			this.panelTitleLeft.Size = new System.Drawing.Size(592, 16);
			this.panelTitleLeft.TabIndex = 2;
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(592, 16);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(0, 16);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(592, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// richTextBoxRight
			// 
			this.richTextBoxRight.BackColor = System.Drawing.SystemColors.Control;
			this.richTextBoxRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBoxRight.Location = new System.Drawing.Point(0, 0);
			this.richTextBoxRight.Name = "richTextBoxRight";
			this.richTextBoxRight.ReadOnly = true;
			this.richTextBoxRight.Size = new System.Drawing.Size(166, 315);
			this.richTextBoxRight.TabIndex = 0;
			this.richTextBoxRight.Text = "";
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.panelLeft);
			this.panelContent.Controls.Add(this.splitter2);
			this.panelContent.Controls.Add(this.panelRight);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 19);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(592, 317);
			this.panelContent.TabIndex = 5;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.propertyGrid);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(421, 317);
			this.panelLeft.TabIndex = 7;
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.propertyGrid.Size = new System.Drawing.Size(421, 317);
			this.propertyGrid.TabIndex = 0;
			this.propertyGrid.Text = "propertyGrid1";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Location = new System.Drawing.Point(421, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 317);
			this.splitter2.TabIndex = 6;
			this.splitter2.TabStop = false;
			// 
			// panelRight
			// 
			this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelRight.Controls.Add(this.richTextBoxRight);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(424, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(168, 317);
			this.panelRight.TabIndex = 5;
			// 
			// PropertyGridControl
			// 
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelTitle);
			this.Name = "PropertyGridControl";
			this.Size = new System.Drawing.Size(592, 336);
			this.panelTitle.ResumeLayout(false);
			this.panelTitleRight.ResumeLayout(false);
			this.panelTitleLeft.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ChangeHintEnabled()
		{
			// Only one help display is used at a time. In vertical mode the grid's help pane is
			// hidden and the right panel follows the check box; otherwise the right panel is
			// hidden and the grid's help pane follows it.
			if (isVerticalHint)
			{
				propertyGrid.HelpVisible = false;
				panelRight.Visible = checkBoxHint.Checked;
			}
			else
			{
				panelRight.Visible = false;
				propertyGrid.HelpVisible = checkBoxHint.Checked;
			}
		}

		private void checkBoxHint_CheckedChanged(object sender, System.EventArgs e)
		{
            hintFlag = checkBoxHint.Checked;
			ChangeHintEnabled();
            if (HintEnabledChanged != null)
            {
                HintEnabledChanged(this, new EnabledValueChangedEventArgs(HintEnabled));
            }
		}

        private void propertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            PropertyDescriptor propertyDescriptor = e.NewSelection.PropertyDescriptor;
            // Category rows carry no property descriptor, so selecting one clears the pane.
            if (propertyDescriptor != null)
            {
                TextDescriptionAttribute proper = propertyDescriptor.Attributes[typeof(TextDescriptionAttribute)]
                    as TextDescriptionAttribute;
                if (proper != null)
                {
                    // The description is assigned as RTF; text that is not valid RTF makes the
                    // RichTextBox throw ArgumentException.
                    richTextBoxRight.Rtf = proper.Description;
                }
                else
                {
                    // The whole label line is selected and made bold. The caret is then moved to
                    // the end and the selection font reset, so the appended description appears in
                    // the normal font.
                    Font originalFont = richTextBoxRight.Font;
                    richTextBoxRight.Text = e.NewSelection.Label + "\n";
                    richTextBoxRight.SelectAll();
                    richTextBoxRight.SelectionFont = new Font(originalFont, FontStyle.Bold);
                    richTextBoxRight.SelectionStart = richTextBoxRight.Text.Length;
                    richTextBoxRight.SelectionFont = originalFont;
                    if (propertyDescriptor.Description != null
                        && propertyDescriptor.Description.Length > 0)
                    {
                        richTextBoxRight.AppendText(propertyDescriptor.Description);
                    }
                }
            } 
            else
            {
                richTextBoxRight.Clear();
            }
        }
	}
}

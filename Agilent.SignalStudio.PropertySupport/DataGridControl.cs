/*
 * Builds a user control with a title row (a label and a Hint check box), a data grid, and two hint
 * panes, one docked to the right and one below the grid. When the grid's current cell changes, the
 * handler takes the first item of a list data source and finds the property named by the current
 * column's mapping name. It writes that property's description into the pane chosen by the
 * vertical-hint flag. Toggling the check box shows at most one pane, sets the shared
 * PropertyGridControl.HintFlag and raises HintEnabledChanged. The constructor runs the designer
 * layout before CreateDataGrid, which swaps the designer grid for a fresh, wired one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    ///     WYSIWYG DataGridCotrol
    /// </summary>
    public class DataGridControl : System.Windows.Forms.UserControl, IHintEnabled
    {
        private System.Windows.Forms.Splitter splitterHint;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.RichTextBox richTextBoxRight;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.Panel panelTitleLeft;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.CheckBox checkBoxHint;
        /// <summary>
        /// CreateDataGrid replaces and disposes this grid, so a reference taken from the DataGrid
        /// property before a later CreateDataGrid call points to a disposed control.
        /// </summary>
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.RichTextBox richTextBoxBottom;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Decides which pane ChangeHintEnabled shows and which pane the cell handler writes to.
        /// </summary>
        private bool isVerticalHint = false;
        public virtual bool IsVerticlaHint
        {
            get
            {
                return isVerticalHint;
            }
            set
            {
                // Only the field is stored here, so pane visibility does not follow until
                // ChangeHintEnabled runs again, through the HintEnabled setter or a check box
                // change.
                isVerticalHint = value;
            }

        }
        private bool hintsReflection = true;
        /// <summary>
        /// True:display hints in realtime, false:don't display hints in realtime.
        /// </summary>
        public virtual bool HintsReflection
        {
            get
            {
                return hintsReflection;
            }
            set
            {
                // While false, dataGrid_CurrentCellChanged returns at once and the hint panes keep
                // whatever text they already hold.
                hintsReflection = value;
            }

        }
        public virtual System.Windows.Forms.DataGrid DataGrid
        {
            get
            {
                return dataGrid;
            }
        }
        /// <summary>
        /// Raised only from checkBoxHint_CheckedChanged, after pane visibility has been updated,
        /// never directly from the HintEnabled setter.
        /// </summary>
        public event EnabledValueChangedEventHandler HintEnabledChanged;
        /// <summary>
        /// "IHintEnabled" implmentation.
        /// </summary>
        public virtual bool HintCheckBoxVisible
        {
            set
            {
                checkBoxHint.Visible = value;
            }

            get
            {
                return checkBoxHint.Visible;
            }
        }
        /// <summary>
        /// "IHintEnabled" implmentation.
        /// </summary>
        public virtual bool HintEnabled
        {
            set
            {
                checkBoxHint.Checked = value;
                // If the value differs from the current state, CheckedChanged also fires and runs
                // ChangeHintEnabled and the event, so the panes are updated twice. If the value is
                // unchanged, only this explicit call runs, which still applies the current
                // vertical flag.
                ChangeHintEnabled();
            }

            get
            {
                return checkBoxHint.Checked;
            }
        }
        public virtual string Title
        {
            set
            {
                labelTitle.Text = value;
            }

            get
            {
                return labelTitle.Text;
            }
        }
        public DataGridControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent because CreateDataGrid reads the designer grid's
            // CaptionVisible and BackgroundColor. Other designer settings, such as
            // HeaderForeColor, are not carried over.
            CreateDataGrid();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitterHint = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.richTextBoxRight = new System.Windows.Forms.RichTextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.panelTitleLeft = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.checkBoxHint = new System.Windows.Forms.CheckBox();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.richTextBoxBottom = new System.Windows.Forms.RichTextBox();
            this.panelRight.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.panelTitleLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterHint
            // 
            this.splitterHint.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterHint.Location = new System.Drawing.Point(365, 19);
            this.splitterHint.Name = "splitterHint";
            this.splitterHint.Size = new System.Drawing.Size(3, 293);
            this.splitterHint.TabIndex = 8;
            this.splitterHint.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.richTextBoxRight);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.ForeColor = System.Drawing.SystemColors.GrayText;
            this.panelRight.Location = new System.Drawing.Point(368, 19);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(136, 293);
            this.panelRight.TabIndex = 9;
            // 
            // richTextBoxRight
            // 
            this.richTextBoxRight.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBoxRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxRight.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxRight.Name = "richTextBoxRight";
            this.richTextBoxRight.ReadOnly = true;
            this.richTextBoxRight.Size = new System.Drawing.Size(134, 291);
            this.richTextBoxRight.TabIndex = 0;
            this.richTextBoxRight.Text = "";
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Enabled = false;
            this.splitter1.Location = new System.Drawing.Point(0, 16);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(504, 3);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.splitter3);
            this.panelTitle.Controls.Add(this.panelTitleLeft);
            this.panelTitle.Controls.Add(this.checkBoxHint);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(504, 16);
            this.panelTitle.TabIndex = 5;
            // 
            // splitter3
            // 
            this.splitter3.Location = new System.Drawing.Point(344, 0);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(3, 16);
            this.splitter3.TabIndex = 3;
            this.splitter3.TabStop = false;
            // 
            // panelTitleLeft
            // 
            this.panelTitleLeft.Controls.Add(this.labelTitle);
            this.panelTitleLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTitleLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTitleLeft.Name = "panelTitleLeft";
            this.panelTitleLeft.Size = new System.Drawing.Size(344, 16);
            this.panelTitleLeft.TabIndex = 2;
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(344, 16);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxHint
            // 
            this.checkBoxHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxHint.Location = new System.Drawing.Point(440, -3);
            this.checkBoxHint.Name = "checkBoxHint";
            this.checkBoxHint.Size = new System.Drawing.Size(56, 24);
            this.checkBoxHint.TabIndex = 0;
            this.checkBoxHint.Text = "Hint";
            this.checkBoxHint.CheckedChanged += new System.EventHandler(this.checkBoxHint_CheckedChanged);
            // 
            // dataGrid
            // 
            this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGrid.CaptionVisible = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(365, 210);
            this.dataGrid.TabIndex = 10;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelGrid);
            this.panelLeft.Controls.Add(this.splitter2);
            this.panelLeft.Controls.Add(this.panelBottom);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 19);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(365, 293);
            this.panelLeft.TabIndex = 11;
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.dataGrid);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 0);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(365, 210);
            this.panelGrid.TabIndex = 13;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 210);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(365, 3);
            this.splitter2.TabIndex = 12;
            this.splitter2.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBottom.Controls.Add(this.richTextBoxBottom);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 213);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(365, 80);
            this.panelBottom.TabIndex = 11;
            // 
            // richTextBoxBottom
            // 
            this.richTextBoxBottom.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBoxBottom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxBottom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.richTextBoxBottom.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxBottom.Name = "richTextBoxBottom";
            this.richTextBoxBottom.Size = new System.Drawing.Size(363, 78);
            this.richTextBoxBottom.TabIndex = 0;
            this.richTextBoxBottom.Text = "";
            // 
            // DataGridControl
            // 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.splitterHint);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelTitle);
            this.Name = "DataGridControl";
            this.Size = new System.Drawing.Size(504, 312);
            this.panelRight.ResumeLayout(false);
            this.panelTitle.ResumeLayout(false);
            this.panelTitleLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Replaces the grid with a new one that keeps only the caption visibility and background
        /// colour, rewires the hint handler and clears both hint panes.
        /// </summary>
        public void CreateDataGrid()
        {
            // panelGrid holds only the grid, so clearing it detaches the old grid before the new
            // one is added.
            panelGrid.Controls.Clear();
            DataGrid previousDataGrid = dataGrid;
            dataGrid = new DataGrid();
            // Gets some information from old dataGrid object.
            dataGrid.CaptionVisible = previousDataGrid.CaptionVisible;
            dataGrid.BackgroundColor = previousDataGrid.BackgroundColor;
            panelGrid.Controls.Add(dataGrid);
            dataGrid.Dock = DockStyle.Fill;
            // Only the grid created here gets the hint handler; the designer-built grid never had
            // it attached.
            dataGrid.CurrentCellChanged += new EventHandler(dataGrid_CurrentCellChanged);
            // Sets RichTextbox to nothing
            richTextBoxBottom.Clear();
            richTextBoxRight.Clear();

            // The old grid is disposed only after the new one is in place, since its settings are
            // copied first.
            if (previousDataGrid != null)
            {
                previousDataGrid.Dispose();
            }
        }
        /// <summary>
        /// Only one hint pane is ever shown: the right one when the hint is vertical, otherwise the
        /// bottom one, and only while the check box is checked.
        /// </summary>
        private void ChangeHintEnabled()
        {
            if (isVerticalHint)
            {
                panelBottom.Visible = false;
                panelRight.Visible = checkBoxHint.Checked;
            }
            else
            {
                panelBottom.Visible = checkBoxHint.Checked;
                panelRight.Visible = false;
            }
        }

        /// <summary>
        /// Also sets the shared PropertyGridControl.HintFlag, so toggling here affects that flag
        /// for every user of it.
        /// </summary>
        private void checkBoxHint_CheckedChanged(object sender, System.EventArgs e)
        {
            PropertyGridControl.HintFlag = checkBoxHint.Checked;
            ChangeHintEnabled();
            if (HintEnabledChanged != null)
            {
                // HintEnabled reads checkBoxHint.Checked, so the event carries the new state.
                HintEnabledChanged(this, new EnabledValueChangedEventArgs(HintEnabled));
            }
        }

        /// <summary>
        /// Shows the description of the property bound to the current column; does nothing when
        /// HintsReflection is off.
        /// </summary>
        private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (!HintsReflection)
            {
                return;
            }
            // The handler assumes a current cell exists and that table style 0 has a column style
            // at this index.
            int columnIndex = dataGrid.CurrentCell.ColumnNumber;
            // Assumes the grid has at least one table style with a column at the current index.
            DataGridColumnStyle style = dataGrid.TableStyles[0].GridColumnStyles[columnIndex];
            // Only list data sources are handled, and the first item's type stands for every row.
            IList dataSource = dataGrid.DataSource as IList;
            if (dataSource != null && dataSource.Count != 0)
            {
                // For example, with a list of items whose type implements IProxyTargetProvider,
                // the lookup below runs on that type's base type rather than on the item's own
                // type.
                Type type = dataSource[0].GetType();
                // For items implementing IProxyTargetProvider, the property is looked up on the
                // base type.
                Type proxyTargetInterface = type.GetInterface("IProxyTargetProvider");
                if (proxyTargetInterface != null)
                {
                    type = type.BaseType;
                }
                // A null result happens when the mapping name matches no public property, and the
                // pane is then left unchanged.
                PropertyInfo p = type.GetProperty(style.MappingName);
                RichTextBox rtb;
                // The pane is chosen from the flag at the time of the change and is written even
                // while the check box is unchecked and the pane is hidden.
                if (isVerticalHint)
                {
                    rtb = richTextBoxRight;
                }
                else
                {
                    rtb = richTextBoxBottom;
                }
                // If no property matches the column's mapping name, the pane keeps its previous
                // text.
                if (p != null)
                {
                    TextDescriptionAttribute[] att = p.GetCustomAttributes(typeof(TextDescriptionAttribute), true) as TextDescriptionAttribute[];
                    // A TextDescriptionAttribute takes precedence and its Description is loaded as
                    // RTF, replacing the pane's content.
                    if (att != null && att.Length > 0)
                    {
                        // The Description must be valid RTF; the RichTextBox Rtf setter throws
                        // ArgumentException otherwise.
                        rtb.Rtf = att[0].Description;
                        return;
                    }
                    // This is reached only when no TextDescriptionAttribute is found, so a
                    // property carrying both shows only the RTF text.
                    System.ComponentModel.DescriptionAttribute[] desAtt = p.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true) as System.ComponentModel.DescriptionAttribute[];
                    if (desAtt != null && desAtt.Length > 0)
                    {
                        // The existing text is turned bold and the plain description is appended
                        // in the default font, so earlier text stays in the pane.
                        Font defaultFont = rtb.Font;
                        rtb.SelectAll();
                        rtb.SelectionFont = new Font(defaultFont, FontStyle.Bold);
                        rtb.SelectionStart = rtb.Text.Length;
                        rtb.SelectionFont = defaultFont;
                        // For example, visiting columns with descriptions A and then B leaves the
                        // pane reading A in bold, directly followed by B in the default font, with
                        // no separator. A third column with C bolds A and B and appends C.
                        rtb.AppendText(desAtt[0].Description);
                    }
                }
            }
        }
    }
}

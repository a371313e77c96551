using System;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>
    /// MultiStandardsWelcomeForm provides a derived class from WelcomeForm to enable the use of
    /// multi-standard bench functions.
    /// </summary>
    public class MultiStandardsWelcomeForm : WelcomeForm
    {
        private System.Windows.Forms.TreeView m_multiStdTreeView1;
        private Hashtable m_CapabilityTable = new Hashtable();
        public MultiStandardsWelcomeForm()
        {
            InitializeComponent();
            this.m_CapabilityTable = new Hashtable();
        }

        private void InitializeComponent()
        {
            this.m_multiStdTreeView1 = new System.Windows.Forms.TreeView();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_multiStdTreeView1
            // 
            this.m_multiStdTreeView1.Enabled = false;
            this.m_multiStdTreeView1.Location = new System.Drawing.Point(80, 148);
            this.m_multiStdTreeView1.Name = "m_multiStdTreeView1";
            this.m_multiStdTreeView1.Size = new System.Drawing.Size(312, 82);
            this.m_multiStdTreeView1.TabIndex = 98;
            // 
            // MultiStandardsWelcomeForm
            //             
            this.ClientSize = new System.Drawing.Size(458, 387);            
            this.Controls.Add(this.m_multiStdTreeView1);
            this.Name = "MultiStandardsWelcomeForm";
            this.Load += new System.EventHandler(this.MultiStandardsWelcomeForm_Load);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.simulatedHwRadioButton, 0);
            this.Controls.SetChildIndex(this.newHwRadioButton, 0);
            this.Controls.SetChildIndex(this.dontShowCheckBox, 0);
            this.Controls.SetChildIndex(this.simulatedHwListBox, 0);
            this.Controls.SetChildIndex(this.mruHwRadioButton, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.m_multiStdTreeView1, 0);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Perform appropriate initialization once the form is displayed.  Many of the changes
        /// here are to synchronizing the visible and enabled state of the new controls added to 
        /// the form.
        /// </summary>
        private void MultiStandardsWelcomeForm_Load(object sender, System.EventArgs e)
        {
            // The tree replaces the base list box, so only one of the two is shown.
            this.simulatedHwListBox.Visible = false;
            this.m_multiStdTreeView1.Visible = true;
        }

        /// <summary>
        /// Make sure to enable the proper controls when this radio button is checked.  In this
        /// case, we need to enable the m_multiStdTreeView1 controls, since they are the ones
        /// representing the available simulated modules.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void simulatedHwRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.m_multiStdTreeView1.Enabled = true;
            // Nodes[0] requires AddItems to have added at least one standard first; an empty tree
            // throws here.
            this.m_multiStdTreeView1.SelectedNode = this.m_multiStdTreeView1.Nodes[0].Nodes[0];
            this.okButton.Enabled = true;
        }

        // Disable the m_multiStdTreeView1 controls when the other radio button is checked instead.
        protected override void otherRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.m_multiStdTreeView1.Enabled = false;
            this.okButton.Enabled = true;
        }

        /// <summary>
        /// Populates the items list based on the items added to the ArrayList.  Each item is
        /// parsed to get the standard name, and it is parsed using spaces rather than
        /// underlines.
        /// </summary>
        /// <param name="items"></param>
        public override void AddItems(ArrayList items)
        {            
            string standardName;
            int i = 0;            
            // Every item must be a string, or the cast in the loop throws.
            foreach (string functionName in items)
            {
                standardName = this.ParseStandardName(functionName);
                if(!(m_CapabilityTable.Contains(standardName)))
                {
                    this.m_CapabilityTable.Add(standardName, i);
                    this.m_multiStdTreeView1.Nodes.Add(standardName);
                    i++;
                }
                // The stored index equals the group node's position because a key and its node are
                // always added together, with i counting both.
                int currentIndex = (int)this.m_CapabilityTable[standardName];
                this.m_multiStdTreeView1.Nodes[currentIndex].Nodes.Add(functionName);
            }
            // Collapsing shows only the standard nodes until the user expands one.
            m_multiStdTreeView1.CollapseAll();
        }
        public override string SelectedItem()
        {
            // This returns the text of whichever node is selected, which can be a standard group
            // node rather than a function name.
            return this.m_multiStdTreeView1.SelectedNode.Text;
        }

        /// <summary>
        /// The default implementation of ParseStandardName splits the string at each space and returns
        /// the first two sections joined by a space, or the first section if there is only one.  To override,
        /// create a derived class from MultiStandardsWelcomeForm that overrides this method with a more
        /// detailed version, and return that derived object from GetMultiStandardsWelcomeForm.
        /// </summary>
        /// <param name="functionName">Function name to parse</param>
        /// <returns>The substring of functionName that is equivalent to the name of the standard</returns>
        protected virtual string ParseStandardName(string functionName)
        {
            string standardName = null;
            // For example, "LTE FDD Uplink" yields "LTE FDD" and "GSM" yields "GSM". Two spaces in
            // a row produce an empty part.
            string[] standardNameParts = functionName.Split(' ');
            if (standardNameParts.Length > 1)
                standardName = standardNameParts[0] + " " + standardNameParts[1];
            else
                standardName = standardNameParts[0];
            return standardName;
        }
    }
}

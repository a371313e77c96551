/*
 * Borderless window whose size can be pinned: once ManualSize is assigned, every layout pass
 * resizes the form back to that size while keeping its current location. The constructor builds
 * the designer-defined appearance first and then hooks the Layout handler that enforces the size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.SignalStudio.PropertySupport
{
    public class DropDownForm : Form
    {
        /// <summary>
        /// Stays false until ManualSize is first set, so layout leaves the designer size alone
        /// until then; nothing here sets it back to false.
        /// </summary>
        private bool manualSizeEnabled = false;

        private Size manualSize;
        public Size ManualSize
        {
            get { return manualSize; }
            set
            {
                manualSize = value;
                manualSizeEnabled = true;
            }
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
            this.SuspendLayout();
            // 
            // DropDownForm
            // 
            this.ClientSize = new System.Drawing.Size(32, 21);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DropDownForm";
            this.Text = "DropDownForm";
            this.ResumeLayout(false);

		}
		#endregion

        private System.ComponentModel.IContainer components = null;

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public DropDownForm()
        {
            InitializeComponent();
            this.Layout += new LayoutEventHandler(DropDownForm_Layout);
        }

        #endregion

        #region Event Handlers

        private void DropDownForm_Layout(object sender, LayoutEventArgs e)
        {
            if (manualSizeEnabled)
            {
                // The location is saved and reapplied so that the resize keeps the form's top-left
                // corner in place.
                Point location = this.Location;
                this.Size = manualSize;
                this.Location = location;
            }
        }

        #endregion
    }
}

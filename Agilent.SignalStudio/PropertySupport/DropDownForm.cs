/*
 * A borderless form that, once ManualSize has been assigned, resets itself to that size on every
 * layout pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Agilent.SignalStudio.PropertySupport
{
    public partial class DropDownForm : Form
    {
        public DropDownForm()
        {
            InitializeComponent();
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.DropDownForm_Layout);
        }

        private void DropDownForm_Layout(System.Object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (this.manualSizeEnabled)
            {
                // Location is saved before the resize and set again afterwards, so that the form's
                // position stays unchanged.
                Point p = this.Location;
                this.Size = manualSize;
                this.Location = p;
            }
        }
    }
}

namespace Agilent.SignalStudio.PropertySupport
{
    partial class DropDownForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Drawing.Size manualSize = new System.Drawing.Size(0, 0);
        private bool manualSizeEnabled = false;
        
        public System.Drawing.Size ManualSize
        {
            get 
            { 
                return manualSize; 
            }
            set 
            { 
                manualSize = value; 
                manualSizeEnabled = true; 
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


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
    }
}

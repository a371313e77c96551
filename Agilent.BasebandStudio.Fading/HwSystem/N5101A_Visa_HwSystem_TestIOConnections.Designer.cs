namespace Agilent.BasebandStudio.Fading.HwSystem
{
    partial class N5101A_Visa_HwSystem_TestIOConnections
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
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
            this.testN5101AConnectionLabel = new System.Windows.Forms.Label();
            this.testVisaConnectionLabel = new System.Windows.Forms.Label();
            this.testN5101AForDramLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // testN5101AConnectionLabel
            // 
            this.testN5101AConnectionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.testN5101AConnectionLabel.Location = new System.Drawing.Point( 48, 24 );
            this.testN5101AConnectionLabel.Name = "testN5101AConnectionLabel";
            this.testN5101AConnectionLabel.Size = new System.Drawing.Size( 352, 32 );
            this.testN5101AConnectionLabel.TabIndex = 127;
            this.testN5101AConnectionLabel.Text = "Testing I/O connection for N5101A PCI card ...";
            // 
            // testVisaConnectionLabel
            // 
            this.testVisaConnectionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.testVisaConnectionLabel.Location = new System.Drawing.Point( 48, 125 );
            this.testVisaConnectionLabel.Name = "testVisaConnectionLabel";
            this.testVisaConnectionLabel.Size = new System.Drawing.Size( 352, 46 );
            this.testVisaConnectionLabel.TabIndex = 128;
            this.testVisaConnectionLabel.Text = "Testing I/O connection for VISA resource ...";
            // 
            // testN5101AForDramLabel
            // 
            this.testN5101AForDramLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
            this.testN5101AForDramLabel.Location = new System.Drawing.Point( 48, 70 );
            this.testN5101AForDramLabel.Name = "testN5101AForDramLabel";
            this.testN5101AForDramLabel.Size = new System.Drawing.Size( 328, 32 );
            this.testN5101AForDramLabel.TabIndex = 133;
            this.testN5101AForDramLabel.Text = "Checking for DRAM modules on the N5101A PCI card ...";
            // 
            // N5101A_Visa_HwSystem_TestIOConnections
            // 
            this.Controls.Add( this.testN5101AForDramLabel );
            this.Controls.Add( this.testVisaConnectionLabel );
            this.Controls.Add( this.testN5101AConnectionLabel );
            this.Name = "N5101A_Visa_HwSystem_TestIOConnections";
            this.Size = new System.Drawing.Size( 436, 190 );
            this.ResumeLayout( false );

        }
        #endregion
    }
}

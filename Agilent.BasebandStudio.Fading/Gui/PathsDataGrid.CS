using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.Fading;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class PathsDataGrid : System.Windows.Forms.UserControl
	{
        private Channel channel = null;

        public Channel Channel
        {
            get 
			{
				return this.channel;
			}
            set 
			{
				this.channel = value;
				this.Reload();
			}
        }


		#region DataGrids

        private MultipathFadingPathsDataGrid multipathFadingPathsDataGrid;
        private BirthDeathPathsDataGrid birthDeathPathsDataGrid;
        private MovingPropagationPathsDataGrid movingPropagationPathsDataGrid;
        private DataGrid nullDataGrid;
        

		#endregion DataGrids

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PathsDataGrid()
		{
			InitializeComponent();
		}

        public void Reload()
        {
            if (this.Channel != null)
            {
                if (this.channel is MultipathFadingChannel)
                {
                    this.multipathFadingPathsDataGrid.Channel = (MultipathFadingChannel)this.channel;
                    this.movingPropagationPathsDataGrid.Channel = null;
                    this.birthDeathPathsDataGrid.Channel = null;
                    this.multipathFadingPathsDataGrid.BringToFront();
                }
                else if (this.channel is MovingPropagationChannel)
                {
                    this.multipathFadingPathsDataGrid.Channel = null;
                    this.movingPropagationPathsDataGrid.Channel = (MovingPropagationChannel)this.channel;
                    this.birthDeathPathsDataGrid.Channel = null;
                    this.movingPropagationPathsDataGrid.BringToFront();
                }
                else if (this.channel is BirthDeathChannel)
                {
                    this.multipathFadingPathsDataGrid.Channel = null;
                    this.movingPropagationPathsDataGrid.Channel = null;
                    this.birthDeathPathsDataGrid.Channel = (BirthDeathChannel)this.channel;
                    this.birthDeathPathsDataGrid.BringToFront();
                }
            }
            else
            {
                this.multipathFadingPathsDataGrid.Channel = null;
                this.movingPropagationPathsDataGrid.Channel = null;
                this.birthDeathPathsDataGrid.Channel = null;
                this.nullDataGrid.BringToFront();
            }

            this.Invalidate();
            this.Update();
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
            this.multipathFadingPathsDataGrid = new MultipathFadingPathsDataGrid();
            this.birthDeathPathsDataGrid = new BirthDeathPathsDataGrid();
            this.movingPropagationPathsDataGrid = new MovingPropagationPathsDataGrid();
            this.nullDataGrid = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.nullDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // multipathFadingPathsDataGrid
            // 
            this.multipathFadingPathsDataGrid.Channel = null;
            this.multipathFadingPathsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multipathFadingPathsDataGrid.Name = "multipathFadingPathsDataGrid";
            this.multipathFadingPathsDataGrid.Size = new System.Drawing.Size(480, 300);
            this.multipathFadingPathsDataGrid.TabIndex = 0;
            // 
            // birthDeathPathsDataGrid
            // 
            this.birthDeathPathsDataGrid.Channel = null;
            this.birthDeathPathsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.birthDeathPathsDataGrid.Name = "birthDeathPathsDataGrid";
            this.birthDeathPathsDataGrid.Size = new System.Drawing.Size(480, 300);
            this.birthDeathPathsDataGrid.TabIndex = 1;
            // 
            // movingPropagationPathsDataGrid
            // 
            this.movingPropagationPathsDataGrid.Channel = null;
            this.movingPropagationPathsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.movingPropagationPathsDataGrid.Name = "movingPropagationPathsDataGrid";
            this.movingPropagationPathsDataGrid.Size = new System.Drawing.Size(480, 300);
            this.movingPropagationPathsDataGrid.TabIndex = 2;
            // 
            // nullDataGrid
            // 
            this.nullDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.nullDataGrid.CaptionForeColor = System.Drawing.SystemColors.GrayText;
            this.nullDataGrid.DataMember = "";
            this.nullDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nullDataGrid.Enabled = false;
            this.nullDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.nullDataGrid.Name = "nullDataGrid";
            this.nullDataGrid.Size = new System.Drawing.Size(480, 300);
            this.nullDataGrid.TabIndex = 3;
            // 
            // PathsDataGrid
            // 
            this.Controls.Add(this.multipathFadingPathsDataGrid);
            this.Controls.Add(this.movingPropagationPathsDataGrid);
            this.Controls.Add(this.birthDeathPathsDataGrid);
            this.Controls.Add(this.nullDataGrid);
            this.Name = "PathsDataGrid";
            this.Size = new System.Drawing.Size(480, 300);
            ((System.ComponentModel.ISupportInitialize)(this.nullDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion Component Designer generated code
	}
}

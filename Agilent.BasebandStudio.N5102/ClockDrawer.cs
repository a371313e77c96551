namespace Agilent.BasebandStudio.N5102
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Serves as the visual representation of the clock rate
	/// </summary>
	public class ClockDrawer : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ClockDrawer()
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
			// 
			// ClockDrawer
			// 
			this.Name = "ClockDrawer";
			this.Size = new System.Drawing.Size(272, 152);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ClockDrawer_Paint);

		}
		#endregion

		private void ClockDrawer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawString("I Data", new Font("Arial", 10), Brushes.Black, new Point(0, 0));
			g.DrawString("Q Data", new Font("Arial", 10), Brushes.Black, new Point(0, 25));
			Pen blackPen = new Pen(Color.Black, 1);
			// Each crossing here is 20 pixels wide, twice the 10-pixel crossings that ClockDisplay
			// draws on its data rails.
			g.DrawLine(blackPen, new Point(60, 0), new Point(80, 0));
			g.DrawLine(blackPen, new Point(60, 15), new Point(80, 15));
			g.DrawLine(blackPen, new Point(80, 0), new Point(100, 15));
			g.DrawLine(blackPen, new Point(80, 15), new Point(100, 0));
			g.DrawLine(blackPen, new Point(100, 0), new Point(180, 0));
			g.DrawLine(blackPen, new Point(100, 15), new Point(180, 15));
			g.DrawLine(blackPen, new Point(180, 0), new Point(200, 15));
			g.DrawLine(blackPen, new Point(180, 15), new Point(200, 0));
			g.DrawLine(blackPen, new Point(200, 0), new Point(260, 0));
			g.DrawLine(blackPen, new Point(200, 15), new Point(260, 15));

			g.DrawLine(blackPen, new Point(60, 25), new Point(80, 25));
			g.DrawLine(blackPen, new Point(60, 40), new Point(80, 40));
			g.DrawLine(blackPen, new Point(80, 25), new Point(100, 40));
			g.DrawLine(blackPen, new Point(80, 40), new Point(100, 25));
			g.DrawLine(blackPen, new Point(100, 25), new Point(180, 25));
			g.DrawLine(blackPen, new Point(100, 40), new Point(180, 40));
			g.DrawLine(blackPen, new Point(180, 25), new Point(200, 40));
			g.DrawLine(blackPen, new Point(180, 40), new Point(200, 25));
			g.DrawLine(blackPen, new Point(200, 25), new Point(260, 25));
			g.DrawLine(blackPen, new Point(200, 40), new Point(260, 40));
		}

	}
}

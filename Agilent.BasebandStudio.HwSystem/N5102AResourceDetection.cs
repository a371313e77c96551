/*
 * Probes for an N5102A through the static TestN5102AConnection of the N5101A_N5102A self-tests
 * engine. It turns the yes or no answer into result text and into footer text that tells the user
 * to go on or to go back.
 */
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that looks for an N5102A Signal Interface Module on the Digital Bus of an
	/// N5101A PCI card and reports the result.
	/// </summary>
	public class N5102AResourceDetection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label resultsLabel;
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label footerLabel;

		public N5102AResourceDetection()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.resultsLabel = new System.Windows.Forms.Label();
			this.headerLabel = new System.Windows.Forms.Label();
			this.footerLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// resultsLabel
			this.resultsLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.resultsLabel.Location = new System.Drawing.Point(56, 120);
			this.resultsLabel.Name = "resultsLabel";
			this.resultsLabel.Size = new System.Drawing.Size(320, 72);
			this.resultsLabel.TabIndex = 126;
			// headerLabel
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.headerLabel.Location = new System.Drawing.Point(56, 56);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(320, 64);
			this.headerLabel.TabIndex = 125;
			this.headerLabel.Text = "Detecting the N5102A Signal Interface Module...";
			// footerLabel
			this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.footerLabel.Location = new System.Drawing.Point(56, 200);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(320, 68);
			this.footerLabel.TabIndex = 127;
			// N5102AResourceDetection
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.resultsLabel);
			this.Controls.Add(this.headerLabel);
			this.Name = "N5102AResourceDetection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Looks for the N5102A on the card's Digital Bus and shows whether it answered.
		/// </summary>
		public void DetectN5102A(N5101AResource n5101A)
		{
			bool connected = false;
			resultsLabel.Text = "";
			footerLabel.Text = "";
			// A null card skips the probe, so the result reads NOT connected and the header keeps
			// its earlier text.
			if (n5101A != null)
			{
				headerLabel.Text = "Detecting the N5102A Signal Interface Module connected to the N5101A PCI card " + n5101A.Name + " ...";
				// DoEvents repaints the new header before the probe blocks the UI thread.
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				connected = N5101A_N5102A_HwSystem_SelfTestsEngine.TestN5102AConnection(n5101A);
				Cursor.Current = Cursors.Default;
			}
			resultsLabel.Text = "N5102A Signal Interface Module" + (connected ? " connected." :
				" NOT connected.\nPlease check the Digital Bus cable and the power of the N5102A.");
			footerLabel.Text = "Press the Next button to continue" + (connected ? "." :
				" or press the Back button to select another N5101A PCI card.");
		}
	}
}

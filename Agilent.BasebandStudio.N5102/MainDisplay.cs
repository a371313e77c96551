/*
 * A Windows Forms control that paints a block diagram scaled to its own size: the instrument box,
 * the device under test, connectors, a label block, and arrows showing frequency reference, clock
 * source and data direction. Three state fields are changed through public setters, and each
 * setter repaints only when the value actually changes. The Paint handler reads those fields to
 * pick which blocks and arrows to draw. Resizing also repaints, because every coordinate is
 * derived from the current Size. Arrows are drawn through ItemDrawer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// Block diagram of the instrument, its clock source, frequency reference and data direction.
	/// </summary>
	public class MainDisplay : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Default label lines for the left block, one text line per array entry.
		/// </summary>
		private String[] _label =new String[]{"N5110B"};
		/// <summary>
		/// These codes are shared by the clock source and the frequency reference, which uses only
		/// EXTERNAL and INTERNAL. Both int fields start at 0 (EXTERNAL), and _directionOutput
		/// starts false, so a new control shows external sources and input arrows.
		/// </summary>
		private const int EXTERNAL = 0;
		private const int INTERNAL = 1;
		private const int DEVICE = 2;
		private	int _clockSource;
		private int _freqRefSource;
		private bool _directionOutput;


		public void SetProductLabel(String [] label)
		{
			// Stores the array reference itself and does not repaint, so new labels appear at the
			// next paint. Paint reads Length on every entry, so neither the array nor any entry
			// may be null.
			_label=label;
		}

		public void setClockSourceExternal()
		{
			// The guard skips a redundant Refresh, which invalidates and repaints at once.
			if(_clockSource!=EXTERNAL)
			{
				_clockSource=EXTERNAL;
				this.Refresh();
			}
		}

		public void setClockSourceInternal()
		{
			if(_clockSource!=INTERNAL)
			{
				_clockSource=INTERNAL;
				this.Refresh();
			}
		}

		public void setClockSourceDevice()
		{
			if(_clockSource!=DEVICE)
			{
				_clockSource=DEVICE;
				this.Refresh();
			}
		}


		public void setFreqRefSourceInternal()
		{
			if(_freqRefSource!=INTERNAL)
			{
				_freqRefSource=INTERNAL;
				this.Refresh();
			}
		}

		public void setFreqRefSourceExternal()
		{
			if(_freqRefSource!=EXTERNAL)
			{
				_freqRefSource=EXTERNAL;
				this.Refresh();
			}
		}

		public void setDirectionInput()
		{
			if(_directionOutput==true)
			{
				_directionOutput=false;
				this.Refresh();
			}
		}

		public void setDirectionOutput()
		{
			if(_directionOutput==false)
			{
				_directionOutput=true;
				this.Refresh();
			}
		}

		/// <summary>
		/// Draws a bevelled box: a black outline, white highlight lines on the top and left,
		/// 2-pixel dark lines on the right and bottom, and an inset AliceBlue fill drawn last.
		/// </summary>
		private void drawRaisedRectangle(Graphics g, Pen blackPen, Pen medblackPen, Pen whitePen, float x, float y, float width, float height)
		{
			g.DrawRectangle(blackPen, x, y, width, height);
			g.DrawLine(whitePen, x+1, y+1, x+width-1, y+1);
			g.DrawLine(whitePen, x+1, y+1, x+1, y+height-1);
			g.DrawLine(medblackPen, x+width, y, x+width, y+height);
			g.DrawLine(medblackPen, x, y+height, x+width, y+height);
			g.FillRectangle(Brushes.AliceBlue, x+2, y+1, width-3, height-2);
		}

		public MainDisplay()
		{
			InitializeComponent();
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer-held components are released here; none are added in
			// InitializeComponent, so components stays null.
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
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "MainDisplay";
			this.Size = new System.Drawing.Size(880, 288);
			this.SizeChanged += new System.EventHandler(this.testDraw2_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.testDraw2_Paint);

		}
		#endregion



		private void testDraw2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

			// Control size drives the whole layout, so the diagram stretches with the control
			// instead of clipping.
			Size si = this.Size;

			//h,w describes size of the background and controls its drawing area
			float h=si.Height;
			float w=si.Width;

			// Divides the area into a 52-column by 25-row grid. At the default 880x288 size,
			// pitchX is about 16.92 px and pitchY is 11.52 px.
			float pitchX= w/52f;
			float pitchY= h/25f;
			
			Font regularLabel=new Font("Arial", 8);
			Font largeLabel=new Font("Arial", 10);
			Font fixedFont = new Font(FontFamily.GenericMonospace, 10);
			Font longlabelPintwostyle = new Font(FontFamily.GenericMonospace, 10, FontStyle.Italic);

			// Assumed character width of the monospace font, used for centring text as left +
			// (boxWidth - chars*pitch)/2.
			float pitch=8.5f;

			float fontHeight=fixedFont.GetHeight();


			Graphics g = e.Graphics; 

			Pen blackPen= new Pen(Color.Black, 1);
			Pen blackMedPen= new Pen(Color.Black, 2);
			Pen whitePen= new Pen(Color.White, 1);
			Pen thickPen= new Pen(Color.Black, 3);

			ItemDrawer item= new ItemDrawer();

			//Instrument
			drawRaisedRectangle(g, blackPen, blackMedPen, whitePen,45*pitchX, 11*pitchY, 6*pitchX,6*pitchY);
			// Centres each word of the three-line caption within the 6-column box, one fontHeight
			// per line.
			g.DrawString("Device", fixedFont, Brushes.Black, 45*pitchX+ (6*pitchX -6*pitch)/2, 11*pitchY);
			g.DrawString("Under", fixedFont, Brushes.Black, 45*pitchX+ (6*pitchX -5*pitch)/2, 11*pitchY+fontHeight);
			g.DrawString("Test", fixedFont, Brushes.Black, 45*pitchX+ (6*pitchX -4*pitch)/2, 11*pitchY+ fontHeight*2);
			
			drawRaisedRectangle(g, blackPen, blackMedPen, whitePen,16*pitchX, 5*pitchY, 20*pitchX,15*pitchY);
			// Example at 880 px width: (20*16.92 - 6*8.5)/2 ≈ 143.7 px in from the box's left
			// edge.
			g.DrawString("N5102A", fixedFont, Brushes.Black, 16*pitchX+ (20*pitchX -6*pitch)/2, 5*pitchY);

			
			//Freq Ref Switch
			g.DrawLine(blackPen,16*pitchX, 18.5f*pitchY, 15*pitchX, 18.5f*pitchY);
			// Together with the lines below, outlines the frequency reference connector on the
			// left edge of the instrument box.
			g.DrawLine(blackPen,16*pitchX, 19.5f*pitchY, 15*pitchX, 19.5f*pitchY);
			g.DrawLine(blackPen,15*pitchX, 18.5f*pitchY, 15*pitchX, 19.5f*pitchY);
				
			g.DrawLine(blackPen,15.33333f*pitchX, 18f*pitchY, 15.666666667f*pitchX, 18f*pitchY);
			g.DrawLine(blackPen,15.33333f*pitchX, 18f*pitchY, 15.33333f*pitchX, 18.5f*pitchY);
			g.DrawLine(blackPen,15.66666667f*pitchX, 18f*pitchY, 15.666666667f*pitchX, 18.5f*pitchY);
			g.DrawLine(blackPen,15.33333f*pitchX, 20f*pitchY, 15.666666667f*pitchX, 20f*pitchY);
			g.DrawLine(blackPen,15.33333f*pitchX, 19.5f*pitchY, 15.33333f*pitchX, 20f*pitchY);
			g.DrawLine(blackPen,15.66666667f*pitchX, 19.5f*pitchY, 15.666666667f*pitchX, 20f*pitchY);
			g.DrawString("Freq Ref", fixedFont, Brushes.Black, 16*pitchX, 19*pitchY-fontHeight/2);
			//Digital Output Bus Switch
			
			g.DrawLine(blackPen,15*pitchX, 9*pitchY,16*pitchX, 9*pitchY);
			// Traces the stepped outline of the digital bus connector running from row 8 to row 17
			// on the instrument's left edge.
			g.DrawLine(blackPen,15*pitchX, 9*pitchY,15*pitchX, 8*pitchY);
			g.DrawLine(blackPen,15*pitchX, 8*pitchY,15.5f*pitchX, 8*pitchY);
			g.DrawLine(blackPen,15.5f*pitchX, 8*pitchY,15.5f*pitchX, 8.5f*pitchY);
			g.DrawLine(blackPen,15.5f*pitchX, 8.5f*pitchY,16*pitchX, 8.5f*pitchY);
			g.DrawLine(blackPen,16*pitchX, 9.5f*pitchY,15*pitchX, 9.5f*pitchY);
			g.DrawLine(blackPen,15*pitchX, 9.5f*pitchY,15*pitchX, 15.5f*pitchY);
			g.DrawLine(blackPen,15*pitchX, 15.5f*pitchY,16*pitchX, 15.5f*pitchY);

			g.DrawLine(blackPen,16*pitchX, 16*pitchY,15*pitchX, 16*pitchY);
			g.DrawLine(blackPen,15*pitchX, 16*pitchY,15*pitchX, 17*pitchY);
			g.DrawLine(blackPen,15*pitchX, 17*pitchY,15.5f*pitchX, 17*pitchY);
			g.DrawLine(blackPen,15.5f*pitchX, 17*pitchY,15.5f*pitchX, 16.5f*pitchY);
			g.DrawLine(blackPen,15.5f*pitchX, 16.5f*pitchY,16*pitchX, 16.5f*pitchY);

			g.DrawString("Digital", fixedFont, Brushes.Black, 16*pitchX, 12.5f*pitchY-fontHeight);
			g.DrawString("Bus", fixedFont, Brushes.Black, 16*pitchX, 12.5f*pitchY);


			//External Clock Source Switch
			g.DrawLine(blackPen,36f*pitchX, 19.5f*pitchY,37f*pitchX, 19.5f*pitchY);
			// Right and top edges of the external clock input connector; the loop below hatches
			// its inside.
			g.DrawLine(blackPen,37f*pitchX, 19.5f*pitchY,37f*pitchX, 18.5f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 18.5f*pitchY,36f*pitchX, 18.5f*pitchY);

			int extra;
			// Draws a vertical line every 2 px while extra < pitchX/2, so the hatching spans about
			// one column. At pitchX 16.92, extra runs 0 to 8, giving 9 lines over 16 px.
			for(extra=0;extra<pitchX/2.0f;extra++)
			{
				g.DrawLine(blackPen,36f*pitchX+2*extra, 18.5f*pitchY,36f*pitchX+2*extra, 19.5f*pitchY);
			}

			g.DrawString("Ext Clock In", fixedFont, Brushes.Black, 36*pitchX-pitch*12, 19*pitchY-fontHeight/2);
			
			//Ext Clock Out Switch
			g.DrawLine(blackPen,36f*pitchX, 9.5f*pitchY,37f*pitchX, 9.5f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 9.5f*pitchY,37f*pitchX, 8.5f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 8.5f*pitchY,36f*pitchX, 8.5f*pitchY);
			int ii;
			for(ii=0;ii<pitchX/2.0f;ii++)
			{
				g.DrawLine(blackPen,36f*pitchX+2*ii, 8.5f*pitchY,36f*pitchX+2*ii, 9.5f*pitchY);
			}
			g.DrawString("Clock Out", fixedFont, Brushes.Black, 36*pitchX-pitch*9, 9*pitchY-fontHeight/2);   
			// The clock-out arrow and its "(optional)" note are drawn whatever the state fields
			// hold.
			item.drawRightArrow(g,blackPen,4*pitchX, pitchY, new PointF(37*pitchX, 9*pitchY));
			g.DrawString("(optional)", longlabelPintwostyle, Brushes.Black, 37*pitchX, 8.5f*pitchY-fontHeight);

			//Interconnect
		
			g.DrawLine(blackPen,36f*pitchX, 10*pitchY,37f*pitchX, 10f*pitchY);
			// Outlines the interface connector strips between the instrument box and the device
			// under test.
			g.DrawLine(blackPen,37f*pitchX, 10*pitchY,37f*pitchX, 10.5f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 10.5f*pitchY,36f*pitchX, 10.5f*pitchY);

			g.DrawLine(blackPen,36f*pitchX, 17.5f*pitchY,37f*pitchX, 17.5f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 17.5f*pitchY,37f*pitchX, 18.0f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 18f*pitchY,36f*pitchX, 18.0f*pitchY);

			g.DrawLine(blackPen,36f*pitchX, 11f*pitchY,37f*pitchX, 11f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 11f*pitchY,37f*pitchX, 17f*pitchY);
			g.DrawLine(blackPen,37f*pitchX, 17f*pitchY,36f*pitchX, 17*pitchY);
			g.DrawString("Device   ", fixedFont, Brushes.Black, 36f*pitchX-pitch*9, 14f*pitchY-fontHeight);
			g.DrawString("Interface", fixedFont, Brushes.Black, 36f*pitchX-pitch*9, 14f*pitchY);

			//Frequency Indicator
			drawRaisedRectangle(g, blackPen, blackMedPen, whitePen, 1*pitchX, 7*pitchY, 10*pitchX,10f*pitchY);

			// Left reference point for the label lines, placed inside the indicator block.
			float xpos =1*pitchX + (6*pitchX - 6*pitch)/2;		
			float ypos=7*pitchY;

			for(int i=0;i<_label.Length;i++)
			{
				int len= _label[i].Length;
				// (10-len)/2 is integer division, so "N5110B" (6 characters) shifts by 2*pitch and
				// odd lengths round down, for example 7 gives 1. Labels longer than 10 characters
				// produce a negative shift.
				float xposn= xpos+ pitch*((10-len)/2);

				// Writes each label, its length and its computed x position to the console on
				// every paint.
				Console.WriteLine( _label[i]+ " " + len + " characters.  Xpos="+xposn);
				g.DrawString(_label[i], fixedFont, Brushes.Black, xposn, ypos+i*fontHeight);
			}

			//Freq Ref Block
			if(_freqRefSource==EXTERNAL)
			{
				drawRaisedRectangle(g, blackPen, blackMedPen, whitePen,1*pitchX, 16f*pitchY, 10*pitchX,6f*pitchY);
				g.DrawString("Frequency", fixedFont, Brushes.Black, 1*pitchX+(10*pitchX-9*pitch)/2, 16f*pitchY);
				g.DrawString("Reference", fixedFont, Brushes.Black, 1*pitchX+(10*pitchX-9*pitch)/2, 16f*pitchY+fontHeight);
				g.DrawString("Source", fixedFont, Brushes.Black, 1*pitchX+(10*pitchX-6*pitch)/2, 16f*pitchY+2*fontHeight);
				item.drawRightArrow(g,blackPen,4*pitchX, pitchY, new PointF(11*pitchX, 19*pitchY));		
			}
			else
			{
				item.drawLeftArrow(g,blackPen,4*pitchX, pitchY, new PointF(11*pitchX, 19*pitchY));
			}

			//Clock Source Block
			if(_clockSource==EXTERNAL)
			{
				drawRaisedRectangle(g, blackPen, blackMedPen,whitePen,43f*pitchX, 18f*pitchY, 8f*pitchX,6f*pitchY);
				g.DrawString("External", fixedFont, Brushes.Black, 43*pitchX+(8*pitchX-8*pitch)/2, 18f*pitchY);
				g.DrawString("Clock", fixedFont, Brushes.Black, 43*pitchX+(8*pitchX-5*pitch)/2, 18f*pitchY+fontHeight);
				g.DrawString("Source", fixedFont, Brushes.Black, 43*pitchX+(8*pitchX-6*pitch)/2, 18f*pitchY+2*fontHeight);
				item.drawLeftArrow(g,blackPen,6*pitchX, pitchY, new PointF(37*pitchX, 19*pitchY));
			}
			else if(_clockSource== DEVICE)
			{
				item.drawLeftArrow(g,blackPen,8*pitchX, pitchY, new PointF(37*pitchX, 15.5f*pitchY));
				g.DrawString("Device", fixedFont, Brushes.Black, new PointF(37*pitchX+(8*pitchX-6*pitch)/2,15.5f*pitchY));
				g.DrawString("Clock", fixedFont, Brushes.Black, new PointF(37*pitchX+(8*pitchX-5*pitch)/2,15.5f*pitchY+fontHeight));
			}
			
			// Thick arrows are drawn on both sides of the instrument at row 12.5, pointing right
			// for output and left for input.
			if(_directionOutput==true)
			{
				item.drawRightArrow(g,thickPen,4*pitchX, pitchY, new PointF(11*pitchX, 12.5f*pitchY));
				item.drawRightArrow(g,thickPen,8*pitchX, pitchY, new PointF(37*pitchX, 12.5f*pitchY));
			}
			else
			{
				item.drawLeftArrow(g,thickPen,4*pitchX, pitchY, new PointF(11*pitchX, 12.5f*pitchY));
				item.drawLeftArrow(g,thickPen,8*pitchX, pitchY, new PointF(37*pitchX, 12.5f*pitchY));
			}

		}

		private void testDraw2_SizeChanged(object sender, System.EventArgs e)
		{
			// Every coordinate scales with Size, so a resize needs a full repaint.
			this.Refresh();

		}

	}
}

namespace Agilent.BasebandStudio.N5102
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides visual of the clock.
    /// </summary>
    public class ClockDisplay : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Clock rate that Paint multiplies by 1,000,000 to get hertz. It sets the clock period
        /// used for phase and, divided by clocksPerSample, the sample frequency.
        /// </summary>
        private double clockRate;
        /// <summary>
        /// Clock cycles per data sample. Paint splits the 170-pixel sample into half cycles of 85 /
        /// clocksPerSample pixels, so 1 gives 85 and 2 gives 42.
        /// </summary>
        private int clocksPerSample;
        /// <summary>
        /// Phase in degrees of one clock period, so 360 moves the first clock edge right by one
        /// full cycle of 170 / clocksPerSample pixels.
        /// </summary>
        private int clockPhase;
        /// <summary>
        /// Skew that Paint divides by 10^12 to get seconds, which means it is read as picoseconds
        /// before being converted to pixels.
        /// </summary>
        private double clockSkew;
        private bool invertI;
        private bool invertQ;
        /// <summary>
        /// Level of the half cycle that begins at the first edge: true draws it high at y 40, false
        /// draws it low at y 55.
        /// </summary>
        private bool clockPositive;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// With these defaults the half cycle is 85 pixels and the first edge sits at x 75,
        /// starting high.
        /// </summary>
        public ClockDisplay()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Initial values
            clockRate = 100.0;
            clocksPerSample = 1;
            clockPhase = 0;
            clockSkew = 0.0;
            invertI = false;
            invertQ = false;
            clockPositive = true;
        }

        /// <summary>
        /// Redraws even for an unchanged value. A new rate moves only the skew offset, because the
        /// rate cancels out of the half-cycle and phase pixel formulas in Paint.
        /// </summary>
        public void setClockRate(double _clockRate)
        {
            clockRate = _clockRate;
            this.Refresh();
        }

        public void setClocksPerSample(int _clocksPerSample)
        {
            // Redraws only when the value actually changes, which avoids repainting on repeated
            // identical updates.
            if(clocksPerSample != _clocksPerSample)
            {
                clocksPerSample = _clocksPerSample;
                this.Refresh();
            }
        }

        public void setClockPhase(int _clockPhase)
        {
            
            // Only a change redraws; the new phase shifts the first edge by clockPhase / 360 * 170
            // / clocksPerSample pixels.
            if(clockPhase != _clockPhase)
            {
                clockPhase = _clockPhase;
                this.Refresh();
            }
        }

        public void setClockSkew(double _clockSkew)
        {
            // Always redraws. The skew offset scales with clockRate / clocksPerSample, so the same
            // skew shifts the clock further at higher sample rates.
            clockSkew = _clockSkew;
            this.Refresh();
        }

        public void setI()
        {
            if(invertI == true)
            {
                invertI = false;
                this.Refresh();
            }
        }

        public void setInvertI()
        {
            if(invertI == false)
            {
                invertI = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Clears the Q inversion. It pairs with setInvertQ, and each redraws only when the flag
        /// flips.
        /// </summary>
        public void setQ()
        {
            if(invertQ == true)
            {
                invertQ = false;
                this.Refresh();
            }
        }

        public void setInvertQ()
        {
            if(invertQ == false)
            {
                invertQ = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Makes the first half cycle high. It pairs with setClockNegative, and neither redraws
        /// unless clockPositive actually changes.
        /// </summary>
        public void setClockPositive()
        {
            if(clockPositive == false)
            {
                clockPositive = true;
                this.Refresh();
            }
        }

        public void setClockNegative()
        {
            if(clockPositive == true)
            {
                clockPositive = false;
                this.Refresh();
            }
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
            // ClockDisplay
            // 
            this.Name = "ClockDisplay";
            this.Size = new System.Drawing.Size(400, 128);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ClockDisplay_Paint);

        }
        #endregion
        /// <summary>
        /// Draws the input clock with phase and skew applied.
        /// </summary>
        /// <param name="g">The Graphics to draw on.</param>
        /// <param name="blackPen">Pen to draw the clock with.</param>
        /// <param name="halfCyclePixels">The number of pixels in a half cycle.</param>
        /// <param name="initialPoint">Point to begin the clock at.</param>
        /// <param name="startingPoint">Starting clock point with phase.</param>
        /// <param name="endingPoint">Ending point of the clock ignoring phase and skew.</param>
        /// <param name="highPoint">Starting y point of high clock level.</param>
        /// <param name="lowPoint">Starting y point of low clock level.</param>
        /// <param name="startHigh">Whether clock initial level is high.</param>
        protected void drawClock(Graphics g, Pen blackPen, int halfCyclePixels, int initialPoint, int startingPoint, int endingPoint, int highPoint, int lowPoint, bool startHigh)
        {
            // isHigh alternates the level on the forward pass, and startClockHigh does the same on
            // the backward pass. Both begin from startHigh, so the passes meet at initialPoint
            // with opposite levels on each side of the edge.
            bool isHigh = startHigh;
            bool startClockHigh = startHigh;
            // Draw starting from initial point forwards
            for(int x = initialPoint; x <= endingPoint; x += halfCyclePixels)
            {
                // Half cycles that end before the left clip edge startingPoint are skipped, but
                // their level is still toggled below so that later segments keep the right phase.
                if(x + halfCyclePixels >= startingPoint)
                {
                    if(isHigh == true)
                    {
                        // A segment straddling startingPoint is drawn only from startingPoint
                        // onwards, followed by its falling edge.
                        if(x < startingPoint && (x + halfCyclePixels >= startingPoint))
                        {
                            g.DrawLine(blackPen, new Point(startingPoint, highPoint), new Point(x + halfCyclePixels, highPoint));
                            g.DrawLine(blackPen, new Point(x + halfCyclePixels, highPoint), new Point(x + halfCyclePixels, lowPoint));
                        }
                        else
                        {
                            // A segment running past endingPoint is cut at endingPoint, and no
                            // edge is drawn beyond the window.
                            if(x <= endingPoint && (x  + halfCyclePixels > endingPoint))
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(endingPoint, highPoint));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x + halfCyclePixels, highPoint));
                                g.DrawLine(blackPen, new Point(x + halfCyclePixels, highPoint), new Point(x + halfCyclePixels, lowPoint));
                            }
                        }
                    }
                    else
                    {
                        if(x < startingPoint && (x + halfCyclePixels > startingPoint))
                        {
                            g.DrawLine(blackPen, new Point(startingPoint, 55), new Point(x + halfCyclePixels, 55));
                            g.DrawLine(blackPen, new Point(x + halfCyclePixels, 40), new Point(x + halfCyclePixels, 55));
                        }
                        else
                        {
                            if(x < endingPoint && (x + halfCyclePixels > endingPoint))
                            {
                                g.DrawLine(blackPen, new Point(x, lowPoint), new Point(endingPoint, lowPoint));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(x, lowPoint), new Point(x + halfCyclePixels, lowPoint));
                                g.DrawLine(blackPen, new Point(x + halfCyclePixels, highPoint), new Point(x + halfCyclePixels, lowPoint));
                            }
                        }
                    }
                }
                // The level toggles on every step, including skipped ones, so the level always
                // follows the distance from initialPoint.
                isHigh = !isHigh;
            }
            // Draw phase area clock
            for(int x = initialPoint; x >= startingPoint; x -= halfCyclePixels)
            {
                // Each backward step covers the half cycle from x - halfCyclePixels up to x. Steps
                // lying wholly right of endingPoint are skipped, but their level still toggles.
                if(x - halfCyclePixels <= endingPoint)
                {
                    // When the first forward half cycle is high, the one before it is low. This
                    // branch therefore draws the edge at x and the low level to its left.
                    if(startClockHigh == true)
                    {
                        // When the origin lies beyond endingPoint, only the part of the half cycle
                        // left of endingPoint is drawn, and no edge is drawn.
                        if(x > endingPoint && (x - halfCyclePixels <= endingPoint))
                        {
                            g.DrawLine(blackPen, new Point(endingPoint, lowPoint), new Point(x - halfCyclePixels, lowPoint));
                        }
                        else
                        {
                            // The last step reaching past startingPoint is clipped there, so
                            // nothing is drawn left of the window.
                            if(x >= startingPoint && (x - halfCyclePixels < startingPoint))
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x, lowPoint));
                                g.DrawLine(blackPen, new Point(x, lowPoint), new Point(startingPoint, lowPoint));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x, lowPoint));
                                g.DrawLine(blackPen, new Point(x, lowPoint), new Point(x - halfCyclePixels, lowPoint));
                            }
                        }
                    }
                    else
                    {
                        if(x > endingPoint && (x - halfCyclePixels <= endingPoint))
                        {
                            g.DrawLine(blackPen, new Point(endingPoint, highPoint), new Point(x - halfCyclePixels, highPoint));
                        }
                        else
                        {
                            if(x >= startingPoint && (x - halfCyclePixels < startingPoint))
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x, lowPoint));
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(startingPoint, highPoint));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x, lowPoint));
                                g.DrawLine(blackPen, new Point(x, highPoint), new Point(x - halfCyclePixels, highPoint));
                            }
                        }
                    }
                }
                // Toggled every step so that alternate half cycles before the origin switch
                // between low and high.
                startClockHigh = !startClockHigh;
            }
        }

        /// <summary>
        /// Placeholder for drawing the frame markers; draws nothing.
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        /// <param name="blackPen">The Pen to draw with.</param>
        /// <param name="initialOffset">Offset from the left of the image.</param>
        /// <param name="numClockCycles">Number of clocks in a cpage.</param>
        /// <param name="halfCycleWidth">Width of the pixels of one clock tick.</param>
        /// <param name="highPoint">Top of the level</param>
        /// <param name="lowPoint">Bottom of the level</param>
        protected void drawFrame(Graphics g, Pen blackPen, int initialOffset, int numClockCycles, int halfCycleWidth, int highPoint, int lowPoint)
        {
        }
        /// <summary>
        /// Draws the leading and trailing levels and the first crossing of the data bit align.
        /// </summary>
        /// <param name="g">The Graphics to draw on.</param>
        /// <param name="blackPen">The Pen to draw the bit aligners markers with.</param>
        /// <param name="numOfThings">Number of markers to be drawn.</param>
        /// <param name="labels">An array of strings for each markers' label. (unused).</param>
        /// <param name="initialOffset">The offset from the left the markers start at.</param>
        /// <param name="endingOffset">The offset from the right the markers end at.</param>
        /// <param name="startingPoint">The x coordinate the data display starts at.</param>
        /// <param name="width">The width of the data display.</param>
        /// <param name="xwidth">The width of the bit align.</param>
        /// <param name="highPoint">The y, top, coordinate for bit align high.</param>
        /// <param name="lowPoint">The y, bottom, coordinate for bit align low.</param>
        protected void drawData(Graphics g, Pen blackPen, int numOfThings, string[] labels, int initialOffset, int endingOffset, int startingPoint, int width, int xwidth, int highPoint, int lowPoint)
        {
            Font bitNum = new Font("Arial", 10);
            // Right edge of the display, used as the anchor for the trailing level stubs.
            int endingPoint = startingPoint + width;
            int spacing = (width - (numOfThings+1)*xwidth - initialOffset - endingOffset)/numOfThings;
            // The short high and low stubs from the left edge to initialOffset form the lead-in
            // before the first crossing.
            g.DrawLine(blackPen, new Point(startingPoint,highPoint), new Point(startingPoint + initialOffset, highPoint));
            g.DrawLine(blackPen, new Point(startingPoint,lowPoint), new Point(startingPoint + initialOffset, lowPoint));
            // Trailing stubs run leftwards from the right edge by endingOffset.
            g.DrawLine(blackPen, new Point(endingPoint, highPoint), new Point(endingPoint - endingOffset, highPoint));
            g.DrawLine(blackPen, new Point(endingPoint, lowPoint), new Point(endingPoint - endingOffset, lowPoint));
            // These two diagonals form an X of width xwidth at the first bit transition, mirroring
            // the fixed crossings drawn in Paint.
            g.DrawLine(blackPen, new Point(startingPoint + initialOffset, highPoint), new Point(startingPoint + initialOffset + xwidth, lowPoint));
            g.DrawLine(blackPen, new Point(startingPoint + initialOffset, lowPoint), new Point(startingPoint + initialOffset + xwidth, highPoint));
            for(int i = 0; i < numOfThings; i++)
            {
            }
        }
        private void ClockDisplay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Font printFont = new Font("Arial", 10);
            if(invertI == true)
            {
                g.DrawString("\\I Data", printFont, Brushes.Black, new Point(0, 0));
            }
            else
            {
                g.DrawString(" I Data", printFont, Brushes.Black, new Point(0, 0));
            }
            if(invertQ == true)
            {
                g.DrawString("\\Q Data", printFont, Brushes.Black, new Point(0, 20));
            }
            else
            {
                g.DrawString(" Q Data", printFont, Brushes.Black, new Point(0, 20));
            }
            // The clock label sits at y 40, which is the clock's high level, so it lines up with
            // the waveform below.
            g.DrawString("  Clock", printFont, Brushes.Black, new Point(0, 40));
            Pen blackPen = new Pen(Color.Black, 1);
            g.DrawLine(blackPen, new Point(60, 0), new Point(70, 0));
            g.DrawLine(blackPen, new Point(60, 15), new Point(70, 15));
            g.DrawLine(blackPen, new Point(70, 0), new Point(80, 15));
            g.DrawLine(blackPen, new Point(70, 15), new Point(80, 0));
            g.DrawLine(blackPen, new Point(80, 0), new Point(240, 0));
            g.DrawLine(blackPen, new Point(80, 15), new Point(240, 15));
            g.DrawLine(blackPen, new Point(240, 0), new Point(250, 15));
            g.DrawLine(blackPen, new Point(240, 15), new Point(250, 0));
            g.DrawLine(blackPen, new Point(250, 0), new Point(260, 0));
            g.DrawLine(blackPen, new Point(250, 15), new Point(260, 15));

            g.DrawLine(blackPen, new Point(60, 20), new Point(70, 20));
            g.DrawLine(blackPen, new Point(60, 35), new Point(70, 35));
            g.DrawLine(blackPen, new Point(70, 20), new Point(80, 35));
            g.DrawLine(blackPen, new Point(70, 35), new Point(80, 20));
            g.DrawLine(blackPen, new Point(80, 20), new Point(240, 20));
            g.DrawLine(blackPen, new Point(80, 35), new Point(240, 35));
            g.DrawLine(blackPen, new Point(240, 20), new Point(250, 35));
            g.DrawLine(blackPen, new Point(240, 35), new Point(250, 20));
            g.DrawLine(blackPen, new Point(250, 20), new Point(260, 20));
            g.DrawLine(blackPen, new Point(250, 35), new Point(260, 35));
            // Drawing clock stuff
            double freq = clockRate/clocksPerSample;
            // Pixels per data sample, which equals the distance between the two data crossing
            // centres.
            int sampleClocks = 170;
            // Seconds per pixel, found by spreading one sample period over 170 pixels. For rate
            // 100 and one clock per sample this is 1 / (100e6 * 170), about 5.9e-11 s.
            double clockCycle = 1.0/(freq*1000000*sampleClocks);
            // Skew converted from picoseconds to seconds, then to pixels, with the cast truncating
            // toward zero. For example, skew 1000 at rate 100 gives 1e-9 / 5.9e-11, which is 17
            // pixels.
            int skewPixels = (int)(clockSkew/1000000000000/clockCycle);
            // This reduces to clockPhase / 360 * 170 / clocksPerSample. For example, 90 degrees at
            // one clock per sample gives 42.5, truncated to 42.
            int phasePixels = (int)(clockPhase/360.0*(1.0/(clockRate*1000000))/clockCycle);
            // This reduces to 85 / clocksPerSample, truncated, so 1 gives 85 and 3 gives 28
            // regardless of the rate.
            int halfCyclePixels = (int)(1/(2.0*clockRate*1000000)/clockCycle);
            // The clock is clipped to x 60 to 260, the same span as the data lanes above it.
            int initialPoint = 60;
            int beginClock = 75;
            int endingPoint = 260;  // Stop at Q
            // The first clock edge lies at the centre of the first data crossing, shifted by phase
            // and skew; with the defaults it is 75.
            int startingPoint = beginClock + phasePixels + skewPixels;
            // Separate copies are kept because the forward and backward loops each toggle their
            // own level independently.
            bool startClockHigh = clockPositive;
            bool nextClockHigh = clockPositive;
            // When a half cycle would be wider than a whole sample, the clock is left undrawn, but
            // the labels and data lanes above are still painted.
            if(halfCyclePixels > sampleClocks)
            {
                return;
            }else{
            // Forward pass from the first edge. With the defaults it draws high from 75 to 160
            // with a falling edge at 160, low from 160 to 245 with an edge at 245, then high from
            // 245 cut off at 260.
            for(int i= startingPoint; i <= endingPoint; i += halfCyclePixels)
            {
                // Segments that end left of 60 can only occur when negative phase or skew pushes
                // startingPoint below 60; they are skipped but still toggle the level.
                if(i + halfCyclePixels >= initialPoint)
                {
                    if(nextClockHigh == true)
                    {
                        // Draws a segment crossing x 60 from 60 onwards, so nothing lands on the
                        // label area.
                        if(i < initialPoint && i + halfCyclePixels >= initialPoint)
                        {
                            g.DrawLine(blackPen, new Point(initialPoint, 40), new Point(i+halfCyclePixels, 40));
                            g.DrawLine(blackPen, new Point(i + halfCyclePixels, 40), new Point(i+halfCyclePixels, 55));
                        }
                        else
                        {
                            // The last segment is cut at 260 without a trailing edge.
                            if(i <= endingPoint && i + halfCyclePixels > endingPoint)
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(endingPoint, 40));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i+halfCyclePixels, 40));
                                g.DrawLine(blackPen, new Point(i + halfCyclePixels, 40), new Point(i+halfCyclePixels, 55));
                            }
                        }
                    }
                    else
                    {
                        if(i < initialPoint && i + halfCyclePixels > initialPoint)
                        {
                            g.DrawLine(blackPen, new Point(initialPoint, 55), new Point(i+halfCyclePixels, 55));
                            g.DrawLine(blackPen, new Point(i + halfCyclePixels, 40), new Point(i+halfCyclePixels, 55));
                        }
                        else
                        {
                            if(i < endingPoint && i + halfCyclePixels > endingPoint)
                            {
                                g.DrawLine(blackPen, new Point(i, 55), new Point(endingPoint, 55));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(i, 55), new Point(i+halfCyclePixels, 55));
                                g.DrawLine(blackPen, new Point(i + halfCyclePixels, 40), new Point(i+halfCyclePixels, 55));
                            }
                        }
                    }
                }
                // Toggled after every step so that successive half cycles alternate between high
                // and low.
                nextClockHigh = !nextClockHigh;
            }

            // Backward pass that fills from the first edge back to x 60, starting with the
            // opposite level. With the defaults it draws the edge at 75 and low from 75 to 60,
            // since 75 - 85 is below 60.
            for(int i= startingPoint; i >= initialPoint; i -= halfCyclePixels)
            {
                if(i - halfCyclePixels <= endingPoint)
                {
                    if(startClockHigh == true)
                    {
                        // Only reached when phase or skew pushes startingPoint past 260. Then only
                        // the stretch left of 260 is drawn, with no edge.
                        if(i > endingPoint && i - halfCyclePixels <= endingPoint)
                        {
                            g.DrawLine(blackPen, new Point(endingPoint, 55), new Point(i-halfCyclePixels, 55));
                        }
                        else
                        {
                            // The half cycle reaching below 60 is clipped at 60 after its edge at
                            // i is drawn.
                            if(i >= initialPoint && i - halfCyclePixels < initialPoint)
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i, 55));
                                g.DrawLine(blackPen, new Point(i, 55), new Point(initialPoint, 55));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i, 55));
                                g.DrawLine(blackPen, new Point(i, 55), new Point(i-halfCyclePixels, 55));
                            }
                        }
                    }
                    else
                    {
                        if(i > endingPoint && i - halfCyclePixels <= endingPoint)
                        {
                            g.DrawLine(blackPen, new Point(endingPoint, 40), new Point(i-halfCyclePixels, 40));
                        }
                        else
                        {
                            if(i >= initialPoint && i - halfCyclePixels < initialPoint)
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i, 55));
                                g.DrawLine(blackPen, new Point(i, 40), new Point(initialPoint, 40));
                            }
                            else
                            {
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i, 55));
                                g.DrawLine(blackPen, new Point(i, 40), new Point(i-halfCyclePixels, 40));
                            }
                        }
                    }
                }
                // Toggled after every step so that each earlier half cycle flips level relative to
                // the one after it.
                startClockHigh = !startClockHigh;
            }}
        }

    }
}

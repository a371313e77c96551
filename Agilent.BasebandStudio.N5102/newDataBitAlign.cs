/*
 * A Windows Forms user control that paints a 16-cell bit ruler showing where a data word of a
 * given size sits, marking its least significant bit with "L" and its most significant bit with
 * "M". The three setters store alignment, bit order and word size and repaint only when a value
 * actually changes. The Paint handler then recomputes every marker position from that stored
 * state, so nothing else needs updating. For drawing, the word size is clamped to the range 4 to
 * 16, and a note appears under the ruler whenever clamping occurred.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Summary description for newDataBitAlign.
    /// </summary>
    public class newDataBitAlign : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Cell indices from 0 to 15 for the L and M markers; the Paint handler overwrites them
        /// each time, so the constructor values only matter before the first paint.
        /// </summary>
        private int leastLocation;
        private int mostLocation;
        private int wordSize;
        private bool lsbAlign;
        private bool lsbBitOrder;
        /// <summary>
        /// Set by the Paint handler and read later in the same call to decide whether to show the
        /// clipping note.
        /// </summary>
        private bool wordSizeOutOfBounds;

        public newDataBitAlign()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            leastLocation = 0;
            mostLocation = 15;
            wordSize = 16;
            wordSizeOutOfBounds = false;
            lsbAlign = true;
            lsbBitOrder = true;
        }
        /// <summary>
        /// This setter and the two below compare first, so assigning an unchanged value does not
        /// trigger a redraw.
        /// </summary>
        public void setlsbAlign(bool _lsbAlign)
        {
            if (lsbAlign != _lsbAlign)
            {
                lsbAlign = _lsbAlign;
                this.Refresh();
            }
        }
        public void setlsbBitOrder(bool _lsbBitOrder)
        {
            if (lsbBitOrder != _lsbBitOrder)
            {
                lsbBitOrder = _lsbBitOrder;
                this.Refresh();
            }
        }
        /// <summary>
        /// Any int is accepted here, including zero or negative values; range limiting happens only
        /// at paint time, and the stored value is kept unchanged.
        /// </summary>
        public void setWordSize(int _wordsize)
        {
            if (wordSize != _wordsize)
            {
                wordSize = _wordsize;
                this.Refresh();
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "newDataBitAlign";
            this.Size = new System.Drawing.Size(272, 80);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.newDataBitAlign_Paint);
        }
        #endregion

        private void newDataBitAlign_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            int  wordSizeForDrawing;
            // Clamping example: a word size of 20 draws 16 cells and a word size of 2 draws 4, and
            // both set the out-of-bounds flag.
            if (wordSize > 16)
            {
                wordSizeForDrawing = 16;
                wordSizeOutOfBounds = true;
            }
            else if (wordSize < 4)
            {
                wordSizeForDrawing = 4;
                wordSizeOutOfBounds = true;
            }
            else
            {
                wordSizeForDrawing = wordSize;
                wordSizeOutOfBounds = false;
            }
            // Four placements come from the two flags. With LSB bit order and MSB alignment, a
            // size of 12 gives most=15 and least=4. With the reverse bit order and LSB alignment,
            // a size of 12 gives least=15 and most=4.
            if (lsbBitOrder)
            {
                if (lsbAlign)
                {
                    leastLocation = 0;
                    mostLocation = leastLocation + wordSizeForDrawing - 1;
                }
                else
                {
                    mostLocation = 15;
                    leastLocation = mostLocation - wordSizeForDrawing + 1;
                }
            }
            else // lsbBitOrder = false
            {
                if (lsbAlign)
                {
                    leastLocation = 15;
                    mostLocation = leastLocation - wordSizeForDrawing + 1;
                }
                else
                {
                    mostLocation = 0;
                    leastLocation = mostLocation + wordSizeForDrawing - 1;
                }
            }
            Font smallFont = new Font("Arial",8);
            Font largeFont = new Font("Arial",10);
            System.Drawing.Graphics graphics = e.Graphics;
            Pen drawPen = new Pen(Color.Black,1);
            
            graphics.DrawString("I/Q Data Bit Alignment", largeFont,Brushes.Black, new Point(70,0));

            // The two horizontal lines at y 30 and y 50 run from x 16 to x 256. The 17 vertical
            // lines, spaced 15 px apart, divide that span into 16 cells (16+15*16=256).
            graphics.DrawLine(drawPen,new Point(16,30),new Point(256,30));
            graphics.DrawLine(drawPen,new Point(16,50),new Point(256,50));

            for (int i = 0; i<17; i++)
            {
                graphics.DrawLine(drawPen,new Point(16+(15*i),30),new Point(16+(15*i),50));
            }

            // Cell labels are placed by hand about 4 px into each cell, and the two-digit labels
            // start 3 px further left.
            graphics.DrawString("0" , smallFont ,Brushes.Black, new Point(20,16)); 
            graphics.DrawString("1" , smallFont ,Brushes.Black, new Point(35,16)); 
            graphics.DrawString("2" , smallFont ,Brushes.Black, new Point(50,16)); 
            graphics.DrawString("3" , smallFont ,Brushes.Black, new Point(65,16)); 
            graphics.DrawString("4" , smallFont ,Brushes.Black, new Point(80,16)); 
            graphics.DrawString("5" , smallFont ,Brushes.Black, new Point(95,16)); 
            graphics.DrawString("6" , smallFont ,Brushes.Black, new Point(110,16)); 
            graphics.DrawString("7" , smallFont ,Brushes.Black, new Point(125,16)); 
            graphics.DrawString("8" , smallFont ,Brushes.Black, new Point(140,16)); 
            graphics.DrawString("9" , smallFont ,Brushes.Black, new Point(155,16)); 
            graphics.DrawString("10" , smallFont ,Brushes.Black, new Point(167,16)); 
            graphics.DrawString("11" , smallFont ,Brushes.Black, new Point(182,16)); 
            graphics.DrawString("12" , smallFont ,Brushes.Black, new Point(197,16)); 
            graphics.DrawString("13" , smallFont ,Brushes.Black, new Point(212,16)); 
            graphics.DrawString("14" , smallFont ,Brushes.Black, new Point(227,16)); 
            graphics.DrawString("15" , smallFont ,Brushes.Black, new Point(242,16)); 

            // Markers use the same 15 px cell pitch: least=4 puts "L" at x=78. "M" sits one pixel
            // further left than "L" would in the same cell.
            graphics.DrawString("L",largeFont, Brushes.Black, new Point(18+(15*leastLocation), 33));
            graphics.DrawString("M", largeFont,Brushes.Black, new Point(17+(15*mostLocation), 33));
            if (wordSizeOutOfBounds)
            {
                graphics.DrawString("value clipped to lower limit.",largeFont, Brushes.Black, new Point(16,55));
            }
        }
    }
}

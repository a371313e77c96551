/*
 * A green-screen terminal window that talks to a card through single 16-bit registers. Each key
 * press is written as one character to the TODEVICE register. A 20 ms timer drains characters from
 * the FROMDEVICE register into a fixed buffer of 28 lines by 80 columns, which interprets CR, LF
 * and backspace. The buffer is copied into the read-only text box only after a short tick
 * countdown, so bursts of output repaint once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for SimonConsole.
	/// </summary>
	internal class SimonConsole : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox consoleDisplay;
        private System.Windows.Forms.Button buttonSend;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stays null when the form is built without a resource; the timer is then never started.
        /// </summary>
        private readonly etherCommunications ether;


        const int MAXLINES = 28; 
        const int MAXCOLS = 80;

        private String[] display;
        private int currentLine;
        private int currentCol;
        /// <summary>
        /// changeCount counts buffer edits since the last repaint, and changeCountTimer counts the
        /// ticks left before a repaint.
        /// </summary>
        private int changeCount;
        private int changeCountTimer;

        const char CR = '\r';
        const char LF = '\n';
        const char BS = '\b';

        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Register addresses passed to the ether object. Key presses go to TODEVICE, and received
        /// characters are polled from FROMDEVICE.
        /// </summary>
        const uint TODEVICE = 0x7ffA;
        const uint FROMDEVICE = 0x7ff8;


		public SimonConsole(N5101AResource resource)
		{
            display = new String[MAXLINES];
            currentLine = 0;
            currentCol = 0;
            changeCount = 0;
            changeCountTimer = 0;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            consoleDisplay.ForeColor = Color.White;

            // Filling the buffer first means outputChar always finds a string on every line.
            clearScreen();

            if (resource != null)
            {
                ether = new etherCommunications(resource);
                String errString = ether.open();
                // Any reply that does not start with OK counts as a failure. The form then shows a
                // message and closes itself as soon as it loads, and the timer stays off.
                if (errString.StartsWith("OK") == false)
                {
                    MessageBox.Show("Unable to locate Mercury card.");
                    Load += delegate { Close(); };
                    return;
                }
                Text = ether.CardName; 
                timer1.Enabled = true;
            }
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.consoleDisplay = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(24, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(840, 528);
            this.panel1.TabIndex = 0;
            // 
            // consoleDisplay
            // 
            this.consoleDisplay.BackColor = System.Drawing.Color.DarkGreen;
            this.consoleDisplay.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.consoleDisplay.Location = new System.Drawing.Point(24, 8);
            this.consoleDisplay.Multiline = true;
            this.consoleDisplay.Name = "consoleDisplay";
            this.consoleDisplay.ReadOnly = true;
            this.consoleDisplay.Size = new System.Drawing.Size(840, 528);
            this.consoleDisplay.TabIndex = 0;
            this.consoleDisplay.Text = "";
            this.consoleDisplay.WordWrap = false;
            this.consoleDisplay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.consoleDisplay_KeyPress);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(24, 544);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(96, 24);
            this.buttonSend.TabIndex = 1;
            this.buttonSend.Text = "Send File";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 20;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // SimonConsole
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(872, 573);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.buttonSend,
                                                                          this.consoleDisplay,
                                                                          this.panel1});
            this.Name = "SimonConsole";
            this.Text = "Ether Test Application";
            this.ResumeLayout(false);
        }
        #endregion

        //* terminal code ********************************
		private void clearScreen()
        {
            // Leaving changeCount at 1 makes the next countdown to zero repaint the blank screen.
            for (int i = 0; i < MAXLINES; i++)
                display[i] = new String(' ', MAXCOLS);
            currentLine = 0;
            currentCol = 0;
            changeCount = 1;
        }

        /// <summary>
        /// Applies one received character to the buffer. Control characters move the cursor, and
        /// anything else is written at the cursor. Every call marks the buffer as changed.
        /// </summary>
        private void outputChar(char c)
        {
            switch (c)
            {
                case CR:
                    currentCol = 0;
                    break;

                case BS:
                    currentCol--;
                    if (currentCol < 0) currentCol = 0;
                    break;

                case LF:
                    // Moving past the last line scrolls the buffer: each line moves up one, the
                    // bottom line becomes empty, and the cursor stays on it.
                    currentLine++;
                    if (currentLine >= MAXLINES)
                    {
                        currentLine = 27;
                        for (int i = 1; i < MAXLINES; i++)
                            display[i - 1] = display[i];
                        display[currentLine] = "";
                    }
                    break;

                // A tab is not expanded; it is written like any printable character.
                case '\t':
                default:
                    String s = display[currentLine];
                    int len = s.Length;
                    // A line shorter than the cursor column is first padded with spaces. For
                    // example, an empty line with currentCol 3 becomes four spaces, then index 3
                    // is overwritten.
                    if (len <= currentCol) s += new String(' ', 1 + currentCol - len);
                    char[] t = s.ToCharArray();
                    t[currentCol] = c;
                    display[currentLine] = new String(t);
                    currentCol++;
                    if (currentCol > MAXCOLS)
                        currentCol = MAXCOLS - 1;
                    break;
            }
            changeCount++;
        }
        //***********************************************

		private void buttonSend_Click(object sender, System.EventArgs e)
		{

		}

        private void sendCharToDevice(char c)
        {
            // The character's code goes out as the register value, one character per write.
            ether.writeU2Register(TODEVICE, c);
        }

        private void consoleDisplay_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            sendCharToDevice(c);
        }

        /// <summary>
        /// Each nonzero read is one character. Writing 0 back clears the register, so the loop ends
        /// once nothing more is pending.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            while (true)
            {
                uint u = ether.readU2Register(FROMDEVICE);
                if (u == 0)
                    break;

                ether.writeU2Register(FROMDEVICE, 0);

                char c = (char) u;
                outputChar(c);

                // The first character arms a five-tick delay, and later characters do not extend
                // it. A control character (below 32) cuts the delay to one tick, so the repaint
                // happens at the end of this tick. A printable burst repaints four ticks later,
                // about 80 ms at the 20 ms interval.
                if (changeCountTimer == 0)
                    changeCountTimer = 5;
                if (u < 32)
                    changeCountTimer = 1;
            }
            if (changeCountTimer > 0)
            {
                changeCountTimer--;
                if ((changeCount > 0) & (changeCountTimer == 0))
                {
                    consoleDisplay.Lines = display;
                    int caretPosition = currentLine * 82 + currentCol;
                    consoleDisplay.SelectionStart = caretPosition;
                    consoleDisplay.ScrollToCaret();
                    consoleDisplay.SelectionStart = caretPosition;
                    changeCount = 0;
                }
            }
        }
  }
}

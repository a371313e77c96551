using System;
using System.Text.RegularExpressions;

namespace Agilent.BasebandStudio.Forms
{
    /// <summary>
    /// Descendents of NumericEntryControl are used to provide for more
    /// rigid formatting of numbers from what a TextBox provides. 
    /// The "value" of numerics is a real numeric rather than a string.
    /// Also can have a "unit" -- a string which is always displayed following the
    /// value (but which is stripped out before interpreting the value).
    /// </summary>
    [
    System.ComponentModel.DefaultEvent( "ValueChanged" ),
    System.ComponentModel.DefaultProperty( "Value" )
    ]
    internal class NumericEntryControl : System.Windows.Forms.UserControl
    {
        #region Private Variables
        /// <summary>
        /// Decimal places shown after the point, kept in 0..99 by the setter and used to build an
        /// "F{n}" format string.
        /// </summary>
        private int decimalPlaces = 0;
        private decimal maximum = (decimal) 100;
        private decimal minimum = (decimal) 0;
        private bool showTrailingZeros = true;
        private string unit = null;
        /// <summary>
        /// Kept within [minimum, maximum]: the Minimum and Maximum setters pull it back in, and the
        /// Value setter throws outside that range.
        /// </summary>
        private decimal val = (decimal) 0;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Controls
        private System.Windows.Forms.TextBox textBox;		
        #endregion

        #region Constructors, Destructors, and Initializer

        /// <summary>
        /// UpdateEditText runs after InitializeComponent so the text box exists; the control starts
        /// out showing "0" with the defaults.
        /// </summary>
        public NumericEntryControl()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            // Set the edit text when first loaded
            this.UpdateEditText();
        }
        #endregion

        #region Public Properties

        [
        System.ComponentModel.Category("Appearance"),
        System.ComponentModel.Description("Specifies the border style for the numeric entry control.")
        ]
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get
            {
                return this.textBox.BorderStyle;
            }
            set
            {
                this.textBox.BorderStyle = value;
            }
        }
        
        [
        System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Specifies the number of decimal places to display in the numeric entry control.")
        ]
        public int DecimalPlaces
        {
            get
            {
                return this.decimalPlaces;
            }
            set
            {
                if(value < 0 || value > 99)
                {
                    string exceptionMessage = "Value must be between 0 and 99";                   
                    throw new ArgumentOutOfRangeException("DecimalPlaces", value, exceptionMessage);
                }

                this.decimalPlaces = value;
                
                this.UpdateEditText();
            }
        }

        [
        System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Indicates the maximum value for the numeric entry control.")
        ]
        public decimal Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                // The field is stored before the checks so Minimum sees the new bound. When
                // Minimum is then set equal to it, the recursive check is false and stops.
                // Example: min 50, max 100, set max 20 gives min 20, and a value of 80 becomes 20.
                this.maximum = value;

                // adjust lower bound and value if needed
                if(this.Minimum > this.Maximum)
                {
                    this.Minimum = this.Maximum;
                }
                if(this.Value > this.Maximum)
                {
                    // The field is written directly and ValueChanged is raised here; the text is
                    // redrawn below.
                    this.val = this.Maximum;
                    this.OnValueChanged(EventArgs.Empty);
                }

                this.UpdateEditText();
            }
        }

        [
        System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Indicates the minimum value for the numeric entry control.")
        ]
        public decimal Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                // Same as Maximum in reverse: the field is stored first so the Maximum setter sees
                // the new lower bound.
                this.minimum = value;

                // adjust upper bound and value if needed		
                if(this.Minimum > this.Maximum)
                {
                    this.Maximum = this.Minimum;
                }
                if(this.Value < this.Minimum)
                {
                    this.val = this.Minimum;
                    this.OnValueChanged(EventArgs.Empty);
                }

                this.UpdateEditText();
            }
        }

        [
        System.ComponentModel.Browsable(false)
        ]
        public int PreferredHeight
        {
            get
            {
                return this.TextBox.PreferredHeight;
            }
        }
        
        [
        System.ComponentModel.Category("Behavior"),
        System.ComponentModel.Description("Indicates whether the edit box is read-only.")
        ]
        public bool ReadOnly
        {
            get
            {
                return this.textBox.ReadOnly;
            }
            set
            {
                this.textBox.ReadOnly = value;
            }
        }

        [
        System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Indicates whether trailing zeros are displayed to the right of the decimal point."),
        ]
        public bool ShowTrailingZeros
        {
            get
            {
                return this.showTrailingZeros;
            }
            set
            {
                this.showTrailingZeros = value;
                this.UpdateEditText();
            }
        }
        
        [
        System.ComponentModel.Browsable(false)
        ]
        public override string Text
        {
            get
            {
                return this.textBox.Text;
            }
            set
            {
                // Text that will not parse is replaced by the display of the unchanged value;
                // parsed numbers are clamped into range.
                this.textBox.Text = value;
                this.ParseEditText();
            }
        }

        [
        System.ComponentModel.Browsable(false)
        ]
        protected System.Windows.Forms.TextBox TextBox
        {
            get
            {
                return this.textBox;
            }
        }

        [
        System.ComponentModel.Category("Appearance"),
        System.ComponentModel.Description("Specifies an optional unit to be displayed in the edit box.")
        ]
        public virtual string Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                // Make sure the unit cannot be interpretted as numeric
                if ((value != null) && Regex.IsMatch(value, "[+-.0-9]"))
                {
                    throw new ArgumentException("Unit string cannot contain decimal digits 0-9, decimal point or plus or minus sign.", "Unit");
                }

                this.unit = value;

                // Redraw the text box
                this.UpdateEditText();
            }
        }

        [
        System.ComponentModel.Category("Appearance"),
        System.ComponentModel.Description("The current value of the numeric entry control.")
        ]
        public decimal Value
        {
            get
            {
                return this.val;
            }
            set
            {   
                // unconditionally throw an exception if out of range
                if(value < this.Minimum || value > this.Maximum)
                {
                    // This is the exception message accoring to other WinForm controls
                    string exceptionMessage = String.Format("'{0}' is not a valid value for 'Value'. 'Value' should be between 'Minimum' and 'Maximum'.",value);
                    throw new ArgumentException(exceptionMessage);
                }
                
                // ValueChanged fires only on a real change, but the text is redrawn every time so
                // the current format is always applied.
                if(value != this.val)
                {
                    this.val = value;
                    this.OnValueChanged(EventArgs.Empty);
                }

                // Redraw the text box
                this.UpdateEditText();
            }
        }

        #endregion

        #region Events and Delegates
        
        private EventHandler valueChanged;
        
        [
        System.ComponentModel.Category("Action"),
        System.ComponentModel.Description("Occurs when the Value property changes.")
        ]
        public event EventHandler ValueChanged
        {
            add
            {
                this.valueChanged += value;
            }
            remove
            {
                this.valueChanged -= value;
            }
        }
        
        #endregion

        #region Overrided Methods		
        /// <summary>
        /// Hook event for when the focus leaves this control.  
        /// </summary>
        /// <param name="e">Unused.</param>
        /// <remarks>
        /// Everytime the focus leaves this numeric entry control,
        /// parse the edit text.
        /// </remarks>
        protected override void OnLeave(EventArgs e)
        {	
            // Commits typed text when focus leaves, so Enter is not required.
            this.ParseEditText();

            base.OnLeave(e);
        }
        #endregion

        #region Internal Methods
        
        protected virtual void OnValueChanged(EventArgs e)
        {
            if(this.valueChanged != null)
            {
                this.valueChanged(this, e);
            }
        }
        
        // Parse the text from the TextBox control and update the Value member variable
        protected virtual void ParseEditText()
        {
            try
            {
                // get the edit text
                string editText = this.Text;

                // remove the unit at the end
                if (this.Unit != null && this.Unit.Length > 0)
                {
                    // Removes every occurrence of the unit, not just the trailing one.
                    editText = editText.Replace(this.Unit, null);
                }

                // Parse into float value
                decimal value = decimal.Parse(editText, System.Globalization.NumberStyles.Float);

                // make sure it's within the acceptable range
                value = Math.Max(this.Minimum, value);
                value = Math.Min(value, this.Maximum);

                // Cause the edit text to be updated (Update event called)
                this.Value = value;
            }
            catch
            {
                // Any failure (empty, non-numeric or overflow) restores the text from the
                // unchanged value.
                this.UpdateEditText();
            }
        }
        
        // Update the text in the TextBox control
        protected virtual void UpdateEditText()
        {
            // create a format string to show the proper number of decimal places
            string formatString = String.Format("F{0}", DecimalPlaces);
            
            // Format the edit text
            string valueString = this.Value.ToString(formatString);

            // Remove any trailing zeros
            if (!this.ShowTrailingZeros)
            {
                // Example: "12.500" becomes "12.5", and "3.000" becomes "3".
                valueString = NumericEntryControl.TrimTrailingZeros(valueString);
            }
            
            // Add on the unit string
            if (this.Unit != null && this.Unit.Length > 0)
            {
                valueString = valueString + " " + this.Unit;
            }

            // Update the text in the control
            this.textBox.Text = valueString;
        }

        /// <remarks>
        /// Return the exact same string as would be displayed in the
        /// TextBox control within this NumericEntryControl.  This is useful
        /// for that text which could be numeric but isn't, or which maintains
        /// a unit.
        /// </remarks>
        public override string ToString()
        {
            return this.textBox.Text;
        }

        /// <summary>
        /// The first pattern lazily keeps text up to the last non-zero digit after the separator;
        /// the second drops a separator left at the end. Strings with no separator are unchanged,
        /// so "100" keeps its zeros.
        /// </summary>
        protected static string TrimTrailingZeros(string valueString)
        {
            // get the string decimal separator based on the current culture
            string decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            // define a regular expressions to handle the case where there 
            // are some digits after the decimal
            string  exp = String.Format("(.*[{0}].*?)([0]*)$", decimalSeparator);
            Regex   regEx = new Regex(exp);

            // check for a match
            Match   match = regEx.Match(valueString);

            // if matched then trim off any trailing zeros
            if (match.Success)
            {
                valueString = match.Groups[1].Value;
            }
            
            // define a regular expressions to handle the case where the 
            // remaining string ends with the decimal character
            exp = String.Format("(.*)[{0}]$", decimalSeparator);
            regEx = new Regex(exp);

            // check for a match
            match = regEx.Match(valueString);

            // if matched then strip off the decimal character
            if (match.Success)
            {
                valueString = match.Groups[1].Value;
            }
                                
            // create a new string with the final results
            return valueString;
        }
        
        #endregion

        #region Component Designer Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (this.components != null) 
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top;
            this.textBox.Name = "textBox";
            this.textBox.TabIndex = 0;
            this.textBox.Text = "";
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBox.Resize += new System.EventHandler(this.textBox_Resize);
            // 
            // NumericEntryControl
            //             
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.textBox});
            this.Name = "NumericEntryControl";
            this.Size = new System.Drawing.Size(100, 20);
            this.Resize += new System.EventHandler(this.NumericEntryControl_Resize);          
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        // handle when the user presses the enter key, parse the edit text
        private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                this.ParseEditText();
                // Marked handled so the text box does not process Enter further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The control's size follows the text box; both resize handlers keep the two the same.
        /// </summary>
        private void NumericEntryControl_Resize(object sender, System.EventArgs e)
        {
            // Enforce a maximum height
            this.Size = this.TextBox.Size;
        }

        private void textBox_Resize(object sender, System.EventArgs e)
        {
            // Enforce a maximum height
            this.Size = this.TextBox.Size;
        }
        #endregion
    }
}

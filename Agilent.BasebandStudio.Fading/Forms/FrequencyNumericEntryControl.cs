#region Using Directives

using System;

using System.Text.RegularExpressions;

#endregion

namespace Agilent.BasebandStudio.Forms
{
    /// <summary>
    /// Numeric entry control for frequencies in Hz, displayed and
    /// entered with optional G, M or k prefixes.
    /// </summary>
    internal class FrequencyNumericEntryControl : NumericEntryControl
    {
        #region Private Variables
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public Properties
        
        [
        System.ComponentModel.Category("Appearance"),
        System.ComponentModel.Description("Specifies an optional unit to be displayed in the edit box."),
        System.ComponentModel.ReadOnly(true)
        ]
        public override string Unit
        {
            get
            {
                // The unit is always "Hz"; the setter throws, so the base validation and any
                // designer assignment never apply.
                return "Hz";
            }

            set
            {
                throw new NotSupportedException();
            }
        }        
        
        #endregion

        #region Constructors, Destructors, and Initializer

        public FrequencyNumericEntryControl()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            // Set the initial maximum based on the MS fading application
            this.Maximum = 44000000000;
            
            // Set the edit text when first loaded
            this.UpdateEditText();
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
            //
            // Frequency Numeric Entry Control
            //
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region Internal Methods
        // Parse the text from the TextBox control and update the Value member variable
        protected override void ParseEditText()
        {
            try
            {
                // get the edit text
                string editText = Text.Replace(Unit, null);

                // Extract Value components via regular expression
                Regex regex = new Regex(@"([+-.eE\d]+)[ ]*([GgMmkK]*).*$");
                Match match = regex.Match(editText);
                
                // Parsed values
                string mantissa = match.Groups[1].Value;

                // Determine multiplier
                decimal multiplier = 1M;
                // After ToUpper, "m" also means mega, and only the first prefix letter counts.
                // Example: "2.4 G" gives 2400000000.
                string prefix = match.Groups[2].Value.ToUpper();
                if(prefix.StartsWith("G"))
                {
                    multiplier = 1.0E9M;
                }
                else if(prefix.StartsWith("M"))
                {
                    multiplier = 1.0E6M;
                }
                else if(prefix.StartsWith("K"))
                {
                    multiplier = 1.0E3M;
                }
                
                // Parse into float value and apply multiplier
                decimal value = decimal.Parse(mantissa, System.Globalization.NumberStyles.Float) * multiplier; 

                // make sure it's within the acceptable range
                value = Math.Max(this.Minimum, value);
                value = Math.Min(value, this.Maximum);

                // Cause the edit text to be updated (Update event called)
                this.Value = value;
            }
            catch
            {
                this.UpdateEditText();
            }
        }
        
        // Update the text in the TextBox control
        protected override void UpdateEditText()
        {
            // create a format string to show the proper number of decimal places
            string formatString = String.Format("F{0}", DecimalPlaces);
            
            // Format the edit text
            string valueString = null;
            string unitString = null;
            // The prefix is chosen by magnitude. Example: 2400000000 with 2 decimals shows "2.40
            // GHz"; values below 1000 get no prefix, e.g. "500 Hz".
            if (Math.Abs(this.Value) >= 1E9M)
            {
                decimal scaledValue = this.Value / 1.0E9M;
                valueString = scaledValue.ToString(formatString);
                unitString = "G";
            }
            else if (Math.Abs(this.Value) >= 1E6M)
            {
                decimal scaledValue = this.Value / 1.0E6M;
                valueString = scaledValue.ToString(formatString);
                unitString = "M";
            }
            else if (Math.Abs(this.Value) >= 1E3M)
            {
                decimal scaledValue = this.Value / 1.0E3M;
                valueString = scaledValue.ToString(formatString);
                unitString = "k";
            }
            else
            {
                valueString = this.Value.ToString(formatString);
                unitString = "";
            }
            
            // Remove any trailing zeros
            if (!this.ShowTrailingZeros)
            {
                valueString = NumericEntryControl.TrimTrailingZeros(valueString);
            }
            
            // Add on the unit string
            valueString = valueString + " " + unitString + Unit;

            // Update the text in the control
            this.TextBox.Text = valueString;
        }

        #endregion
    }
}

using System;
using System.ComponentModel;
using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.N5102;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// User Control For the N5102 in Fading Simulator.
	/// </summary>
	internal class N5102UserControl : Agilent.BasebandStudio.N5102.N5102_User_Control
	{
        private const string SignalMappingDescription = "The N5115B treats all data as either 16 bit I/Q sample pairs. The N5102A can convert these words to other forms, such as interleaved, or complex IF. See the data format tab below and the N5102A User's Guide for more detailed information.";
        readonly DigitalOutput_SigGen_HwSystem digitalOutput_SigGen_HwSystem;
        readonly DigitalInput_SigGen_HwSystem digitalInput_SigGen_HwSystem;

        protected override string HostDeviceLabel
        {
            get { return "N5115B"; }
        }
        /// <summary>
        /// NaN means the clock rate could not be read from the signal generator (simulation, no
        /// connection, or out of range); while NaN, the locked rate values are left blank in the
        /// grid.
        /// </summary>
        double digitalOutputHostClockRate = double.NaN;

		private System.ComponentModel.Container components = null;

        readonly bool isDigitalOutput = false;
        readonly Attribute[] readOnlyAttributes = new Attribute[] { ReadOnlyAttribute.Yes };

		/// <summary>
		/// Create a new N5102UserControl object for use with a Digital Output HwSystem.
		/// </summary>
		/// <param name="hwSystem">The N5102 hwSystem associated with this user control.</param>
		public N5102UserControl(DigitalOutput_SigGen_HwSystem hwSystem)
            :base (hwSystem.N5102Control)
		{
            this.digitalOutput_SigGen_HwSystem = hwSystem;
			// Export direction marks this as the output path; the Import constructor is the only
			// other path.
			N5102.DataDirection = N5102DataDirection.Export;
            this.isDigitalOutput = true;
            InitializeN5102UserControl();
            this.outputSampleRateProperty.Description += " The output sample rate is dependent on the baseband generator of the source ESG/PSG unless the Resampler is enabled.";
            this.clockRateProperty.Description += " The clock rate is dependent on the baseband generator of the source ESG/PSG unless the Resampler is enabled.";
		}

        /// <summary>
        /// Create a new N5102UserControl object for use with a Digital Input HwSystem.
        /// </summary>
        /// <param name="hwSystem">The N5102 hwSystem associated with this user control.</param>
        public N5102UserControl(DigitalInput_SigGen_HwSystem hwSystem)
            :base (hwSystem.N5102Control)
        {
            this.digitalInput_SigGen_HwSystem = hwSystem;
			N5102.DataDirection = N5102DataDirection.Import;
            this.isDigitalOutput = false;
            InitializeN5102UserControl();
            // Digital input has no correction, calibration or output mapping settings, so those
            // grid rows are removed.
            this.RemoveGridItem(N5102Properties.Correction);
            this.RemoveGridItem(N5102Properties.Calibration);
            this.RemoveGridItem(N5102Properties.CalPeriod);
            this.RemoveGridItem(N5102Properties.FastCal);
            this.RemoveGridItem(N5102Properties.FastCalRBD);
            this.RemoveGridItem(N5102Properties.SignalMapping);
            this.RemoveGridItem(N5102Properties.SerialExportMapping);
        }

        void InitializeN5102UserControl()
        {
			InitializeComponent();
            this.signalMappingInputParallelProperty.Description = SignalMappingDescription;
            this.signalMappingParallelProperty.Description = SignalMappingDescription;
            this.signalMappingSerialProperty.Description = SignalMappingDescription;
            // The input converter offers three mappings, with no complex IF; the output converter
            // adds complex IF as a fourth.
            this.signalMappingInputParallelProperty.ConverterTypeName = typeof(N5102InputParallelSignalMappingConverter).AssemblyQualifiedName;
            this.signalMappingParallelProperty.ConverterTypeName = typeof(N5102ParallelSignalMappingConverter).AssemblyQualifiedName;
            // The serial HDL port row is removed for both directions.
            RemoveGridItem(N5102Properties.SerialHDLPort);
            N5102PropertyGrid.ExpandAllGridItems();
            UpdateClockRateOutputSampleRateProperties();
        }

        /// <summary>
        /// Overrides default action to return the proper values for a source.
        /// </summary>
        /// <param name="sender">The objectproperty bag. Must not be null.</param>
        /// <param name="e">The event arguemnts. Must not be null</param>
        protected override void mPropertyBag_GetValue(object sender, Agilent.BasebandStudio.N5102.PropertySpecEventArgs e)
        {
            // In digital output with the resampler off, the clock and sample rates follow the
            // signal generator, so they are shown only after a valid generator rate has been read.
            if (isDigitalOutput && N5102.Resampler != N5102State.On)
            {
                if (object.ReferenceEquals(e.Property, outputSampleRateProperty))
                {
                    if (!double.IsNaN(digitalOutputHostClockRate))
                    {
                        base.mPropertyBag_GetValue (sender, e);
                    }
                }
                else if (object.ReferenceEquals(e.Property, clockRateProperty))
                {
                    if (!double.IsNaN(digitalOutputHostClockRate))
                    {
                        base.mPropertyBag_GetValue (sender, e);
                    }
                }
                else
                {
                    base.mPropertyBag_GetValue (sender, e);
                }
            }
            else
            {
                base.mPropertyBag_GetValue (sender, e);
            }
        }

        /// <summary>
        /// Calls action to set N5102 properties.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguemnts.</param>
        protected override void mPropertyBag_SetValue(object sender, Agilent.BasebandStudio.N5102.PropertySpecEventArgs e)
        {
            if (object.ReferenceEquals(e.Property, resamplerProperty))
            {
                /* When turning resampler ON/OFF, clock rate will be modified
                 * by N5102_HwSystem to keep sample rate constant.
                 * When we set the resampler property here, we will re-get
                 * the clock rate from the underlying so we want to keep
                 * everything visually in the property grid unchanged.
                 */
                double hostClockRate = N5102.HostClockRate;
                base.mPropertyBag_SetValue(sender, e);
                // This must come after the resampler change so the read-only state matches the new
                // resampler setting.
                UpdateClockRateOutputSampleRateProperties();
                N5102.HostClockRate = hostClockRate;
                N5102PropertyGrid.Refresh();
            }
            else if (object.ReferenceEquals(e.Property, clockRateProperty))
            {
                // For digital input, the clock rate is capped at 100 MHz; for example 120E6 is
                // stored as 100E6. Lower values pass through unchanged.
                if (N5102.DataDirection == N5102DataDirection.Import)
                {
                    double rate = (double)e.Value;
                    rate = Math.Min(rate, 100E6);
                    e.Value = rate;
                }
                base.mPropertyBag_SetValue(sender, e);
            }
            else
            {
                base.mPropertyBag_SetValue(sender, e);
            }
        }

        /// <summary>
        /// Resolves the UI state properly.
        /// </summary>
        private void UpdateClockRateOutputSampleRateProperties()
        {
            // These two rates are read-only only while they are driven by the generator, i.e.
            // digital output with the resampler off; otherwise the user can edit them.
            if (isDigitalOutput && N5102.Resampler != N5102State.On)
            {
                outputSampleRateProperty.Attributes = readOnlyAttributes;
                clockRateProperty.Attributes = readOnlyAttributes;
            }
            else
            {
                outputSampleRateProperty.Attributes = null;
                clockRateProperty.Attributes = null;
            }
        }

        /// <summary>
        /// Loads the N5102 user control.
        /// </summary>
        /// <param name="e">The event arguemnts.</param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            UpdateDigitalOutputHostClockRate();
        }

        /// <summary>
        /// Called when the visibility of the user control changes.
        /// </summary>
        /// <param name="e">The event arguemnts.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The rate is read again each time the control becomes visible, so a clock change made
            // on the generator in the meantime is picked up.
            if (this.Visible)
            {
                UpdateDigitalOutputHostClockRate();
            }
        }

        /// <summary>
        /// Calls action to update the clock rate of digital host.
        /// </summary>
        void UpdateDigitalOutputHostClockRate()
        {
            // Only a real digital-output system is queried; in simulation or for digital input the
            // rate stays NaN.
            if (digitalOutput_SigGen_HwSystem == null || digitalOutput_SigGen_HwSystem.IsSimulation)
            {
                digitalOutputHostClockRate = double.NaN;
                return;
            }

            SignalGenerator sess = null;
            try
            {
                TopLevelControl.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                string visaAddress = digitalOutput_SigGen_HwSystem.VisaResourceName;
                sess = new SignalGenerator(visaAddress);
                sess.Connect();
                double rateBB = sess.DigitalBusClockRate;

                // Only a bus clock from 50 MHz to 100 MHz inclusive is accepted and passed to the
                // N5102; any other value leaves the rate unknown. For example, 125E6 gives NaN.
                if (rateBB >= 50E6 && rateBB <= 100E6)
                {
                    digitalOutputHostClockRate = rateBB;
                    N5102.HostClockRate = digitalOutputHostClockRate;
                }
                else
                {
                    digitalOutputHostClockRate = double.NaN;
                }
            }
            catch
            {
            }
            finally
            {
                if (sess != null)
                {
                    sess.Disconnect();
                }
                // The cursor is reset and the grid refreshed even on failure, so the displayed
                // values match the new rate.
                this.TopLevelControl.Cursor = System.Windows.Forms.Cursors.Default;
                N5102PropertyGrid.Refresh();
            }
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
			this.components = new System.ComponentModel.Container();
		}
        #endregion

        /// <summary>
        /// Class implements setting and getting signal mapping value
        /// from signal mapping converter.
        /// </summary>
        public class N5102InputParallelSignalMappingConverter : Agilent.BasebandStudio.N5102.EnumConverter
        {
            /// <summary>
            /// Gets the signal mapping value for the Serial and Parallel Input MUX modes.
            /// </summary>
            /// <returns></returns>
            public override string[] getUnits()
            {
                // These display strings must stay in the same order as the values from
                // GetStandardValues.
                return new string[3] { "IQ to IQ", "IQ to Interleaved IQ", "IQ to Interleaved QI" };
            }

            /// <summary>
            /// Gets the signal mapping converted from value.
            /// </summary>
            /// <param name="context">The entity from standard value collection.</param>
            /// <param name="culture">Culture user locale.</param>
            /// <param name="value">The signal mapping value.</param>
            /// <returns></returns>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                                 object value)
            {
                N5102ParallelSignalMapping result = (N5102ParallelSignalMapping)base.ConvertFrom(context, culture, value);
                return result;
            }

            /// <summary>
            /// Gets a collection signal mappings that may be looked up by using a specific context.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked.</param>
            /// <returns>A value that indicates whether the list of standard values returned from GetStandardValues is an exclusive list.</returns>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                N5102ParallelSignalMapping[] objCol = new N5102ParallelSignalMapping[3];
                objCol[0] = N5102ParallelSignalMapping.IQ_IQ;
                objCol[1] = N5102ParallelSignalMapping.IQ_Interleaved_IQ;
                objCol[2] = N5102ParallelSignalMapping.IQ_Interleaved_QI;
                StandardValuesCollection SVC = new StandardValuesCollection(objCol);
                return SVC;
            }
        }

        /// <summary>
        /// Class implements setting and getting signal mapping value
        /// from signal mapping converter.
        /// </summary>
        public class N5102ParallelSignalMappingConverter : Agilent.BasebandStudio.N5102.EnumConverter
        {
            /// <summary>
            /// Gets the signal mapping value for the Parallel and Serial Output MUX modes.
            /// </summary>
            /// <returns>Signal mapping value used to map I and Q.</returns>
            public override string[] getUnits()
            {
                // Same order as GetStandardValues; the fourth entry appears only for output.
                return new string[4] { "IQ to IQ", "IQ to Interleaved IQ", "IQ to Interleaved QI", "IQ to Complex IF" };
            }

            /// <summary>
            /// Gets the signal mapping converted from value.
            /// </summary>
            /// <param name="context">The entity from standard value collection.</param>
            /// <param name="culture">Culture user locale.</param>
            /// <param name="value">The signal mapping value.</param>
            /// <returns>The signal mapping conversion.</returns>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                                 object value)
            {
                N5102ParallelSignalMapping result = (N5102ParallelSignalMapping)base.ConvertFrom(context, culture, value);
                return result;
            }

            /// <summary>
            /// Gets a collection signal mappings that may be looked up by using a specific context.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked.</param>
            /// <returns>A value that indicates whether the list of standard values returned from GetStandardValues is an exclusive list.</returns>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                N5102ParallelSignalMapping[] objCol = new N5102ParallelSignalMapping[4];
                objCol[0] = N5102ParallelSignalMapping.IQ_IQ;
                objCol[1] = N5102ParallelSignalMapping.IQ_Interleaved_IQ;
                objCol[2] = N5102ParallelSignalMapping.IQ_Interleaved_QI;
                objCol[3] = N5102ParallelSignalMapping.IQ_Complex_IF;
                StandardValuesCollection SVC = new StandardValuesCollection(objCol);
                return SVC;
            }
        }
   }
}

using System;
using System.ComponentModel;
using System.Globalization;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// A property bag for a N5101A Black Box system.
	/// </summary>
	internal class N5101A_BlackBox_HwSystemPropertyBag : HwSystemPropertyBag
	{
		#region Constructors

		/// <summary>
		/// Constructs a new instance of the N5101A_BlackBox_HwSystemPropertyBag.
		/// </summary>
		/// <param name="hwSystem">
		/// A reference to the owning hardware system.
		/// </param>
		/// <param name="showConnectionOnly">
		/// Used to specify whether the property bag should only display
		/// the equipment connection properties or whether it should
		/// also display all of the hardware system properties.
		/// </param>
		public N5101A_BlackBox_HwSystemPropertyBag( N5101A_HwSystem hwSystem, bool showConnectionOnly ) : base( hwSystem, showConnectionOnly )
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs from the base constructor before the derived type's fields are set, and caches the
		/// owning system under its concrete type. Throws if the owner is not an
		/// N5101A_BlackBox_HwSystem, so every later use of hwSystem can assume a non-null value.
		/// </summary>
		protected override void Initialize()
		{
			hwSystem = m_hwSystem as N5101A_BlackBox_HwSystem;
			if( hwSystem == null )
				throw new ArgumentNullException( "hwSystem" );
		}

		/// <summary>
		/// The DRAM row appears only in the full view. The N5101A rows and the black box rows are
		/// then added as groups 2 and 3, in that order, and the numbers go into their category
		/// headings.
		/// </summary>
		protected override void AddHwSystemProperties()
		{
			if( !ShowConnectionOnly )
				AddSystemProperty( "DRAM" );
			AddN5101AProperties( 2 );
			AddBlackBoxProperties( 3 );
		}

		/// <summary>
		/// In connection-only mode the black box adds a single "Black Box Connection" row under the
		/// shared connection header. Otherwise it adds its five editable settings under a numbered
		/// heading, for example "3. Black Box Details".
		/// </summary>
		protected void AddBlackBoxProperties( int groupNumber )
		{
			string category = (ShowConnectionOnly)
				? m_connectionHeader : groupNumber.ToString() + ". Black Box Details";
			string qualifier = (ShowConnectionOnly) ? "Black Box " : "";
			if( !ShowConnectionOnly )
				AddBlackBoxProperties( category );
			else
				Properties.Add( new PropertySpec( qualifier + "Connection", typeof( System.String ), category ) );
		}

		/// <summary>
		/// The defaults are 1 MHz symbol rate, 1.5 MHz occupied bandwidth (1e6 * (1 + 0.5)), a 100
		/// MHz sample rate and 0 dB backoff. The frequency rows are formatted by
		/// N5102.FrequencyConverter and the backoff row by the nested DecibelTypeConverter.
		/// </summary>
		private void AddBlackBoxProperties( string category )
		{
			Properties.Add( new PropertySpec( BasebandFormatName, typeof( String ), category, BasebandFormatDescription, "Unspecified" ) );
			Properties.Add( new PropertySpec( SymbolRateName, typeof( double ), category, SymbolRateDescription, 1e6, null, typeof( N5102.FrequencyConverter ) ) );
			Properties.Add( new PropertySpec( OccupiedBandwidthName, typeof( double ), category, OccupiedBandwidthDescription, 1.5e6, null, typeof( N5102.FrequencyConverter ) ) );
			Properties.Add( new PropertySpec( SampleRateName, typeof( double ), category, SampleRateDescription, 1e8, null, typeof( N5102.FrequencyConverter ) ) );
			Properties.Add( new PropertySpec( ModulationBackoffName, typeof( double ), category, ModulationBackoffDescription, 0.0, null, typeof( DecibelTypeConverter ) ) );
		}

		/// <summary>
		/// Call this method to prepare the PropertyBag specifically for use
		/// with the AddWizard. 
		/// </summary>
		public void PrepareForAddWizard()
		{
			// Clear all properties.
			Properties.Clear();

			// Add all baseband studio format properties
			AddBlackBoxProperties( "Black Box Properties" );
		}

		/// <summary>
		/// Return the current value of the specified property.
		/// </summary>
		protected override string GetHwSystemPropertyValue( PropertySpec property )
		{
			// Any property not matched below is shown as "N/A".
			string value = "N/A";

            if (IsPropertyOfType(property, "N5101A"))
                value = GetN5101APropertyValue(property.Name, hwSystem.N5101A);
            else if (IsPropertyOfType(property, "Black Box")
                && IsPropertyName(property.Name, "Connection"))
            {
                // The black box has no queryable identity, so its connection is always reported
                // with this fixed text.
                value = "Unknown Digital Bus Device";
            }

			return value;
		}

		/// <summary>
		/// DRAM is read through the N5101A base type and is only reported when an N5101A resource
		/// is present. All other system properties fall through to the base class.
		/// </summary>
		protected override string GetSystemPropertyValue( PropertySpec property )
		{
			string value = "N/A";

			if ( IsPropertyName( property.Name, "DRAM" )
				&& hwSystem.N5101A != null )
				value = N5101A_HwSystem.ConvertDramSizeToString( ((N5101A_HwSystem)m_hwSystem).DRAM );
			else
				value = base.GetSystemPropertyValue( property );

			return value;
		}

		/// <summary>
		/// The five black box settings are read straight from the system. Any other name goes to
		/// the base class.
		/// </summary>
		protected override void OnGetValue( PropertySpecEventArgs e )
		{
			switch(e.Property.Name)
			{
				case BasebandFormatName:
					e.Value = hwSystem.BasebandFormat;
					break;

				case SymbolRateName:
					e.Value = hwSystem.SymbolRate;
					break;

				case OccupiedBandwidthName:
					e.Value = hwSystem.OccupiedBandwidth;
					break;

				case SampleRateName:
					e.Value = hwSystem.SampleRate;
					break;

				case ModulationBackoffName:
					e.Value = hwSystem.ModulationBackoffDecibels;
					break;

				default:
					base.OnGetValue( e );
					break;
			}
		}

		/// <summary>
		/// Each numeric entry is made positive and then clamped into the system's Min/Max range.
		/// For example, -2e6 entered as symbol rate becomes 2e6 before clamping. A value that is
		/// not a double throws on the cast. The baseband format string is stored without any
		/// checks.
		/// </summary>
		protected override void OnSetValue( PropertySpecEventArgs e )
		{
			double value;
			switch(e.Property.Name)
			{
				case BasebandFormatName:
					hwSystem.BasebandFormat = (string)e.Value;
					break;

				case SymbolRateName:
					value = (double)e.Value;
					value = Math.Abs( value );
					value = Math.Max( N5101A_BlackBox_HwSystem.MinSymbolRate, value );
					value = Math.Min( value, N5101A_BlackBox_HwSystem.MaxSymbolRate );
					hwSystem.SymbolRate = value;
					break;

				case OccupiedBandwidthName:
					value = (double)e.Value;
					value = Math.Abs( value );
					value = Math.Max( N5101A_BlackBox_HwSystem.MinOccupiedBandwidth, value );
					value = Math.Min( value, N5101A_BlackBox_HwSystem.MaxOccupiedBandwidth );
					hwSystem.OccupiedBandwidth = value;
					break;

				case ModulationBackoffName:
					value = (double)e.Value;
					value = Math.Abs( value );
					value = Math.Max( N5101A_BlackBox_HwSystem.MinModulationBackoffDecibels, value );
					value = Math.Min( value, N5101A_BlackBox_HwSystem.MaxModulationBackoffDecibels );
					hwSystem.ModulationBackoffDecibels = value;
					break;

				case SampleRateName:
					value = (double)e.Value;
					value = Math.Abs( value );
					value = Math.Max( N5101A_BlackBox_HwSystem.MinSampleRate, value );
					value = Math.Min( value, N5101A_BlackBox_HwSystem.MaxSampleRate );
					hwSystem.SampleRate = value;
					break;

				default:
					base.OnSetValue( e );
					break;
			}
		}

		#endregion

		#region DecibelTypeConverter Class

		/// <summary>
		/// A TypeConverter class for formatting and parsing a string to a value of type double.
		/// </summary>
		internal class DecibelTypeConverter : TypeConverter
		{
			/// <summary>
			/// Plain strings can be parsed, for example "3 dB", "3dB" or "  3 ".
			/// </summary>
			public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
			{
				if( sourceType == typeof( System.String ) )
					return true;
				return base.CanConvertFrom( context, sourceType );
			}

			/// <summary>
			/// This member overrides TypeConverter.CanConvertTo.
			/// </summary>
			/// <param name="context">
			///		An ITypeDescriptorContext that is unused by this method.
			///	</param>
			/// <param name="destinationType">
			///		The Type that the value is to be converted to.
			///	</param>
			/// <returns>
			///		A boolean that is true if the value of this instance can be converted to
			///		the type specified by parameter <paramref name="destinationType"/>.
			///	</returns>
			public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
			{
				if( destinationType == typeof( System.String ) )
					return true;
				return base.CanConvertTo( context, destinationType );
			}

			public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
			{
				string text = value as string;
				if( text != null )
				{
					text = text.Trim().ToUpper().Replace( "DB", "" );
					double ret;
					try
					{
						ret = Convert.ToDouble( text );
					}
					catch
					{
						// Text that cannot be parsed yields null instead of throwing, so the
						// caller gets no value.
						return null;
					}
					return ret;
				}

				return base.ConvertFrom( context, culture, value );
			}

			/// <summary>
			/// This method overrides TypeConverter.ConvertTo in order to construct
			/// a string representation of the specified value.
			/// </summary>
			/// <param name="context">
			///		An ITypeDescriptorContext that is unused by this method.
			///	</param>
			/// <param name="culture">
			///		A CultureInfo that is unused by this method.
			///	</param>
			/// <param name="value">
			///		Contains the value to be converted to a string value.
			///	</param>
			/// <param name="destinationType">
			///		The Type that the value is to be converted to.
			///	</param>
			/// <returns>
			///	Returns a string representation of the specified value.
			///	</returns>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
			{
				if( destinationType == typeof( System.String ) )
				{
					// Assumes value is a boxed double. Any other type throws on the unboxing cast.
					return string.Format( "{0} dB", (double)value );
				}
				return base.ConvertTo( context, culture, value, destinationType );
			}

		}
		#endregion	// DecibelTypeConverter Class

		#region Member Variables
		/// <summary>
		/// These names are the keys that OnGetValue and OnSetValue switch on, so changing a row
		/// label here also changes how it is matched.
		/// </summary>
		private const string BasebandFormatName = "Baseband Format";
		private const string SymbolRateName = "Symbol Rate";
		private const string OccupiedBandwidthName = "Occupied Bandwidth";
		private const string SampleRateName = "Sample Rate";
		private const string ModulationBackoffName = "Modulation Backoff";

		private const string BasebandFormatDescription = "The name of the baseband format.";
		private const string SymbolRateDescription = "The symbol rate (or chip rate) defines the " +
													 "bandwidth over which the noise power spectral density is " +
													 "considered for C/N and Eb/No settings.  In order to define the " +
													 "correct bandwidth for C/N when using multi-carrier modulation " +
													 "formats, the Symbol Rate property should be set to " +
													 "(symbol_rate * number_carriers).";
		private const string OccupiedBandwidthDescription = "The total bandwidth required to carry the " +
															"energy of the filtered modulated symbols in the " +
															"unfaded signal. This is generally equal to " +
															"(SymbolRate)*(1 + alpha) where alpha is " +
															"the filter factor. Some filters do not define " +
															"alpha but an equivalent occupied bandwidth may be " +
															"calculated. In order to avoid distortion and " +
															"aliasing, the fader bandwidth must be greater than " +
															"or equal to the occupied bandwidth.";
		private const string SampleRateDescription = "The rate at which baseband I/Q samples are clocked into the fader.";
		private const string ModulationBackoffDescription = "Modulation Backoff (MBO) is defined as the " +
															"ratio of DAC full scale to the RMS level of " +
															"the unfaded digital I/Q signal. An accurate " +
															"MBO value is necessary in order to correctly " +
															"set up the C/N ratio. NOTE: For the purpose of " +
															"calculating MBO the I and Q values are normalized to " +
															"range from -1 to +1 and DAC full scale is defined to " +
															"be on the unit circle instead of sqrt(2). Thus it is " +
															"possible, although unlikely, to have a negative value for MBO.";
		// Valid reference to HwSystem instance.
		private N5101A_BlackBox_HwSystem hwSystem;
		#endregion
	}
}

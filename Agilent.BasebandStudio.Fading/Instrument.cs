using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Provides a common interface to the fader or simulator.
	/// </summary>
	public abstract class Instrument
	{
		// /////////////////////////////////////////////////////////////////////////
		// Instrument properties.
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The current baseband format.
		/// </summary>
		public abstract string BasebandFormat
		{
			get;
		}

		/// <summary>
		/// Gets or sets the RF carrier frequency.
		/// </summary>
		public abstract double CarrierFrequency
		{
			get;
			set;
		}

		/// <summary>
		/// The current digital bus clock rate.
		/// </summary>
		public abstract double DigitalBusClockRate
		{
			get;
		}

		/// <summary>
		/// The current occupied bandwidth.
		/// </summary>
		public abstract double OccupiedBandwidth
		{
			get;
		}

		/// <summary>
		/// Returns whether this instrument supports RF.
		/// </summary>
		public abstract bool RFOutputSupported
		{
			get;
		}

		/// <summary>
		/// Gets or sets the RF power;
		/// </summary>
		public abstract double RFPower
		{
			get;
			set;
		}

		/// <summary>
		/// The current symbol rate * number of carriers.
		/// </summary>
		public abstract double SymbolRate
		{
			get;
		}

		// /////////////////////////////////////////////////////////////////////////
		// General control (must also set visaResourceName).
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets whether the VISA resource associated with this object is connected.
		/// </summary>
		public abstract bool IsConnected
		{
			get;
		}

		/// <summary>
		/// Gets or sets the timeout in milliseconds.  The default value is 7 seconds.
		/// </summary>
		public abstract int Timeout
		{
			get;
			set;
		}

		/// <summary>
		/// The VISA resource name that identifies the location of the fader.
		/// </summary>
		public abstract string VisaResourceName
		{
			get;
		}

		/// <summary>
		/// Establishes a connection to a VISA resource based on the current
		/// VisaResourceName parameter.
		/// </summary>
		/// <exception cref="System.IO.IOException">
		/// If an error occurs while communicating with the VISA resource or the
		/// attempt to open the VISA resource session fails.
		/// </exception>
		public abstract void Connect();

		/// <summary>
		/// Terminates a connection with the VISA resource (if any) that is associated
		/// with this object.
		/// </summary>
		public abstract void Disconnect();

		/// <summary>
		/// Returns whether the current Ex-BaseBand Tool configuration can be affected
		/// by this instrument instance.
		/// </summary>
		/// <param name="errorMessage">
		/// A variable to receive a message describing why the instrument configuration
		/// is deemed incompatible.
		/// </param>
		/// <returns>Whether this instrument configuration is compatible.</returns>
		public abstract bool IsValidBasebandFormat(out string errorMessage);

		// /////////////////////////////////////////////////////////////////////////
		// Abstract implementation-specific methods.
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Calculates the number of dB to lower the modulation level to keep
		/// it from clipping.
		/// </summary>
		/// <returns>
		/// The number of dB to lower the modulation level.
		/// </returns>
		protected internal abstract double GetModulationBackoff();

		// /////////////////////////////////////////////////////////////////////////
		// Miscellaneous abstract methods
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the faders Eb/No channel information.
		/// </summary>
		/// <returns>The Eb/No channel information.</returns>
		public abstract EbNoChannelInfo[] GetEbNoChannels();

		/// <summary>
		/// Gets any errors in the instrument's error queue.
		/// </summary>
		/// <returns>
		/// An array of Error objects.  If there are no errors in the instrument's
		/// error queue, this method returns an empty array.
		/// </returns>
		public abstract Error[] GetErrors();

		/// <summary>
		/// Gets the instrument's identification.
		/// </summary>
		/// <returns>The instrument's identification.</returns>
		public abstract string GetIdentification();

		/// <summary>
		/// Sends the specified command to the instrument.
		/// </summary>
		/// <param name="command">The command to send.</param>
		public abstract void Send(string command);

		/// <summary>
		/// Sends the specified query to the instrument and returns the result.
		/// </summary>
		/// <param name="query">The query to send.</param>
		/// <returns>The result from the query.</returns>
		public abstract string Query(string query);

		// /////////////////////////////////////////////////////////////////////////
		// Implemented methods.
		// /////////////////////////////////////////////////////////////////////////

		public void Send(string format, params object[] args)
		{
			// The invariant culture keeps decimal points as '.' whatever the machine's locale is.
			Send(string.Format(NumberFormatInfo.InvariantInfo, format, args));
		}

		public double QueryDouble(string query)
		{
			// Instrument replies are parsed with the invariant culture; a reply that is not a
			// number throws FormatException.
			return double.Parse(Query(query), NumberStyles.Float,
				NumberFormatInfo.InvariantInfo);
		}

		public int QueryInt32(string query)
		{
			// Only plain integers are accepted; a reply such as "1.0" or "+1E0" throws
			// FormatException.
			return Int32.Parse(Query(query), NumberStyles.Integer,
				NumberFormatInfo.InvariantInfo);
		}

		// /////////////////////////////////////////////////////////////////////////
		// Helper classes.
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Represents an item in an error queue for an instrument.
		/// </summary>
		public class Error
		{
			/// <summary>
			/// The error code.
			/// </summary>
			public int Code
			{
				get
				{
					return code;
				}
			}

			/// <summary>
			/// The error message
			/// </summary>
			public string Message
			{
				get
				{
					return message;
				}
			}

			/// <summary>
			/// These defaults are always overwritten by the constructor.
			/// </summary>
			private int code = int.MinValue;
			private string message = "";

			internal Error(int code, string message)
			{
				this.code = code;
				this.message = message;
			}
		}

		/// <summary>
		/// Keeps named instrument settings in the order they were added, so Save queries them and
		/// Restore sends them in that order.
		/// </summary>
		internal class SaveRestorePropertyCollection
		{
			/// <summary>
			/// Constructs a new SaveRestorePropertyCollection object.
			/// </summary>
			public SaveRestorePropertyCollection()
			{
			}

			/// <summary>
			/// Gets or sets the value for the property with the given name.
			/// </summary>
			public string this[string name]
			{
				get
				{
					// An unknown name throws ArgumentException in both get and set; the stored
					// value may be null before Save.
					if (namesToPropertiesTable.Contains(name))
					{
						SaveRestoreProperty prop =
							(SaveRestoreProperty) namesToPropertiesTable[name];
						return prop.Value;
					}
					string message = string.Format("Property with name '{0}' does" +
						" not exist.", name);
					throw new ArgumentException(message, "name");
				}
				set
				{
					if (namesToPropertiesTable.Contains(name))
					{
						SaveRestoreProperty prop =
							(SaveRestoreProperty) namesToPropertiesTable[name];
						prop.Value = value;
					}
					else
					{
						string message = string.Format("Property with name '{0}'" +
							" does not exist.", name);
						throw new ArgumentException(message, "name");
					}
				}
			}

			/// <summary>
			/// Adds a property to be saved/restored.
			/// </summary>
			/// <param name="name">The name of the property.</param>
			/// <param name="query">The query to retrieve the property.</param>
			/// <exception cref="System.ArgumentException">
			/// If the specified query doesn't end with a '?'. 
			/// </exception>
			public void Add(string name, string query)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}
				if (query == null)
				{
					throw new ArgumentNullException("query");
				}
				// The set command is made by dropping the trailing '?', so "FREQ?" becomes "FREQ".
				if (!query.EndsWith("?"))
				{
					throw new ArgumentException("Query string does not end with" +
						" '?'.", "query");
				}

				// Assume you can set by issuing the query without the question
				// mark.  Fortunately, this works in all our cases so far.
				Add(name, query, query.Remove(query.Length - 1, 1));
			}

			/// <summary>
			/// Adds a property to be saved/restored.
			/// </summary>
			/// <param name="name">The name of the property.</param>
			/// <param name="getString">
			/// The query string to retrieve the property.
			/// </param>
			/// <param name="setString">
			/// The query string to set the property.
			/// </param>
			public void Add(string name, string getString, string setString)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}
				if (getString == null)
				{
					throw new ArgumentNullException("getString");
				}
				if (setString == null)
				{
					throw new ArgumentNullException("setString");
				}

				SaveRestoreProperty prop = new SaveRestoreProperty(name,
					getString, setString);

				properties.Add(prop);
				// A duplicate name throws in Hashtable.Add only after the property has gone into
				// the list, leaving it in the list and absent from the table.
				namesToPropertiesTable.Add(prop.Name, prop);
			}

			/// <summary>
			/// Applies diffs between 2 property sets that have the same names.
			/// </summary>
			/// <param name="set1">The first property set.</param>
			/// <param name="set2">The second property set.</param>
			public virtual void ApplyDiffs(SaveRestorePropertyCollection set1,
				SaveRestorePropertyCollection set2)
			{
				// Copies a value from set2 into this collection only where set1 and set2 hold
				// different non-null values for the same name.
				if (set1 == null)
				{
					throw new ArgumentNullException("set1");
				}
				if (set2 == null)
				{
					throw new ArgumentNullException("set2");
				}

				foreach (SaveRestoreProperty prop in properties)
				{
					String name;
					String val1;
					String val2;

					name = prop.Name;
					// Names missing from either set throw in the indexer and are skipped rather
					// than ending the loop.
					try
					{
						val1 = set1[name];
						val2 = set2[name];
					}
					catch (Exception)
					{
						continue;
					}

					// Strings are compared by value, so identical text counts as unchanged.
					if (val2 != null && val1 != null && val2 != val1)
					{
						prop.Value = val2;
					}
				}
			}

			/// <summary>
			/// Returns whether this collection ccntains the named property.
			/// </summary>
			/// <param name="name">The name of the property.</param>
			/// <returns>Whether this collection contains the specified property.</returns>
			public virtual bool Contains(string name)
			{
				return namesToPropertiesTable.Contains(name);
			}

			/// <summary>
			/// Restores the collection to the specified instrument.
			/// </summary>
			/// <param name="instrument">The instrument.</param>
			public virtual void Restore(Instrument instrument)
			{
				foreach (SaveRestoreProperty prop in properties)
				{
					// Properties never saved, or cleared to null, are not sent.
					if (prop.Value != null)
					{
						// The command is the set string, a space and the value, e.g. "FREQ" and
						// "1E9" give "FREQ 1E9".
						instrument.Send(prop.SetString + " " + prop.Value);
					}
				}
			}

			/// <summary>
			/// Saves the collection from the specified instrument.
			/// </summary>
			/// <param name="instrument">The instrument.</param>
			public virtual void Save(Instrument instrument)
			{
				foreach (SaveRestoreProperty prop in properties)
				{
					// Each property takes one query round trip; a failure partway leaves earlier
					// values updated and later ones old.
					prop.Value = instrument.Query(prop.GetString);
				}
			}

			// /////////////////////////////////////////////////////////////////////////
			// Fields
			// /////////////////////////////////////////////////////////////////////////

			private readonly ArrayList properties = new ArrayList();
			private readonly Hashtable namesToPropertiesTable = new Hashtable();

			// /////////////////////////////////////////////////////////////////////////
			// Private helper classes
			// /////////////////////////////////////////////////////////////////////////

			private class SaveRestoreProperty
			{
				// /////////////////////////////////////////////////////////////////////
				// Properties
				// /////////////////////////////////////////////////////////////////////	

				public String Name
				{
					get
					{
						return name;
					}
				}

				public String GetString
				{
					get
					{
						return getString;
					}
				}

				public String SetString
				{
					get
					{
						return setString;
					}
				}

				public String Value
				{
					get
					{
						return val;
					}
					set
					{
						val = value;
					}
				}
				// /////////////////////////////////////////////////////////////////////
				// Fields
				// /////////////////////////////////////////////////////////////////////	

				private readonly string name;
				private readonly string getString;
				private readonly string setString;
				private string val;

				// /////////////////////////////////////////////////////////////////////
				// Constructor
				// /////////////////////////////////////////////////////////////////////

				public SaveRestoreProperty(string name, string getString,
					string setString)
				{
					this.name = name;
					this.getString = getString;
					this.setString = setString;
				}
			}
		}
	}
}

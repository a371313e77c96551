using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Security.Permissions;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.SignalStudio.Hardware
{
	/// <summary>
	/// The Instrument class is the main interface to the user who is
	/// accessing instruments over GPIB or LAN.  Primarily, Send and
	/// Query are the commands of interest.
	/// </summary>
    ///
    /// <example>
    /// Send and Query are used to communicate with an instrument that
    /// is at address GPIB7::17.  The instrument is queried to determine its
    /// current frequency. 
    /// <code>
    /// Instrument myInstrument = new Instrument(7,17);
    /// 
    /// myInstrument.Send("FREQ:CW 123 Hz");
    /// 
    /// string answer = myInstrument.Query("FREQ:CW?");
    /// </code>
    /// </example>
    public class Instrument
	{
		/// <summary>
		/// The session stays null when the address is empty. Send and the queries then throw
		/// InstrumentNotConnectedException.
		/// </summary>
		protected InstrumentIOSession session = null;
		protected string address = String.Empty;
		/// <summary>
		/// -1 leaves the session's own timeout unchanged. The default is 20000 ms, which is 20 s.
		/// </summary>
		private int timeOutInMS = 20000; // in milliseconds

		// CONSTRUCTORS

		[XmlIgnore]
		[Browsable (false)]
		public virtual string Address
		{
			get { return this.address; }
		}
			
		
		[Browsable(false)]
		public virtual int TimeOutInMS
		{	
			get { return this.timeOutInMS; }
			// Values below -1 are ignored silently, and the previous timeout is kept.
			set { if (value >= -1) { this.timeOutInMS = value; } }
		}
        
		[Browsable(false)]
		public virtual string VisaResourceName
		{ 
			get { return MakeVisaResourceName(this.address); }
		}
        

		/// <summary>
		/// Use this constructor to create an instrument object at the specified address.
		/// </summary>
		public Instrument(string address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			CreateSession(address);
		}

		/// <summary>
		/// Use this constructor to create an instrument source meter object.  Passing integers
		/// for the board and address is more efficient than making a string that has to 
		/// be parsed.
		/// </summary>
		/// <param name="gpibBoardNumber">the board number of the GPIB card used to communicate</param>
		/// <param name="gpibAddress">the GPIB address of the instrument</param>
		public Instrument(int gpibBoardNumber, int gpibAddress)
		{
			// Board 0 and address 17 give "GPIB0::17::INSTR". Invariant culture keeps the digits
			// plain on any locale.
			string address = "GPIB" + gpibBoardNumber.ToString(CultureInfo.InvariantCulture) + "::" + gpibAddress.ToString(CultureInfo.InvariantCulture) + "::INSTR";
			CreateSession(address);
		}

		/// <summary>
		/// Use this constructor to create an Instrument object using an existing connection.
		/// There is no Visa-level communication needed to create the instrument so this 
		/// constructor is very fast, when compared to the other constructors.
		/// </summary>
		/// <param name="session">an existing connection to the instrument</param>
		public Instrument(InstrumentIOSession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			// The session is used as given, and Address stays empty.
			this.session = session;
		}
		
        /// <summary>
		/// Create a session for the specified GPIB board and address (entered by user)
		/// Takes as an argument: string "GPIB::5::INSTR".
		/// </summary>
		/// <param name="address">the instrument address</param>
		public virtual void CreateSession(string address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			this.address = address;
			// The empty address is still stored, but no session is created, so the object can be
			// built empty for serialization.
			if (address == String.Empty)
			{ // For serialization
				return;
			}						
			session = InstrumentIOManager.CreateSession(MakeVisaResourceName(address));   
		}

		/// <summary>
		/// Sends a SCPI command to the instrument.
		/// </summary>
		/// <param name="command">the SCPI command to be sent</param>
		public virtual void Send(string command)
		{
            if (command == null)
            {
	            throw new ArgumentNullException("command");
            }
            
            // The session is connected for each command and closed right after the write.
            if (session != null && session.Connect())
			{
				if(TimeOutInMS != -1)
				{
					session.TimeoutInMs = TimeOutInMS;
				}
                
                session.WriteLine(command);
				session.Close();
			}
			else
			{
				throw new InstrumentNotConnectedException("Instrument not connected when sending SCPI: " + command);
			}
		}

		/// <summary>
		/// Sends a SCPI query to the instrument. This command will block until the response is
		/// read from the instrument or a timeout occurred.
		/// </summary>
		/// <param name="query">the SCPI query to be sent</param>
		/// <returns>the instrument's response to the query. If the response is a double, then the number
		/// can be converted to a double using double.Parse()</returns>
		public virtual string Query(string query)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}
			if (session != null && session.Connect())
			{
                string result;
                try
                {
                    // This reads the field, while Send and QueryArray read the virtual property.
                    // An override of TimeOutInMS therefore does not reach this method.
                    if(this.timeOutInMS != -1)
                    {
                        session.TimeoutInMs = this.timeOutInMS;
                    }
				
                    session.WriteLine(query);
				    string answer = session.ReadLine();
				    session.Close();
                    result = RemoveTrailingLineFeed(answer);
                }
                catch (Exception ex)
                {
                    // Any failure becomes a plain Exception whose message ends with the query.
                    // Callers cannot catch it by its original type, and
                    // InstrumentNotConnectedException is not raised here.
                    throw new Exception(ex.Message + "\n " + query);
                }
				return result;
			}
			else
			{
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
			}
		}

        /// <summary>
		/// Sends a SCPI query to the instrument and waits a specific duration before throwing 
		/// a timeout exception.
		/// </summary>
		/// <param name="query">the SCPI query to be sent</param>
        /// <param name="timeout">the number of ms to wait for a query to return</param>
		/// <returns>the instrument's response to the query. If the response is a double, then the number
		/// can be converted to a double using double.Parse()</returns>
		public virtual string Query(string query, int timeout)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}
            if(timeout < -1)
            {
                throw new ArgumentOutOfRangeException("timeout");
            }
			if (session != null && session.Connect())
			{
                // Unlike the other queries, the timeout is applied even when it is -1.
                session.TimeoutInMs = timeout;
				session.WriteLine(query);
				string answer = session.ReadLine();
				session.Close();
				return RemoveTrailingLineFeed(answer);
			}
			else
			{
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
			}
		}

        /// <summary>
		/// Works like the regular query() member, but jumps through some hoops to return an #42000 binary block
		/// sent from the instrument. This Query call is needed since query consumes this header when transmitted from
		/// the instrument. Call this method if you need to get a big chunk of binary data from the instrument over and
		/// over.
		/// </summary>
		/// <param name="query">the instrument query</param>
		/// <returns>everything after the leading "#n" if found; else just what the instr answered</returns>
		public virtual string QueryArray(string query)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}
			if (session != null && session.Connect())
			{
				if(TimeOutInMS != -1)
				{
					session.TimeoutInMs = TimeOutInMS;
				}
				
				// The session's QueryArray deals with the block header. The result is only trimmed
				// of line feeds here.
				string answer = session.QueryArray(query);
				session.Close();
				
				return RemoveTrailingLineFeed(answer);
			}
			else
			{
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
			}
		}

		/// <summary>
		/// This is similar to Send() method except you specify the command string and the 
		/// value as separate arguments.  The formatting of the message is handled internally.
		/// The value is converted to its string representation.
		/// </summary>
		/// <param name="command">the SCPI command, without a value such as "FM1:FREQuency"</param>
		/// <param name="value">the value to be sent to the instrument</param>
		public virtual void SendNumber(string command, Double value)
		{
			// Invariant formatting keeps '.' as the decimal separator: ("FM1:FREQuency", 1.5) is
			// sent as "FM1:FREQuency 1.5" on any locale.
			string valueString = value.ToString(NumberFormatInfo.InvariantInfo);
			Send(command + " " + valueString);
		}

		/// <summary>
		/// This is similar to Query() method but the value is returned as a number instead of
		/// a string.  The formatting of the message is handled internally.
		/// The value is converted to a double.
		/// </summary>
		/// <param name="query">the SCPI query, such as "FM1:FREQuency?"</param>
		/// <returns>the answer as a double</returns>
		public virtual Double QueryNumber(string query)
		{
			string answer = this.Query(query);
			// NumberStyles.Float accepts exponents such as "1.23E+09". A non-numeric reply makes
			// Parse throw FormatException.
			return Double.Parse(answer, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Check the specified address to see if it responds to a VISA-level command.
		/// This command can take up to 2s to complete.
		/// </summary>
		/// <param name="address">the instrument address to check</param>
		/// <returns>true if the instrument is connected, false otherwise</returns>
		public static bool Ping(string address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			return VisaServices.Ping(address);
		}

		public static string MakeVisaResourceName(string address)
		{
			string visaResourceName;
           
			// Anything not recognised as a GPIB or LAN VISA name is treated as a host name, so
			// "host1" becomes "TCPIP0::host1::INSTR".
			if (!(VisaServices.IsGpibVisaResource(address) || VisaServices.IsLanVisaResource(address)))
			{
				visaResourceName = "TCPIP0::" + address + "::INSTR";
			} 
			else 
			{
				visaResourceName = address;
			}	
			return visaResourceName;
		}

        private static string RemoveTrailingLineFeed(string s)
        {
            if (s != null)
            {
                // Only '\n' is removed, from both ends. A '\r' stays in the string.
                return s.Trim('\n');
            }
            else
            {
                return s;
            }
        }

        protected static Double FindMax(Complex[] data)
        {
            // The maximum starts at 0, so an empty array returns 0.
            Double max = 0;
            for (int i = 0; i < data.Length; ++i)
            {
                // The magnitude is the larger of |Real| and |Imag|, not the modulus. For example,
                // 3+4i gives 4, not 5.
                Double magnitude = Math.Max(Math.Abs(data[i].Real), Math.Abs(data[i].Imag));
                max = Math.Max(max, magnitude);
            }
            return max;
        }
    }
}

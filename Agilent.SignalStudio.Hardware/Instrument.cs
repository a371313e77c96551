using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;

using Agilent.BasebandStudio.Visa;
using Agilent.SignalStudio;

namespace Agilent.SignalStudio.Hardware
{
	/// <summary>
	/// Instrument wrapper class. 
	/// Only supports ports that are connected by GPIB or LAN
	/// </summary>
	public class Instrument
	{
		protected string address = String.Empty;
		protected InstrumentIOSession session;
		/// <summary>
		/// A value of -1 leaves the session's own timeout untouched in Send, Query and QueryArray.
		/// </summary>
		private int timeOutInMS = 10000; // 10 second timeout

		///<summary> 
		///The instrument VISA address.
		///</summary>
		[Browsable(false), XmlIgnore()]
		public virtual string Address
		{
			get { return address; }
		}

		/// <summary>
		/// Timeout in milliseconds.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual int TimeOutInMS
		{
			get { return timeOutInMS; }
			// Values below -1 are ignored, and the previous timeout is kept.
			set { if (value >= -1) timeOutInMS = value; }
		}

		/// <summary> 
		/// Creates a new control for hardware from the VISA address
		/// </summary>
		/// <param name="address">The VISA address.</param> 
		public Instrument(string address)
		{
			// An empty address is allowed. CreateSession then opens no session, and every Send or
			// Query throws InstrumentNotConnectedException.
			if (address == null)
				throw new ArgumentNullException("address");

			// create instrument session
			CreateSession(address);
		}

		/// <summary>
		/// Creates a new control for hardware from using a GPIB board number and address.
		/// </summary>
		/// <param name="gpibBoardNumber">The GPIB board number.</param> 
		/// <param name="gpibAddress">The GPIB address.</param> 
		public Instrument(int gpibBoardNumber, int gpibAddress)
		{
			// For example, board 0 and address 19 give "GPIB0::19::INSTR".
			string address = "GPIB" + gpibBoardNumber + "::" + gpibAddress + "::INSTR";

			// create instrument session
			CreateSession(address);
		}

		/// <summary>
		/// Creates a new control for hardware using an existing instrument session.
		/// </summary>
		/// <param name="session">The existing instrument session.</param> 
		public Instrument(InstrumentIOSession session)
		{
			if (session == null)
				throw new ArgumentNullException("session");

			this.session = session;
		}



		/// <summary>
		/// Creates an instrument session.
		/// </summary>
		/// <param name="address">The instrument address. If the address is a LAN or GPIB
		/// resource it is used as is. Otherwise "TCPIP0::" and "::INSTR" are
		/// prepended and appended respectively to form a VISA resource.
		/// </param>
		public virtual void CreateSession(string address)
		{
			if (address == null)
				throw new ArgumentNullException("address");

			// The address is stored before the empty check, so Address returns whatever was passed
			// in.
			this.address = address;

			// just return if the default value was given
			if (address == String.Empty)
				return;

			// if it's a gpib address or LAN address use it as is, otherwise
			// build a TCPIP resource string from it
			string addr;
			// Anything that is neither a GPIB nor a LAN resource is taken as a host name. For
			// example, "<host>" becomes "TCPIP0::<host>::INSTR".
			if (! VisaServices.IsGpibVisaResource(address) && ! 
				VisaServices.IsLanVisaResource(address))
				addr = "TCPIP0::" + address + "::INSTR";
			else
				addr = address;

			// create instrument session
			session = InstrumentIOManager.CreateSession(addr);
		}

		/// <summary>
		/// Sends an instrument command.
		/// </summary>
		/// <param name="command">The instrument command.</param>
		public virtual void Send(string command)
		{
			if (command == null)
				throw new ArgumentNullException("command");

			// Each call connects, writes and closes again. No connection is held between commands.
			if (session != null && session.Connect())
			{
				// GPIB or LAN timeout
				if (timeOutInMS != -1)
					session.TimeoutInMs = timeOutInMS;

				session.WriteLine(command);
				session.Close();
			}
			else 
			{
				throw new InstrumentNotConnectedException("Instrument not connected when sending SCPI: " + command);
			}
		}

		/// <summary>
		/// Queries an instrument property (returns a string) using command requested 
		/// </summary>
		/// <param name="query">The instrument query.</param>
		/// <returns>The response of the instrument property.</returns>
		public virtual string Query(string query)
		{
			if (query == null)
				throw new ArgumentNullException("query");

			if (session != null && session.Connect()) 
			{
				try 
				{
					// GPIB or LAN timeout
					if (timeOutInMS != -1)
						session.TimeoutInMs = timeOutInMS;

					session.WriteLine(query);
					string response = session.ReadLine();
					session.Close();
					return RemoveTrailingLineFeed(response);
				}
				catch( Exception ex ) 
				{
					// The query is appended to the message so the failing command shows in the
					// error. The exception is thrown as a plain Exception.
					throw new Exception( ex.Message + "\n " + query);
				}
			}
			else
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
		}

		/// <summary>
		/// Queries an instrument property (returns a string) using the command and timeout requested
		/// </summary>
		/// <param name="query">An instrument query.</param>
		/// <param name="timeout">The instrument query timeout in milliseconds.</param>
		/// <returns>The response of the instrument property.</returns>
		public virtual string Query(string query, int timeout)
		{
			if (query == null)
				throw new ArgumentNullException("query");

			if (timeout < -1)
				throw new ArgumentOutOfRangeException("timeout");

			if (session != null && session.Connect()) 
			{
				// This timeout is always applied, including -1. It does not change TimeOutInMS.
				session.TimeoutInMs = timeout;
				session.WriteLine(query);
				string response = session.ReadLine();
				session.Close();
				return RemoveTrailingLineFeed(response);
			}
			else
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
		}

		/// <summary>
		/// Queries an instrument array propetry (returns a string).
		/// </summary>
		/// <param name="query">An instrument query.</param>
		/// <returns>The response of the instrument property.</returns>
		public virtual string QueryArray(string query)
		{
			if (query == null)
				throw new ArgumentNullException("query");

			if (session != null && session.Connect()) 
			{
				// GPIB or LAN timeout
				if (timeOutInMS != -1)
					session.TimeoutInMs = timeOutInMS;

				string result = session.QueryArray(query);
				session.Close();
				return RemoveTrailingLineFeed(result);
			}
			else
				throw new InstrumentNotConnectedException("Instrument not connected when querying: " + query);
		}



		/// <summary>
		/// Sends an instrument command with a value appended (in InvariantInfo format).
		/// </summary>
		/// <param name="command">The instrument command.</param>
		/// <param name="value">The double precision value to append to the command.</param>
		public virtual void SendNumber(string command, double value)
		{
			// let the caller handle the exceptions
			string valueString = value.ToString(NumberFormatInfo.InvariantInfo);
			// Invariant formatting keeps '.' as the decimal separator whatever the locale. For
			// example, 0.25 is sent as "<command> 0.25".
			Send(command + " " + valueString);
		}

		/// <summary>
		/// Queries an instrument property (returns a double precision value).
		/// </summary>
		/// <param name="query">An instrument query.</param>
		/// <returns>The double precision response.</returns>
		public virtual double QueryNumber(string query)
		{
			// let the caller handle the exceptions
			string response = Query(query);
			// NumberStyles.Float accepts a sign and an exponent, so "+1.5E+009" parses to 1.5e9. A
			// reply that is not a number throws FormatException.
			return Double.Parse(response, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Validates in instrument resource address.
		/// </summary>
		/// <param name="address">An instrument resource address.</param>
		/// <returns>true if the address is valid and an instrument can be communicated
		/// with.</returns>
		public static bool Ping(string address)
		{
			if (address == null)
				throw new ArgumentNullException("address");

			return VisaServices.Ping(address);
		}

		// removes the last '\n' if there's any
		private static string RemoveTrailingLineFeed(string s)
		{
			// Trim removes every '\n' at both ends, not just a single trailing one. Null is
			// returned unchanged.
			return s == null ? s : s.Trim(new char[]{'\n'});
		}

		/// <summary>
		/// Finds the maximum value of a Complex array.
		/// </summary>
		/// <param name="data">Complex data </param>
		/// <returns>The largest absolute real or imaginary component.</returns>
		protected static double FindMax(Complex[] data)
		{
			// Starting at 0 makes an empty array return 0. For example, {(0.3, -0.8), (0.5, 0.1)}
			// gives 0.8.
			double max = 0;

			for (int i = 0; i < data.Length; i++)
			{
				double maxValue = Math.Max(Math.Abs(data[i].Real), Math.Abs(data[i].Imag));
				max = Math.Max(max, maxValue);
			}

			return max;
		}
	}
}

/*
 * Implements the connection handling and line-based text I/O shared by instrument classes, on top
 * of a VISA I/O session obtained from InstrumentIOManager. Connect creates the session lazily from
 * the resource name, opens it and pushes the stored timeout onto it. Send and Query then go
 * through WriteLine and ReadLine, which require a connected session. Exceptions raised by the
 * session inside Connect, ReadLine and WriteLine are rethrown as an IOException whose message
 * names the resource and appends the cause's text. The static constructor reads the default
 * timeout once per process from an environment variable.
 */
using System;
using System.IO;

using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.Hardware
{
	/// <summary>
	/// Base class for all classes that provide access to baseband studio related
	/// instruments.
	/// </summary>
	public abstract class InstrumentBase : Instrument
	{
		// /////////////////////////////////////////////////////////////////////////
		// Properties
		// /////////////////////////////////////////////////////////////////////////

		public override bool IsConnected
		{
			// Connected means a session exists and reports itself connected; a session that was
			// created but closed by Disconnect counts as not connected.
			get
			{
				return (null != Session && Session.IsConnected);
			}
		}

		public override int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				// Store for future instantiations.
				timeout = value;

				// Apply it now if there is a session attached to this 
				// instrument instance.
				if (IsConnected)
				{
					// When not connected, the value only waits in the field until Connect applies
					// it after opening the session.
					Session.TimeoutInMs = value;
				}
			}
		}

		public override string VisaResourceName
		{
			get
			{
				return visaResourceName;
			}
		}

		// /////////////////////////////////////////////////////////////////////////
		// Internal properties
		// /////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the I/O session object, which is used to communicate with a device.
		/// </summary>
		private InstrumentIOSession Session
		{
			get
			{
				return session;
			}
		}

		// /////////////////////////////////////////////////////////////////////////
		// Methods
		// /////////////////////////////////////////////////////////////////////////

		public override void Connect()
		{
			// Try to create an I/O session if one is not available.
			if ((null == session) && (null != visaResourceName) &&
				(0 < visaResourceName.Length))
			{
				// The session is created once per object and then reused across Disconnect and
				// Connect. A null or empty resource name skips creation and ends in the
				// IOException below.
				session = InstrumentIOManager.CreateSession(visaResourceName);
			}

			if (null == session)
			{
				string msg = "Failed to create an instrument I/O session for VISA"
					+ " resource \"" + visaResourceName + "\".";

				throw new IOException(msg);
			}
			else
			{
				// The InstrumentException thrown for a failed connect is caught by this same
				// handler, so callers see an IOException in both cases.
				try
				{
					if (!Session.IsConnected)
					{
						Session.Connect();

						if (Session.IsConnected)
						{
							// Applied only after a successful connect, because the Timeout setter
							// does not touch an unconnected session.
							Session.TimeoutInMs = Timeout;
						}
						else
						{
							string msg = "Failed to connect instrument I/O session"
								+ " for VISA resource \"" + VisaResourceName
								+ "\".";

							throw new InstrumentException(msg);
						}
					}
				}
				catch (Exception exception)
				{
					int nulIndex;
					string msg = "An I/O error occurred while attempting to"
						+ " establish a connection with VISA resource, \""
						+ visaResourceName + "\".";

					if (null != exception.Message && 0 < exception.Message.Length)
					{
						// Text from the first NUL character onward is dropped; for example, a
						// message of Timeout followed by a NUL and further characters contributes
						// only Timeout.
						nulIndex = exception.Message.IndexOf("\0");

						if (-1 != nulIndex)
						{
							msg = msg + "\r\n" +
								exception.Message.Substring(0, nulIndex);
						}
						else
						{
							msg = msg + "\r\n" + exception.Message;
						}
					}

					if (null != exception.InnerException &&
						null != exception.InnerException.Message &&
						0 < exception.InnerException.Message.Length)
					{
						msg = msg + "\r\n" + exception.InnerException.Message;
					}

					throw new IOException(msg);
				}
			}
		}

		public override void Disconnect()
		{
			// Closing keeps the session object, so a later Connect reopens that same session
			// instead of creating a new one.
			if (IsConnected)
			{
				Session.Close();
			}
		}

		public override EbNoChannelInfo[] GetEbNoChannels()
		{
			// Base instruments report no Eb/No channels. The empty array lets callers iterate
			// without a null check, and subclasses may override it.
			return new EbNoChannelInfo[0];
		}

		internal string ReadLine()
		{
			// This check sits outside the try, so callers get an InvalidOperationException rather
			// than an IOException when not connected.
			if (!IsConnected)
			{
				string message = "Operation not allowed on non-connected" +
					" instruments.";
				throw new InvalidOperationException(message);
			}

			try
			{
				return Session.ReadLine();
			}
			catch (System.Exception exception)
			{
				int nulIndex;
				String msg = "An error occurred while attempting to communicate with" +
					" the VISA resource, \"" + VisaResourceName + "\".";

				if (null != exception.Message && 0 < exception.Message.Length)
				{
					nulIndex = exception.Message.IndexOf("\0");

					if (-1 != nulIndex)
					{
						msg = msg + "\r\n" + exception.Message.Substring(0, nulIndex);
					}
					else
					{
						msg = msg + "\r\n" + exception.Message;
					}
				}

				if (null != exception.InnerException &&
					null != exception.InnerException.Message &&
					0 < exception.InnerException.Message.Length)
				{
					msg = msg + "\r\n" + exception.InnerException.Message;
				}

				throw new IOException(msg);
			}
		}

		internal void WriteLine(string value)
		{
			if (!IsConnected)
			{
				string message = "Operation not allowed on non-connected" +
					" instruments.";
				throw new InvalidOperationException(message);
			}

			try
			{
				Session.WriteLine(value);
			}
			catch (System.Exception exception)
			{
				int nulIndex;
				String msg = "An error occurred while attempting to communicate with" +
					" the VISA resource, \"" + VisaResourceName + "\".";

				if (null != exception.Message && 0 < exception.Message.Length)
				{
					nulIndex = exception.Message.IndexOf("\0");

					if (-1 != nulIndex)
					{
						msg = msg + "\r\n" + exception.Message.Substring(0, nulIndex);
					}
					else
					{
						msg = msg + "\r\n" + exception.Message;
					}
				}

				if (null != exception.InnerException &&
					null != exception.InnerException.Message &&
					0 < exception.InnerException.Message.Length)
				{
					msg = msg + "\r\n" + exception.InnerException.Message;
				}

				throw new IOException(msg);
			}
		}

		public override void Send(string command)
		{
			WriteLine(command);
		}

		public override string Query(string query)
		{
			// A failed write throws before the read, so no response is read for that query.
			WriteLine(query);
			return ReadLine();
		}

		// /////////////////////////////////////////////////////////////////////////
		// Fields
		// /////////////////////////////////////////////////////////////////////////

		private static readonly int DefaultTimeout = 7000;

		/// <summary>
		/// Each instance starts from the process-wide default and can be changed through Timeout.
		/// </summary>
		private int timeout = DefaultTimeout;
		private string visaResourceName;
		private InstrumentIOSession session;

		// /////////////////////////////////////////////////////////////////////////
		// Constructors
		// /////////////////////////////////////////////////////////////////////////


		/// <summary>
		/// Constructs a new InstrumentBase object.
		/// </summary>
		internal InstrumentBase()
		{
			visaResourceName = null;
		}

		/// <summary>
		/// Constructs a new InstrumentBase object.
		/// </summary>
		/// <param name="visaResourceName">
		/// The VISA resource name of the instrument.
		/// </param>
		internal InstrumentBase(string visaResourceName)
		{
			this.visaResourceName = visaResourceName;
		}

		/// <summary>
		/// Runs after the 7000 initializer, so a parseable value such as 15000 in the environment
		/// variable replaces the default for every instance created afterwards. A missing or
		/// non-numeric value keeps 7000.
		/// </summary>
		static InstrumentBase()
		{
			// Try to get timeout setting from environment.
			try
			{
				string varName = "Agilent.BasebandStudio.Fading.InstrumentBase.Timeout";
				string varValue = Environment.GetEnvironmentVariable(varName);

				if (null != varValue)
				{
					DefaultTimeout = int.Parse(varValue);
				}
			}
			catch (Exception)
			{
				//ignore any exceptions
			}
		}
	}
}

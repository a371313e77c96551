/*
 * Tracks one instrument's VISA resource name, its online and simulation flags, and sends SCPI
 * commands and queries to it through a lazily opened InstrumentIOSession. The public send methods
 * check OnLine, m_DoSend, SimMode and BatchMode, then either queue commands or pass them to the
 * m_-prefixed workers. Each worker opens a session if none exists, writes, usually waits on *OPC?,
 * and closes the session unless KeepConnection holds it open. A worker that fails calls
 * OnIoConnectionError, which clears OnLine and raises SigGenIoErrorEvent, while a worker that
 * succeeds sets OnLine again. Batching needs a fixed order: set BatchMode true, send commands,
 * then set BatchMode false to flush them.
 */
using System;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.BasebandStudio.Visa
{
    /// <summary>
    /// SimMode and KeepConnection are public read-write properties without XmlIgnore, so
    /// XmlSerializer writes them. The resource name and the online and batch state are not written.
    /// </summary>
    public class InstrumentConnection
    {
        string m_VisaResourceName = null;
        /// <summary>
        /// When true, the OnLine getter reports true and every I/O worker returns before touching
        /// m_io.
        /// </summary>
        bool m_SimMode = false;

        /// <summary>
        /// Setting a resource name marks the connection online; setting null marks it offline.
        /// </summary>
        [XmlIgnore()]
        public string VisaResourceName
        {
            get
            {
                return m_VisaResourceName;
            }
            set
            {
                m_VisaResourceName = value;
                // The name is stored before OnLine changes, so OnOnLineChagned handlers already
                // see the new name.
                if (m_VisaResourceName != null)
                    OnLine = true;
                else
                    OnLine = false;
            }
        }
        
        public bool SimMode
        {
            get
            {
                return m_SimMode;
            }
            set
            {
                m_SimMode = value;
            }
        }
	
        /// <summary>
        /// Raised only when the stored online flag actually changes.
        /// </summary>
        public event EventHandler OnOnLineChagned;
        
        [XmlIgnore()]
        public bool OnLine
        {
            get
            {
                // Simulation always reports online, whatever the stored flag holds.
                if (SimMode)
                    return true;
                else
                    return m_online;
            }
            // The setter compares against the stored m_online, not the getter. In SimMode a change
            // can still fire OnOnLineChagned even though OnLine reads true both before and after.
            set
            {
                bool old = m_online;
                bool n = value;
                if (old != n)
                {
                    m_online = n;
                    if (OnOnLineChagned != null)
                    {
                        OnOnLineChagned(this, new EventArgs());
                    }
                }
            }
        }

        #region SendCmdsToESG

        private bool m_DoSend = true;

        public void SendCmdsToESG(string[] commands)
        {
            // Commands are silently dropped when offline, when m_DoSend is false, or in
            // simulation.
            if (OnLine && m_DoSend && SimMode == false)
            {
                // Queued commands reach the instrument only when BatchMode is set back to false.
                // They go out in one m_SendCmdsToESG call, so one *OPC? covers all of them.
                if (m_BatchMode)
                {
                    m_BatchCmds.AddRange(commands);
                }
                else
                {
                    try
                    {
                        // The worker handles its own I/O errors. The empty catch also swallows
                        // anything thrown by OnOnLineChagned or SigGenIoErrorEvent handlers that
                        // run during the call.
                        m_SendCmdsToESG(commands);

                    }
                    catch { }
                }
            }
        }

        [XmlIgnore()]
        public bool BatchMode
        {
            get
            {
                return m_BatchMode;
            }
            set
            {
                bool old = m_BatchMode;
                bool n = value;
                // Only real transitions act, so setting true twice keeps the commands already
                // queued.
                if (old != n)
                {
                    m_BatchMode = n;
                    if (m_BatchMode)
                    {
                        // Entering batch mode starts a new list, discarding anything not yet
                        // flushed.
                        m_BatchCmds = new System.Collections.ArrayList();
                    }
                    else
                    {
                        // Leaving batch mode flushes the queued commands in one exchange, but only
                        // while online. Send errors are swallowed.
                        if (OnLine)
                        {
                            try
                            {
                                string[] strs = (string[])m_BatchCmds.ToArray(typeof(string));
                                m_SendCmdsToESG(strs);

                            }
                            catch { }
                        }
                    }
                }
            }
        }

        public void SendCmdsToESG_LongTO(string[] commands)
        {
            // Unlike SendCmdsToESG, this does not check m_DoSend.
            if (OnLine && SimMode == false)
            {
                if (m_BatchMode)
                {
                    m_BatchCmds.AddRange(commands);
                }
                else
                {
                    try
                    {
                        // This worker raises the session timeout to 20 s for the duration of the
                        // exchange.
                        m_SendCmdsToESG_LongTO(commands);

                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Queries skip the OnLine and BatchMode checks. They go straight to the instrument even
        /// while commands are being batched.
        /// </summary>
        public string SendQueryCmdToESG(string cmd)
        {
            try
            {
                string reply = m_SendQueryCmdToESG(cmd);
                if (reply != null)
                    return reply;
            }
            catch { }
            // Any failure yields "", which the numeric parsers below reject with FormatException.
            return "";
        }

        public bool SendQueryGetBool(string cmd)
        {
            string s = SendQueryCmdToESG(cmd);
            double value = System.Convert.ToDouble(s, System.Globalization.NumberFormatInfo.InvariantInfo);
            // Any positive reply counts as true, for example "1" or "+1.0E+00".
            return (value > 0.0);
        }

        public double SendQueryGetDouble(string cmd)
        {
            string s = SendQueryCmdToESG(cmd);
            return System.Convert.ToDouble(s, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public decimal SendQueryGetDecimal(string cmd)
        {
            string s = SendQueryCmdToESG(cmd);
            double value = System.Convert.ToDouble(s, System.Globalization.NumberFormatInfo.InvariantInfo);
            // Converting through double lets exponent replies parse, so "1.5E+06" becomes 1500000.
            // Convert.ToDecimal(double) keeps at most 15 significant digits.
            return System.Convert.ToDecimal(value);
        }

        public int SendQueryGetInt(string cmd)
        {
            string s = SendQueryCmdToESG(cmd);
            // Unlike the double-based parsers, this uses integer parsing. A reply such as "1.0" or
            // "+1.0E+00" throws FormatException, while "+5" parses to 5.
            return System.Convert.ToInt32(s, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public uint SendQueryGetUInt(string cmd)
        {
            string s = SendQueryCmdToESG(cmd);
            // A negative reply such as "-1" throws OverflowException.
            return System.Convert.ToUInt32(s, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        bool m_KeepConnection = false;
        /// <summary>
        /// The one session shared by every worker. Null means nothing is open. It is created on
        /// demand and survives between calls only while KeepConnection is true.
        /// </summary>
        InstrumentIOSession m_io;
        int m_KeepConnectionRequestCount = 0;

        public bool KeepConnection
        {
            get
            {
                return m_KeepConnection;
            }
            // Reference-counted. Each true adds a holder, and the connection is closed only when
            // the last holder sets false. Extra false calls never push the count below zero.
            set
            {
                bool n = value;
                bool changed = false;
                if (n)
                {
                    // Only the first true sets m_KeepConnection; later ones just count. For
                    // example, true, true, false leaves the count at 1 with the connection kept,
                    // and a second false brings it to 0 and closes the session.
                    if (m_KeepConnectionRequestCount == 0)
                    {
                        changed = true;
                    }
                    m_KeepConnectionRequestCount++;
                }
                else
                {
                    m_KeepConnectionRequestCount--;
                    if (m_KeepConnectionRequestCount <= 0)
                    {
                        changed = true;
                        m_KeepConnectionRequestCount = 0;
                    }
                }
                if (changed)
                {
                    // A false call when nothing was held still sets changed, but n already equals
                    // m_KeepConnection, so nothing closes.
                    if (n != m_KeepConnection)
                    {
                        if (n == false)
                        {
                            m_CloseIoConnection();
                        }
                        m_KeepConnection = n;
                    }
                }
            }
        }

        private bool m_CreateIoConnection()
        {
            // Clearing m_io first means a throw from VisaDeviceResource or CreateSession leaves no
            // session. Callers do not read the returned bool. When m_io stays null, their next
            // m_io call throws inside their try and counts as an I/O error.
            m_io = null;
            {
                var devRes = new VisaDeviceResource(m_VisaResourceName);
                m_io = devRes.CreateSession();
            }
            if (m_io == null)
            {
                return false;
            }
            try
            {
                m_io.Connect();
            }
            catch
            {
                // The reference is dropped before rethrowing, so the next worker call creates a
                // new session instead of reusing one that did not connect.
                m_io = null;
                throw;
            }
            // Default I/O timeout; the long-timeout paths restore this value afterwards.
            m_io.TimeoutInMs = 10000;   // in ms
            return true;
        }

        private void m_CloseIoConnection()
        {
            if (m_io != null)
            {
                m_io.Close();
                // With m_io null, the next worker call opens a fresh session.
                m_io = null;
            }
        }

        /// <summary>
        /// Unlike the string[] overload, this one skips the OnLine, m_DoSend and BatchMode checks.
        /// It sends even while offline, and a success here sets OnLine back to true.
        /// </summary>
        public bool SendCmdsToESG(string cmd)
        {
            // No resource also forces the connection state offline.
            if (VisaResourceName == null)
            {
                if (OnLine) OnLine = false;
                return false;
            }
            if (SimMode)
                return true;

            bool ioerror = false;
            try
            {
                if (m_io == null)
                    m_CreateIoConnection();
                m_io.WriteLine(cmd);
                // *OPC? blocks until the instrument has finished the command. The reply itself is
                // discarded.
                m_io.WriteLine("*OPC?");
                m_io.ReadLine();
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                // Without KeepConnection every call opens and closes its own session.
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                // Errors mark the connection offline and raise SigGenIoErrorEvent; a later success
                // marks it online again.
                OnIoConnectionError();
                return false;
            }
            else
            {
                if (OnLine == false) OnLine = true;
            }
            return true;
        }

        /// <summary>
        /// Writes without *OPC?, so it returns once the command is sent, not when the instrument
        /// has finished it.
        /// </summary>
        public bool SendCmdsToESG_ex(string cmd)
        {
            // Unlike SendCmdsToESG(string), a missing resource here leaves OnLine untouched.
            if (VisaResourceName == null)
            {
                return false;
            }
            if (SimMode)
                return true;
            bool ioerror = false;
            try
            {
                if (m_io == null)
                    m_CreateIoConnection();
                m_io.WriteLine(cmd);
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                OnIoConnectionError();
                return false;
            }
            else
            {
                if (OnLine == false) OnLine = true;
            }
            return true;
        }


        /// <summary>
        /// Called by the checked wrappers and by the BatchMode flush. It returns nothing, so
        /// callers learn of failure only through OnLine and SigGenIoErrorEvent. Every command is
        /// written in order, then one *OPC? waits for all of them.
        /// </summary>
        public void m_SendCmdsToESG(string[] cmds)
        {
            if (VisaResourceName == null)
            {
                return;
            }
            if (SimMode)
                return;
            bool ioerror = false;
            try
            {
                if (m_io == null)
                    m_CreateIoConnection();
                foreach (string cmd in cmds)
                {
                    m_io.WriteLine(cmd);
                }
                m_io.WriteLine("*OPC?");
                m_io.ReadLine();
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                OnIoConnectionError();
            }
            else
            {
                if (OnLine == false) OnLine = true;
            }
        }

        public void m_SendCmdsToESG_LongTO(string[] cmds)
        {
            if (VisaResourceName == null)
            {
                return;
            }
            if (SimMode)
                return;
            bool ioerror = false;
            try
            {
                // The longer timeout is set after the session is created because
                // m_CreateIoConnection sets 10000 ms on every new session.
                if (m_io == null)
                    m_CreateIoConnection();
                // 20 s allowance for slow commands; reset to 10 s in finally whether or not the
                // send succeeded.
                m_io.TimeoutInMs = 20000;   // in ms
                foreach (string cmd in cmds)
                {
                    m_io.WriteLine(cmd);
                }
                m_io.WriteLine("*OPC?");
                m_io.ReadLine();
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                if (m_io != null)
                {
                    m_io.TimeoutInMs = 10000;   // set back to 10 seconds
                }
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                OnIoConnectionError();
            }
            else
            {
                if (OnLine == false) OnLine = true;
            }
        }

        /// <summary>
        /// Does not check VisaResourceName, and success does not mark the connection online.
        /// Transfers get a 60 s timeout.
        /// </summary>
        public bool SendIEEEblock(string cmd, byte[] data)
        {
            if (SimMode)
                return true;
            bool ioerror = false;
            // The value restored afterwards is this fixed 10000 ms, not the timeout the session
            // had before the call.
            int origTo = 10000;
            try
            {
                if (m_io == null)
                    m_CreateIoConnection();
                m_io.TimeoutInMs = 60000;   // in ms
                m_io.WriteBlock(cmd, data);
                m_io.WriteLine("*OPC?");
                m_io.ReadLine();
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                if (m_io != null)
                {
                    m_io.TimeoutInMs = origTo;   // set back to 10 seconds
                }
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                OnIoConnectionError();
                return false;
            }
            return true;
        }

        public string m_SendQueryCmdToESG(string command)
        {
            if (VisaResourceName == null)
            {
                return "";
            }
            if (SimMode)
                return "";
            bool ioerror = false;
            string result = null;
            try
            {
                if (m_io == null)
                    m_CreateIoConnection();
                // No *OPC? is sent here; waiting for the reply line already holds the call until
                // the instrument answers.
                m_io.WriteLine(command);
                // The result stays null after an I/O error, and is "" when there is no resource or
                // in simulation.
                result = m_io.ReadLine();
            }
            catch
            {
                ioerror = true;
            }
            finally
            {
                if (KeepConnection == false)
                {
                    m_CloseIoConnection();
                }
            }
            if (ioerror) 
            {
                OnIoConnectionError();
            }
            else
            {
                if (OnLine == false)
                    OnLine = true;
            }
            // The result is null after an I/O error; SendQueryCmdToESG turns that into "".
            return result;
        }

        #endregion

        #region								batch mode

        bool m_BatchMode = false;
        /// <summary>
        /// Null until BatchMode is first set true. The send methods touch it only while m_BatchMode
        /// is true, and the BatchMode setter creates the list whenever it sets that flag.
        /// </summary>
        ArrayList m_BatchCmds = null;
        #endregion

        public event EventHandler SigGenIoErrorEvent;

        /// <summary>
        /// The stored flag. Reads go through the OnLine getter, which ignores it in SimMode.
        /// </summary>
        private bool m_online = false;

        /// <summary>
        /// Every worker calls this after a caught I/O failure.
        /// </summary>
        internal void OnIoConnectionError()
        {
            // Going offline before raising the event lets handlers see the disconnected state.
            OnLine = false;
            if (SigGenIoErrorEvent != null)
            {
                EventArgs e = new EventArgs();
                SigGenIoErrorEvent(this, e);
            }
        }

    }
}
